namespace BelviLix.AutoDesign.Engine.Interfaces.Models.Result
{
    /// <summary>
    /// Model for a routing result.
    /// </summary>
    public interface IRoutingResult
    {
        IRoutingResultMeta Meta { get; }
    }

    /// <summary>
    /// RelativeScore is the score that ranks a result against the others.
    /// </summary>
    public interface IRoutingResultMeta
    {
        float RelativeScore { get; }
    }
}

namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Environment settings of a search.
    /// </summary>
    public interface IEnvironmentOptions
    {
        int StateDimension { get; }
    }
}

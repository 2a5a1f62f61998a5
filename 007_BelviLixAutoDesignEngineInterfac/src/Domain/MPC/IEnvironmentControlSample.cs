namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// One recorded sample of an action.
    /// </summary>
    public interface IEnvironmentControlSample
    {
        int ID { get; }
        object SampleValue { get; }
        string Name { get; }
    }
}

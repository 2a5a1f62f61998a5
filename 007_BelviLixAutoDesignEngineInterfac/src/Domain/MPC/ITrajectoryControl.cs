namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// The controls of one sampled trajectory.
    /// </summary>
    public interface ITrajectoryControl
    {
    }
}

namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC.Result
{
    /// <summary>
    /// What one trajectory reached in one simulated step: its state and its state and control costs.
    /// </summary>
    public interface IMPCSimulationResult
    {
        int TrajectoryIndex { get; }
        int Step { get; }
        float[] State { get; }
        float StateCost { get; }
        float ControlCost { get; }
    }
}

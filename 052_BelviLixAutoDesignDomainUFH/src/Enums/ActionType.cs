namespace BelviLix.AutoDesign.Domain.UFH.Enums
{
    /// <summary>
    /// The kind of action the MPC samples for a room.
    /// </summary>
    public enum ActionType
    {
        SampleOneSimulationBlock,
        SampleTwoSimulationBlockOneColdWall,
        SampleTwoSimulationBlockTwoColdWalls,
        SampleSimulationBlockSpiral
    }
}

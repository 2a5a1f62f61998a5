namespace BelviLix.AutoDesign.Domain.UFH.Enums
{
    /// <summary>
    /// Control values of ActionType.SampleSimulationBlockSpiral: the spiral block is placed from the room alone and samples nothing.
    /// </summary>
    public enum ActionSettingSampleSimulationBlockSpiral
    {
    }
}

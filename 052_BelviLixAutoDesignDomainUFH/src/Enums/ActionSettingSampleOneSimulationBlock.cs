namespace BelviLix.AutoDesign.Domain.UFH.Enums
{
    /// <summary>
    /// Control values of ActionType.SampleOneSimulationBlock, in control-array order.
    /// </summary>
    public enum ActionSettingSampleOneSimulationBlock
    {
        Rotation1,
        HorizontalMove1,
        Depth
    }
}

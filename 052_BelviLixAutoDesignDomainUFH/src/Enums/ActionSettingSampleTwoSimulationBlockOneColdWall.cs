namespace BelviLix.AutoDesign.Domain.UFH.Enums
{
    /// <summary>
    /// Control values of ActionType.SampleTwoSimulationBlockOneColdWall, in control-array order.
    /// </summary>
    public enum ActionSettingSampleTwoSimulationBlockOneColdWall
    {
        Rotation1,
        HorizontalMove1,
        Reversed1,
        ConnectionPointIdx,
        PipeSpacing,
        ReverseDirectionInColdArea
    }
}

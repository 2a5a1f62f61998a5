namespace BelviLix.AutoDesign.Domain.UFH.Enums
{
    /// <summary>
    /// Control values of ActionType.SampleTwoSimulationBlockTwoColdWalls, in control-array order.
    /// </summary>
    public enum ActionSettingSampleTwoSimulationBlockTwoColdWalls
    {
        Rotation1,
        HorizontalMove1,
        ColdAreaAddedSpace,
        ReverseDirectionInColdArea,
        RotationOtherCoordSystem,
        ConnectionPointIdx,
        PipeSpacing
    }
}

namespace BelviLix.AutoDesign.Domain.UFH.Enums
{
    /// <summary>
    /// The pipe pattern a room is routed with.
    /// </summary>
    public enum PatternType
    {
        Default,
        RowUD,
        RowLR,
        LRowUD,
        LRowLR,
        SpiralCW,
        SpiralCounterCW,
        AltCrosswise
    }
}

namespace RenroTo.Models
{
    /// <summary>
    /// Groups of attributes that are exported, imported or copied together.
    /// </summary>
    public enum Dataset
    {
        Basic,
        Descriptions,
        Websites,
        LocalCodes,
        ConnectionSizes,
        Power,
        DiagramLimits,
        VirtualDiagramLimits,
        Pressure,
        Sound,
        CopyMinimum,
        ForcedAttributes
    }
}

namespace BelviLix.Plugins.MagiDefines
{
    /// <summary>
    /// System types of the CAD add-on's project systems.
    /// </summary>
    public enum EWA_SystemType
    {
        __undefined__ = 0,
        HeatingSupply,
        HeatingReturn,
        CoolingSupply,
        CoolingReturn,
        DomesticColdWater,
        DomesticHotWater,
        Sprinkler,
        Drainage,
        Supply,
        Extract,
        Outdoor,
        Exhaust
    }
}

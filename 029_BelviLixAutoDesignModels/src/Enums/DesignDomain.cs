namespace BelviLix.AutoDesign.Models.Enums
{
    /// <summary>
    /// Design domain of a routing request. NONE/Undefined, UnderFloorHeating and Radiator are other
    /// spellings of None, UnderfloorHeating and RadiatorHeating used by some callers.
    /// </summary>
    public enum DesignDomain
    {
        None = 0,
        NONE = None,
        Undefined = None,
        UnderfloorHeating,
        UnderFloorHeating = UnderfloorHeating,
        RadiatorHeating,
        Radiator = RadiatorHeating,
        HeatingCoolingDevices,
        AirHandling,
        CableTrays,
        BELVILIX,
        DUCTSIZER,
        CLASSIC,
        SnowMelting
    }
}

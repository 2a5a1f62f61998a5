namespace BelviLix.AutoDesign.Models.Enums
{
    /// <summary>
    /// Design domain of a routing request. NONE and UnderFloorHeating are other spellings of None
    /// and UnderfloorHeating used by some callers.
    /// </summary>
    public enum DesignDomain
    {
        None = 0,
        NONE = None,
        UnderfloorHeating,
        UnderFloorHeating = UnderfloorHeating,
        RadiatorHeating,
        HeatingCoolingDevices,
        AirHandling,
        CableTrays,
        BELVILIX,
        DUCTSIZER,
        CLASSIC
    }
}

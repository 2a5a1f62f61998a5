namespace BelviLix.AutoDesign.Common.Enums
{
    /// <summary>
    /// Automatic design (routing) method of a design domain.
    /// </summary>
    public enum MADMethod
    {
        RadiatorHeatingRouting,
        AirHandlingRouting,
        CableTrayRouting,
        UnderfloorHeatingRouting,
        Commit
    }
}

namespace AlbeTor.Telemetry.McacaProject
{
    /// <summary>
    /// Event for the start of a CAD session: base fields and operating-system fields.
    /// </summary>
    class SessionStartedEventData : BaseAndOperatingSystemData
    {
    }
}

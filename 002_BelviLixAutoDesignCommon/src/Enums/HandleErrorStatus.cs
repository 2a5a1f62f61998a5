namespace BelviLix.AutoDesign.Common.Enums
{
    /// <summary>
    /// State of one handling step (log, show, telemetry, report) of an exception.
    /// </summary>
    public enum HandleErrorStatus
    {
        NotSet = 0,
        Ready,
        Successful,
        Failed
    }
}

namespace BelviLix.AutoDesign.Common.Enums
{
    /// <summary>
    /// Level of a log entry or an error.
    /// </summary>
    public enum ErrorLevel
    {
        INFO = 0,
        WARNING = 1,
        ERROR = 2,
        FATAL = 3,

        // Other spellings used by callers for the same levels.
        WARN = WARNING,
        Error = ERROR
    }
}

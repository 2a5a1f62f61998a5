namespace RenriRix.Enums
{
    /// <summary>
    /// Severity of a logged or shown message. The order matters: levels are compared with &lt; and &gt;.
    /// </summary>
    public enum ErrorLevel
    {
        Debug = -1,
        INFO = 0,
        WARNING = 1,
        WARN = WARNING,
        ERROR = 2,
        FATAL = 3
    }
}

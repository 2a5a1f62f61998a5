namespace DalneNex.Connect.Common.Enums
{
    /// <summary>
    /// Severity of a Connect message; the upper-case names are the same levels under their older names.
    /// </summary>
    public enum ConnectErrorLevel
    {
        INFO = 0,
        Warning = 1,
        Caution = 2,
        Error = 3,
        ERROR = Error,
        High = 4,
        Critical = 5,
        Fatal = 6
    }
}

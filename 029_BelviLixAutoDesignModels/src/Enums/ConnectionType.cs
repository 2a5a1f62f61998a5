namespace BelviLix.AutoDesign.Models.Enums
{
    /// <summary>
    /// Kind of a connection point or route. Values travel as case-insensitive strings; names that
    /// start with "Supply" or "Return" count as supply or return.
    /// </summary>
    public enum ConnectionType
    {
        None,
        Undefined,
        Supply,
        Return,
        ALT
    }
}

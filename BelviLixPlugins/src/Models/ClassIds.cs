namespace BelviLix.Plugins.Models
{
    /// <summary>
    /// Product database class ids of the ventilation products Connect inserts (names as the add-on's product classes).
    /// </summary>
    public enum ClassIds : uint
    {
        Unknown = 0,
        ProductSupply = 207,
        ProductExtract = 208,
        Roofinlets = 209
    }
}

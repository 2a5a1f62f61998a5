namespace BelviLix.AutoDesign.Models.Enums
{
    /// <summary>
    /// Units of an angle. Deg is another spelling of Degree used by some callers.
    /// </summary>
    public enum AngleUnits
    {
        Radians,
        Degree,
        Deg = Degree
    }
}

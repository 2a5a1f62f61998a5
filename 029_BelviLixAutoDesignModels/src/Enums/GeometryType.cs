namespace BelviLix.AutoDesign.Models.Enums
{
    /// <summary>
    /// Kind of geometry data. Brep is another spelling of BRep used by some callers.
    /// </summary>
    public enum GeometryType
    {
        None = 0,
        Extrusion,
        Mesh,
        Sweep,
        BRep,
        Brep = BRep,
        Line
    }
}

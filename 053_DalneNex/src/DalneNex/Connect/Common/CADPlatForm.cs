namespace DalneNex.Connect.Common
{
    /// <summary>
    /// The CAD platform a module runs in.
    /// </summary>
    public enum CADPlatForm
    {
        Unknown = 0,
        AutoCAD,
        Revit,
        BricsCAD
    }
}

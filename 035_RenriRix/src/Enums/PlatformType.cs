namespace RenriRix.Enums
{
    /// <summary>
    /// Application an info block describes. Its name is used in registry paths, e.g. "...\Visibility\AutoCAD".
    /// </summary>
    public enum PlatformType
    {
        Unknown = 0,
        AutoCAD,
        Revit,
        BricsCAD,
        BelviLix,
        Connect,
        Controller
    }
}

namespace DalneNex.Connect.Common.Enums
{
    public enum HoodDeviceType
    {
        Extract,
        Supply
    }

    /// <summary>
    /// How a hood is installed.
    /// </summary>
    public enum HoodInstallationType
    {
        Wall,
        Island,
        Ceiling
    }

    /// <summary>
    /// The kinds of ventilation ceiling products.
    /// </summary>
    public enum CeilingProductType
    {
        Other,
        ExtractDevice,
        SupplyDevice,
        Ozonator,
        RectangularExhaustMagnetInductor,
        RectangularSupplyMagnetInductor
    }

    /// <summary>
    /// The host platform of a plug-in.
    /// </summary>
    public enum PluginPlatform
    {
        NotDefined,
        Revit,
        AutoCAD
    }
}

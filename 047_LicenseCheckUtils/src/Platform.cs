/*
 * Lists platform codes 1 to 10 with display names read by EnumExtensions. There is no 0 member, so
 * default(Platform) maps to "Unknown Error" in GetDescriptionForEnum. NA displays as "N/A" and All
 * as "All platforms".
 */
using System.ComponentModel;

namespace LicenseCheckUtils
{
    public enum Platform : int
    {
        [Description("Suite")]
        Suite = 1,
        [Description("AutoCAD")]
        AutoCAD = 2,
        [Description("Revit")]
        Revit = 3,
        [Description("N/A")]
        NA = 4,
        [Description("BricsCAD")]
        BricsCAD = 5,
        [Description("ABSuite")]
        ABSuite = 6,
        [Description("TrialSuite")]
        TrialSuite = 7,
        [Description("DemoSuite")]
        DemoSuite = 8,
        [Description("BetaSuite")]
        BetaSuite = 9,
        [Description("All platforms")]
        All = 10,
    }
}

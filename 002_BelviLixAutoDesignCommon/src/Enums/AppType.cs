namespace BelviLix.AutoDesign.Common.Enums
{
    /// <summary>
    /// Type of the application (process) that runs the AutoDesign modules.
    /// </summary>
    public enum AppType
    {
        UNSPECIFIED = 0,
        UnitTest = 1,
        MAD_AUTOMATIC_DESIGN = 2
    }
}

using System;

namespace BelviLix.AutoDesign.Common.Enums
{
    /// <summary>
    /// Optional features a module installer adds to the components it registers.
    /// </summary>
    [Flags]
    public enum ModuleInstallOptions
    {
        None = 0,
        StopWatch = 1
    }
}

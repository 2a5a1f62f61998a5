using System;
using RenriRix.Enums;

namespace RenriRix.Data
{
    /// <summary>
    /// Name and version of an application the controller runs with (the Connect plug-in, BelviLix, the platform).
    /// </summary>
    public class ApplicationInfo
    {
        public PlatformType Type { get; set; }
        public string Title { get; set; }
        public Version Version { get; set; }

        public override string ToString() => $"{Title} {Version}";
    }

    public class OperatingSystemInfo
    {
        public string Name { get; set; } = Environment.OSVersion.VersionString;
        public bool Is64Bit { get; set; } = Environment.Is64BitOperatingSystem;
    }

    public class HardwareInfo
    {
        public int ProcessorCount { get; set; } = Environment.ProcessorCount;
    }
}

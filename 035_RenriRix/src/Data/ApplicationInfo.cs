using System;
using System.Collections.Generic;

namespace RenriRix.Data
{
    /// <summary>
    /// The calling application as the product page is told: its id, platform code (e.g. "MC") with version number, and
    /// the platform codes whose products it takes.
    /// </summary>
    public class ApplicationInfo
    {
        public string ID { get; set; }
        public string Platform { get; set; }
        public List<string> Platforms { get; set; }
        public int Version { get; set; }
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

using System;
using System.Globalization;
using RenriRix.Enums;

namespace RenriRix.Data.Report
{
    /// <summary>
    /// Name and version of an application the controller runs with (the Connect plug-in, BelviLix, the platform), for
    /// reports and metrics.
    /// </summary>
    public class ReportApplicationInfo
    {
        public AppType Type { get; set; }
        public CultureInfo Culture { get; set; }
        public string Title { get; set; }
        public Version Version { get; set; }

        public override string ToString() => $"{Title} {Version}";
    }
}

/*
 * Holds the applications the controller runs with and derives the controller type from them.
 * Connect, BelviLix and Platform are set from outside. OperatingSystem and Hardware stay null
 * until InitReportAndMetricInfos is called.
 */
using RenriRix.Data.Report;
using RenriRix.Data;
using RenriRix.Enums;

namespace RenriRix.Config
{
    /// <summary>
    /// What the controller runs with: the Connect plug-in, BelviLix, the platform, the machine.
    /// </summary>
    public class RuntimeConfigManager
    {
        public ReportApplicationInfo Connect { get; set; }
        public ReportApplicationInfo BelviLix { get; set; }
        public ReportApplicationInfo Platform { get; set; }
        public OperatingSystemInfo OperatingSystem { get; private set; }
        public HardwareInfo Hardware { get; private set; }

        /// <summary>
        /// Running inside a Connect plug-in (an application was given at start).
        /// </summary>
        public bool IsConnect => Connect != null;

        public bool IsBelviLixUser => BelviLix != null;

        /// <summary>
        /// The platform's type picks the CAD family, and IsConnect picks between the Connect and
        /// pure-controller variant of it. For example, a revit Platform with Connect null gives
        /// PureControllerMCREV. A null Platform or any other type gives PureController, whatever
        /// IsConnect is.
        /// </summary>
        public MCCType ControllerType
        {
            get
            {
                switch (Platform?.Type)
                {
                    case AppType.autocad:
                        return IsConnect ? MCCType.ConnectForAutoCAD : MCCType.PureControllerMCACA;
                    case AppType.revit:
                        return IsConnect ? MCCType.ConnectForRevit : MCCType.PureControllerMCREV;
                    case AppType.bricscad:
                        return IsConnect ? MCCType.ConnectForBricsCAD : MCCType.PureControllerMCBRX;
                    default:
                        return MCCType.PureController;
                }
            }
        }

        public void InitReportAndMetricInfos()
        {
            // Each call replaces both with new snapshots, whose property initializers read the
            // current Environment values.
            OperatingSystem = new OperatingSystemInfo();
            Hardware = new HardwareInfo();
        }
    }
}

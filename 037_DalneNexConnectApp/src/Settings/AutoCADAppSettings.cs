/*
 * Supplies the Connect app's settings for AutoCAD and three version records for reports: the app
 * itself, BelviLix and AutoCAD. The constructor runs Initialize, which sets up the common settings
 * first, then assigns the AutoCAD-specific name, type and platform and starts an update checker.
 * Each report getter catches any exception and returns null in place of a record, so a caller must
 * handle null.
 */
using System;
using System.Globalization;
using System.Reflection;
using BelviLix.Plugins.MagiCOM;
using DalneNex.Connect.AutoCAD.Utils;
using DalneNex.Connect.Common;
using RenriRix.Data.Config;
using RenriRix.Data.Report;
using RenriRix.Enums;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace DalneNex.Connect.App.Settings
{
    /// <summary>
    /// Settings of the Connect app for AutoCAD, and what it reports about itself, BelviLix and AutoCAD.
    /// </summary>
    public class AutoCADAppSettings : CommonSettings
    {
        public AutoCADAppSettings()
        {
            // Every new instance is initialized with update checks turned on.
            Initialize(true);
        }

        private static Version AppVersion => typeof(AutoCADAppSettings).Assembly.GetName().Version;

        /// <summary>
        /// What the app asks the configuration for.
        /// </summary>
        public static ConfigParameter ConfigParameter => new ConfigParameter
        {
            ControllerType = MCCType.ConnectForAutoCAD,
            PluginVersion = GenericUtils.GetVersionNumber(typeof(AutoCADAppSettings).Assembly),
            Language = MCUtils.GetLanguage().Name
        };

        public override void Initialize(bool checkForUpdates, params object[] parameters)
        {
            // The app-specific fields below are assigned only after the common initialization has
            // run.
            InitializeCommonSettings(checkForUpdates);
            AppName = $"BelviLix Connect {GenericUtils.GetVersionNumber(typeof(AutoCADAppSettings).Assembly)}";
            AppType = ApplicationType.AutoCAD;
            Platform = CADPlatForm.AutoCAD;
            // Each Initialize call creates and initializes a new update checker.
            PluginUpdater = new UpdateChecker();
            PluginUpdater.Initialize();
        }

        public static ReportApplicationInfo TryGetApplicationInfoForReport()
        {
            try
            {
                return new ReportApplicationInfo { Type = RenriRix.Enums.AppType.connect, Title = "BelviLix Connect for AutoCAD", Version = AppVersion };
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The BelviLix version the add-on reports (yyyymmdd as major.minor.build); null when BelviLix is not loaded.
        /// </summary>
        public static ReportApplicationInfo TryGetBelviLixInfoForReport()
        {
            try
            {
                // A status other than MagiCOM.OK, or a version text that is not a plain integer,
                // gives null and not a record.
                if (new MagiCOM().GetPartAtt("0", "/project/belvilix/version", out var version) != MagiCOM.OK
                    || !int.TryParse(version, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number))
                {
                    return null;
                }
                // The integer is split into two-digit groups: 12345678 gives 12345678 / 10000 =
                // 1234, 123456 % 100 = 56 and 78, so Version 1234.56.78.
                return new ReportApplicationInfo { Type = RenriRix.Enums.AppType.belvilixautocad, Title = "BelviLix", Version = new Version(number / 10000, number / 100 % 100, number % 100) };
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static ReportApplicationInfo TryGetPlatformInfoForReport()
        {
            try
            {
                // Reading AcadApp.Version happens inside the try, so a failure there gives null.
                return new ReportApplicationInfo { Type = RenriRix.Enums.AppType.autocad, Title = "AutoCAD", Version = AcadApp.Version };
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}

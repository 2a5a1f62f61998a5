/*
 * Fills this module's settings when the host calls Initialize. It runs the base setup first, then
 * the names, record key and ribbon placement. Last it assigns the static FeatureInfo of the Help
 * command, which Help's Info property reads and writes. That registers the page feature with Help
 * as its command type and the page view model's key as both feature and help key.
 */
using System.Reflection;
using DalneNex.Connect.AutoCAD.TalleLor.Commands;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.TalleLor.ViewModels;

namespace DalneNex.Connect.AutoCAD.TalleLor
{
    /// <summary>
    /// Settings of the "TalleLor" module: names, an empty ribbon panel and the feature of the TalleLor page, no buttons.
    /// </summary>
    public class AppSettings : ApplicationSettings
    {
        public override void Initialize(bool checkForUpdates, params object[] parameters)
        {
            InitializeApplicationSettings(checkForUpdates);
            ManufacturerName = "TalleLor";
            AppName = "TalleLor BelviLix Connect " + GenericUtils.GetVersionNumber(Assembly.GetExecutingAssembly());
            AppType = ApplicationType.Manufacturer;
            // Built from ManufacturerName, so the name is assigned first.
            XRecordKey = $"BelviLixConnect{ManufacturerName}";
            XRecordKeyManufacturerName = ManufacturerName;
            PlainUseSupported = false;
            // Only the panel is described here. The page feature sets no ribbon button, so the
            // panel stays empty.
            AutoCADSettings = new AutoCADUISettings
            {
                TabName = "BelviLix Connect",
                TabNames = ["BelviLix Connect"],
                PanelName = ManufacturerName,
                PanelId = ManufacturerName
            };

            // Disabled and hidden until the configuration enables it.
            Help.FeatureInfo = new ConnectFeatureInfo
            {
                IsEnabled = false,
                IsVisible = false,
                IsEnabledByDefault = false,
                ModuleKey = "TalleLor",
                Key = BrandedPageViewModel.Key,
                HelpKey = BrandedPageViewModel.Key,
                UseBelviLixDialogs = false,
                UseToken = false,
                CommandType = typeof(Help)
            };
        }
    }
}

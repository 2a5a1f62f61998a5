/*
 * Fills this module's application settings when the host calls Initialize. It runs the base setup,
 * then sets the manufacturer name, a display name ending in the executing assembly's version, the
 * manufacturer app type, a record key and the AutoCAD ribbon placement, with plain use switched
 * off.
 */
using System.Reflection;
using DalneNex.Connect.Common;

namespace DalneNex.Connect.AutoCAD.Generic
{
    /// <summary>
    /// Settings of the "Generic" module: names and an empty ribbon panel, no features or buttons.
    /// </summary>
    public class AppSettings : ApplicationSettings
    {
        public override void Initialize(bool checkForUpdates, params object[] parameters)
        {
            // Comes first so the assignments after it override whatever the base setup assigns.
            InitializeApplicationSettings(checkForUpdates);
            ManufacturerName = "Generic";
            AppName = "Generic BelviLix Connect " + GenericUtils.GetVersionNumber(Assembly.GetExecutingAssembly());
            AppType = ApplicationType.Manufacturer;
            XRecordKey = $"BelviLixConnect{ManufacturerName}";
            XRecordKeyManufacturerName = ManufacturerName;
            PlainUseSupported = false;
            AutoCADSettings = new AutoCADUISettings
            {
                TabName = "BelviLix Connect",
                TabNames = ["BelviLix Connect"],
                PanelName = ManufacturerName,
                PanelId = ManufacturerName
            };
        }
    }
}

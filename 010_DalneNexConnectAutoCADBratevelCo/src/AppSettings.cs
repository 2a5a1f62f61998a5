/*
 * Sets up the Bratevel module's application settings: its identity, the feature infos of the
 * Insert and InsertPipes commands, and a ribbon panel with one button for each command. Initialize
 * must assign both static feature infos before it builds the buttons, because each button copies
 * its FeatureKey from them. It then ends by pushing the feature state onto the buttons.
 * ApplyFeatureInfosToButtons can also be called on its own later, to refresh the buttons from the
 * current feature infos.
 */
using System.Collections.Generic;
using System.Reflection;
using DalneNex.Connect.AutoCAD.Bratevel.Commands;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;

namespace DalneNex.Connect.AutoCAD.Bratevel
{
    /// <summary>
    /// Feature infos and ribbon layout of the two Bratevel commands.
    /// </summary>
    public class AppSettings : ApplicationSettings
    {
        public override void Initialize(bool checkForUpdates, params object[] parameters)
        {
            InitializeApplicationSettings(checkForUpdates);
            ManufacturerName = "Bratevel";
            // The version number is read from this executing assembly, so the name shows the
            // plugin's own build version.
            AppName = "Bratevel BelviLix Connect " + GenericUtils.GetVersionNumber(Assembly.GetExecutingAssembly());
            AppType = ApplicationType.Manufacturer;
            // Built from ManufacturerName, so it must follow the assignment above; with "Bratevel"
            // the key reads "BelviLixConnectBratevel".
            XRecordKey = $"BelviLixConnect{ManufacturerName}";
            XRecordKeyManufacturerName = ManufacturerName;
            PlainUseSupported = false;

            // Both features start disabled and hidden until the service's feature list enables them.
            Insert.FeatureInfo = new ConnectFeatureInfo
            {
                IsEnabled = false,
                IsVisible = false,
                IsEnabledByDefault = false,
                ModuleKey = "Bratevel",
                Key = "BratevelInsert",
                HelpKey = "BratevelInsertHelp",
                UseBelviLixDialogs = false,
                UseToken = true,
                CommandType = typeof(Insert)
            };

            // Same shape as the Insert feature, differing only in its keys and its command type.
            InsertPipes.FeatureInfo = new ConnectFeatureInfo
            {
                IsEnabled = false,
                IsVisible = false,
                IsEnabledByDefault = false,
                ModuleKey = "Bratevel",
                Key = "BratevelInsertPipes",
                HelpKey = "BratevelInsertPipesHelp",
                UseBelviLixDialogs = false,
                UseToken = true,
                CommandType = typeof(InsertPipes)
            };

            // Both buttons sit on one panel whose name and id are the manufacturer name;
            // AssemblyName is the file location of this assembly, and ClassName is each command's
            // full type name.
            AutoCADSettings = new AutoCADUISettings
            {
                TabName = "BelviLix Connect",
                TabNames = ["BelviLix Connect"],
                PanelName = ManufacturerName,
                PanelId = ManufacturerName,
                AssemblyName = Assembly.GetExecutingAssembly().Location,
                Buttons = new List<AutoCADButton>
                {
                    new()
                    {
                        // CommandName and FeatureKey come from the command type and its feature
                        // info, which ties the button to the feature with the matching Key;
                        // reading Insert.FeatureInfo here needs the assignment above to have run
                        // first.
                        CommandName = Insert.CommandName,
                        FeatureKey = Insert.FeatureInfo.Key,
                        ButtonText = "Insert Radiator",
                        ToolTip = "Search radiators and insert the selected product to the project.",
                        LongDescription = string.Empty,
                        ClassName = typeof(Insert).FullName,
                        ConnSettings = new ConnectionSettings() { PluginVersion = GenericUtils.GetVersionNumber(Assembly.GetExecutingAssembly()) }
                    },
                    new()
                    {
                        CommandName = InsertPipes.CommandName,
                        FeatureKey = InsertPipes.FeatureInfo.Key,
                        ButtonText = "Insert Pipes",
                        ToolTip = "Draw supply and return pipes to the selected radiators.",
                        LongDescription = string.Empty,
                        ClassName = typeof(InsertPipes).FullName,
                        ConnSettings = new ConnectionSettings() { PluginVersion = GenericUtils.GetVersionNumber(Assembly.GetExecutingAssembly()) }
                    }
                }
            };

            // Runs last because it needs both AutoCADSettings.Buttons and the two feature infos to
            // be set.
            ApplyFeatureInfosToButtons();
        }

        /// <summary>
        /// Pushes the current state of the two static feature infos onto the matching buttons.
        /// </summary>
        public void ApplyFeatureInfosToButtons()
        {
            // Reads AutoCADSettings.Buttons, so it must not run before Initialize has built them.
            ButtonUtils.ApplyOnlyDataChanges(AutoCADSettings.Buttons, new List<ConnectFeatureInfo> { Insert.FeatureInfo, InsertPipes.FeatureInfo });
        }
    }
}

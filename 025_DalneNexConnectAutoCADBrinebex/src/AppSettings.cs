/*
 * Sets up the Brinebex manufacturer module: its identity, the record keys used on voids, one
 * feature info per command and a ribbon panel with one button per command. Initialize fills the
 * base settings, then the feature infos, then the buttons that read their keys, and finally copies
 * the feature state onto the buttons. ApplyFeatureInfosToButtons can be called again later to
 * refresh them. The feature infos are static members of the command classes, so every settings
 * instance shares them.
 */
using System.Collections.Generic;
using System.Reflection;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;

namespace DalneNex.Connect.AutoCAD.Brinebex
{
    /// <summary>
    /// Feature infos and ribbon layout of the three Brinebex commands (insert, edit and view a unit).
    /// </summary>
    public class AppSettings : ApplicationSettings
    {
        public override void Initialize(bool checkForUpdates, params object[] parameters)
        {
            // The base initialization runs before the module values are assigned, so the
            // assignments below have the last word on them.
            InitializeApplicationSettings(checkForUpdates);
            ManufacturerName = "Brinebex";
            // The version comes from this assembly; the same call supplies each button's
            // PluginVersion.
            AppName = "Brinebex BelviLix Connect " + GenericUtils.GetVersionNumber(Assembly.GetExecutingAssembly());
            AppType = ApplicationType.Manufacturer;
            // Key of the ProvisionData record on each void; the edit command reads it back.
            XRecordKey = $"BelviLixConnect{ManufacturerName}";
            // BrinebexUtils.SaveDataToProvisionObject writes ManufacturerName to each void under
            // this key.
            XRecordKeyManufacturerName = ManufacturerName;
            PlainUseSupported = false;

            // The features start disabled and hidden until the service's feature list enables them.
            InsertUnit.FeatureInfo = NewFeatureInfo("BrinebexInsertUnit", typeof(InsertUnit));
            EditUnit.FeatureInfo = NewFeatureInfo("BrinebexEditUnit", typeof(EditUnit));
            ViewUnit.FeatureInfo = NewFeatureInfo("BrinebexViewUnit", typeof(ViewUnit));

            // The buttons are built after the feature infos because NewButton reads
            // featureInfo.Key, which would throw on a null feature info.
            AutoCADSettings = new AutoCADUISettings
            {
                TabName = "BelviLix Connect",
                TabNames = ["BelviLix Connect"],
                PanelName = ManufacturerName,
                PanelId = "4d2b23eb-f268-4566-b331-7df4e91d0439",
                AssemblyName = Assembly.GetExecutingAssembly().Location,
                Buttons = new List<AutoCADButton>
                {
                    NewButton(InsertUnit.CommandName, InsertUnit.FeatureInfo, typeof(InsertUnit), "Insert Unit",
                        "Pick the wall or floor and the pipes through it, choose a Brinebex unit and insert one void per pipe."),
                    NewButton(EditUnit.CommandName, EditUnit.FeatureInfo, typeof(EditUnit), "Edit Unit",
                        "Select the voids of a Brinebex unit, choose another unit and update the voids."),
                    NewButton(ViewUnit.CommandName, ViewUnit.FeatureInfo, typeof(ViewUnit), "View Unit",
                        "Select the first void of a Brinebex unit and show the unit in the catalogue."),
                }
            };

            // At this point the feature infos still hold their disabled, hidden defaults.
            ApplyFeatureInfosToButtons();
        }

        /// <summary>
        /// Pushes the current state of the three static feature infos onto the matching buttons.
        /// </summary>
        public void ApplyFeatureInfosToButtons()
        {
            // The feature infos are passed in the same order as the buttons: insert, edit, view.
            ButtonUtils.ApplyOnlyDataChanges(AutoCADSettings.Buttons, new List<ConnectFeatureInfo> { InsertUnit.FeatureInfo, EditUnit.FeatureInfo, ViewUnit.FeatureInfo });
        }

        /// <summary>
        /// Every feature starts disabled, hidden and off by default. HelpKey is the key with "Help"
        /// appended, so BrinebexInsertUnit gives BrinebexInsertUnitHelp.
        /// </summary>
        private static ConnectFeatureInfo NewFeatureInfo(string key, System.Type commandType)
        {
            return new ConnectFeatureInfo
            {
                IsEnabled = false,
                IsVisible = false,
                IsEnabledByDefault = false,
                ModuleKey = "Brinebex",
                Key = key,
                HelpKey = key + "Help",
                UseBelviLixDialogs = false,
                UseToken = true,
                CommandType = commandType
            };
        }

        /// <summary>
        /// Ties the button to its feature by key and to the command class by its full type name.
        /// </summary>
        private static AutoCADButton NewButton(string commandName, ConnectFeatureInfo featureInfo, System.Type commandType, string text, string toolTip)
        {
            return new AutoCADButton
            {
                CommandName = commandName,
                FeatureKey = featureInfo.Key,
                ButtonText = text,
                ToolTip = toolTip,
                LongDescription = string.Empty,
                ClassName = commandType.FullName,
                ConnSettings = new ConnectionSettings() { PluginVersion = GenericUtils.GetVersionNumber(Assembly.GetExecutingAssembly()) }
            };
        }
    }
}

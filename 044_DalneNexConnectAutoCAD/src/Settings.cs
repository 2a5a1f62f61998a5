/*
 * Holds AutoCAD-specific settings on top of CommonSettings. Initialization sets the platform, an
 * optional update checker, a versioned cache folder name and default duct settings, and
 * IsInitialized is true only after both the common and this level have run. AutoCADButton exposes
 * its ConnectionSettings as the ConnInfo the base Button requires, and AutoCADUISettings groups
 * buttons by feature group key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using RenriRix.Data;
using Button = DalneNex.Connect.Common.Button;
using Path = System.IO.Path;

namespace DalneNex.Connect.AutoCAD
{
    public class ApplicationSettings : CommonSettings
    {
        public string XRecordKeyManufacturerName { get; set; } = "ManufacturerName";
        /// <summary>
        /// Set at the end of InitializeApplicationSettings and combined with the base flag in
        /// IsInitialized.
        /// </summary>
        protected bool ApplicationSettingsInitialized = false;

        public override bool IsInitialized => CommonSettingsInitialized && ApplicationSettingsInitialized;

        #region Constructor

        public ApplicationSettings()
        {
        }
        public override void Initialize(bool checkForUpdates, params object[] parameters)
        {
            InitializeApplicationSettings(checkForUpdates);
        }
        public void InitializeApplicationSettings(bool checkForUpdate)
        {
            base.InitializeCommonSettings(checkForUpdate);

            Platform = CADPlatForm.AutoCAD;

            // The update checker is created only when requested; otherwise PluginUpdater keeps its
            // existing value.
            if (checkForUpdate)
            {
                PluginUpdater = new Utils.UpdateChecker();
                PluginUpdater.Initialize();
            }

            string version = GenericUtils.GetVersionNumber(System.Reflection.Assembly.GetExecutingAssembly());
            // The folder name ends with the executing assembly's version, so each version gets its
            // own cache folder name.
            CacheFolder = $"{"DalneNex BelviLix AutoCAD"} {version}";
            // Replaces any existing duct settings with defaults: series -1, which turns duct stubs
            // off in ProductCreator, and an empty size list.
            DuctSettings = new AutoCADDuctSettings();
            ApplicationSettingsInitialized = true;
        }

        #endregion

        #region Properties

        public AutoCADUISettings AutoCADSettings { get; set; }
        public AutoCADButton ActiveButton { get; set; }
        public string XRecordKey { get; set; }

        public AutoCADDuctSettings DuctSettings { get; set; }
        #endregion

        #region Helpers

        public void ApplyFeatureInfosToButtons(List<ConnectFeatureInfo> infos)
        {
            // Null infos leaves the buttons unchanged; otherwise AutoCADSettings must already be
            // set.
            if (infos != null)
            {
                string missingKey;
                ButtonUtils.ApplyChanges(AutoCADSettings.Buttons, infos, out missingKey);

            }
        }


        /// <summary>
        /// New features start disabled, hidden and not enabled by default, with token use on.
        /// </summary>
        public ConnectFeatureInfo GetDefaultAppSettings(string appKey, string appHelpKey, System.Type appType)
        {
            ConnectFeatureInfo info = new ConnectFeatureInfo
            {
                IsEnabled = false,
                IsVisible = false,
                IsEnabledByDefault = false,
                Key = appKey,
                HelpKey = appHelpKey,
                UseToken = true,
                CommandType = appType,
            };
            return info;
        }

        /// <summary>
        /// Sets the feature info to a default feature (disabled and hidden) with the given keys, command, dialog and
        /// token use, and manufacturer.
        /// </summary>
        protected void InitializeFeature(ref ConnectFeatureInfo info, string key, string helpKey, System.Type commandType, bool dialogs, bool useToken, string manufacturerName)
        {
            // The ref parameter is replaced by a new object rather than changed in place, so any
            // values it held before are lost.
            info = GetDefaultAppSettings(key, helpKey, commandType);
            info.UseBelviLixDialogs = dialogs;
            info.UseToken = useToken;
            info.ManufacturerName = manufacturerName;
        }

        #endregion
    }

    public class AutoCADButton : Button
    {
        public string CommandName { get; set; }

        public AutoCADButton()
        {
            ConnSettings = new ConnectionSettings();

        }

        public ConnectionSettings ConnSettings { get; set; }

        /// <summary>
        /// Returns the same ConnSettings object, so flags that ProductCreator changes on
        /// ActiveButton.ConnSettings show through ConnInfo.
        /// </summary>
        public override RenriRix.Data.DalneNexConnectionInfo ConnInfo => ConnSettings;

    }

    public class AutoCADDuctSettings
    {
        public AutoCADDuctSettings()
        {
            DuctSeriesId = -1;
            DuctSizeList = new List<uint>();
        }
        public int DuctSeriesId { get; set; }
        public List<uint> DuctSizeList { get; set; }
    }

    public class AutoCADUISettings : UISettings
    {
        public AutoCADUISettings()
        {
            Buttons = new List<AutoCADButton>();
        }
        public List<AutoCADButton> Buttons { get; set; }

        /// <summary>
        /// Each key is FeatureGroupKey, or FeatureKey when the group key is null. Example: buttons
        /// with group A, no group but feature B, and group A give A with 2 buttons and B with 1. A
        /// button with both keys null yields a null key, which Dictionary.Add rejects with an
        /// exception.
        /// </summary>
        public Dictionary<string, List<AutoCADButton>> GetButtonGroups()
        {
            List<string> keys = Buttons.ConvertAll(b => b.FeatureGroupKey ?? b.FeatureKey).Distinct().ToList();
            var groups = new Dictionary<string, List<AutoCADButton>>();
            foreach (var key in keys)
            {
                groups.Add(key, new List<AutoCADButton>(Buttons.Where(b => (b.FeatureGroupKey ?? b.FeatureKey) == key)));
            }
            return groups;
        }
    }
}

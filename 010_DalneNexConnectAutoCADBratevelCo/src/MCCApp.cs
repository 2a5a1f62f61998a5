/*
 * Loads the Bratevel module at startup and keeps its settings in a static property. It refreshes
 * the module's buttons and UI whenever a feature list arrives. InitializeOnStartup has to succeed
 * before the other two methods are called, since both read AllSettings.
 */
using System;
using System.Collections.Generic;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.Interfaces;

namespace DalneNex.Connect.AutoCAD.Bratevel
{
    /// <summary>
    /// The Bratevel module: radiator insert and pipe routing commands.
    /// </summary>
    public class MCCApp : MCCAppBase, IConnectModule
    {
        /// <summary>
        /// No manufacturer id is known for this module.
        /// </summary>
        public override string ManufacturerId => string.Empty;
        public override string Key { get; protected set; } = "Bratevel";

        /// <summary>
        /// Static, so every instance and caller shares the one settings object that
        /// InitializeOnStartup sets.
        /// </summary>
        public static AppSettings AllSettings { get; private set; }

        public override bool InitializeOnStartup(bool checkForUpdates)
        {
            try
            {
                LoadModule(checkForUpdates, out AppSettings allSettings);
                AllSettings = allSettings;
            }
            catch (Exception ex)
            {
                // A failure while loading is reported and turned into false; AllSettings keeps its
                // earlier value, because the assignment above is skipped.
                ErrorUtils.HandleError(ex);
                return false;
            }

            return true;
        }

        public override bool InitializeModuleUIOnStartup(List<ConnectFeatureInfo> featureInfos = null)
        {
            // A null list skips the button update, and the UI is built from the settings as they
            // stand.
            if (featureInfos != null)
                AllSettings.ApplyFeatureInfosToButtons(featureInfos);

            return InitializeModuleUIOnStartup(AllSettings);
        }

        public override bool TryUpdateModuleFeaturesAndUI(List<ConnectFeatureInfo> featureInfos)
        {
            // Feature changes are applied first; then the buttons are updated from the same list
            // and the UI is refreshed.
            ApplyChanges(featureInfos);
            AllSettings.ApplyFeatureInfosToButtons(featureInfos);
            return TryUpdateModuleUI();
        }
    }
}

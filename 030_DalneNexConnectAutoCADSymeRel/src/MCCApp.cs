/*
 * Module entry point that loads AppSettings into the static AllSettings and then builds or
 * refreshes the module UI from it. At standalone startup it loads the settings and builds the UI
 * only when loading succeeds. On a feature update it applies the changes, then the button data,
 * then refreshes the UI.
 */
namespace DalneNex.Connect.AutoCAD.SymeRel
{
    using System.Collections.Generic;
    using DalneNex.Connect.Common;
    using DalneNex.Connect.Common.Data;
    using DalneNex.Connect.Common.Enums;
    using DalneNex.Connect.Common.Interfaces;
    using System;

    public class MCCApp : MCCAppBase, IConnectModule
    {
        public override string Key { get; protected set; } = "SymeRel";
        public static AppSettings AllSettings { get; private set; }
        public override string ManufacturerId => "d85cf8c5-3a52-4de1-9a7f-152756ecd87b";

        #region Initialize

        public void Initialize()
        {
            // Outside standalone mode nothing is loaded or built here.
            if (!IsStandalone)
            {
                return;
            }

            if (InitializeOnStartup(true))
            {
                InitializeModuleUIOnStartup();
            }
        }

        public override bool InitializeOnStartup(bool checkForUpdates)
        {
            try
            {
                LoadModule<AppSettings>(checkForUpdates, out var allSettings);
                AllSettings = allSettings;
            }
            catch (Exception e)
            {
                // A failure is reported and returns false, so Initialize skips the UI step and
                // AllSettings keeps its previous value.
                ErrorUtils.HandleError(e);
                return false;
            }
            return true;
        }

        public override bool InitializeModuleUIOnStartup(List<ConnectFeatureInfo>? featureInfos = null)
        {
            if (featureInfos != null)
            {
                AllSettings.ApplyFeatureInfosToButtons(featureInfos);
            }

            // Relies on AllSettings having been set by InitializeOnStartup.
            return base.InitializeModuleUIOnStartup(AllSettings);
        }

        #endregion

        public override bool TryUpdateModuleFeaturesAndUI(List<ConnectFeatureInfo> featureInfos)
        {
            // Changes are applied before the buttons are updated and the UI is refreshed.
            ApplyChanges(featureInfos);
            AllSettings.ApplyFeatureInfosToButtons(featureInfos);

            return TryUpdateModuleUI();
        }
    }

}

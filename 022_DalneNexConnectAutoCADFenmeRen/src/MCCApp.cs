/*
 * Module entry point that loads this manufacturer's settings into the static AllSettings and then
 * builds or updates its AutoCAD UI. The command classes read AllSettings with a null-forgiving
 * operator, so InitializeOnStartup must succeed before any command is created.
 */
using System;
using System.Collections.Generic;
using DalneNex.Connect.AutoCAD.FenmeRen.Commands;
using DalneNex.Connect.AutoCAD.FenmeRen.Settings;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.Interfaces;

namespace DalneNex.Connect.AutoCAD.FenmeRen
{
    public class MCCApp : MCCAppBase, IConnectModule
    {
        public override string ManufacturerId => "f63a06a7-d7cc-4a38-b70d-f4b2b2870b32";
        public override string Key { get; protected set; } = "Zenrilix";

        public static AppSettings AllSettings { get; private set; }

        public void Initialize()
        {
            // When the module is not standalone, nothing is loaded here; the UI is built only if
            // loading succeeded.
            if (!IsStandalone)
                return;

            if (InitializeOnStartup(true))
                InitializeModuleUIOnStartup();
        }

        public override bool InitializeOnStartup(bool checkForUpdates)
        {
            try
            {
                LoadModule(checkForUpdates, out AppSettings allSettings);
                AllSettings = allSettings;
            }
            catch (Exception ex)
            {
                // Load errors are reported and turned into false, and AllSettings is not assigned.
                ErrorUtils.HandleError(ex);
                return false;
            }

            return true;
        }

        public override bool InitializeModuleUIOnStartup(List<ConnectFeatureInfo>? featureInfos = null)
        {
            if (featureInfos != null)
                AllSettings.ApplyFeatureInfosToButtons(featureInfos);

            return InitializeModuleUIOnStartup(AllSettings);
        }

        public override bool TryUpdateModuleFeaturesAndUI(List<ConnectFeatureInfo> featureInfos)
        {
            // Changes are applied before the buttons are synced, so the buttons see the updated
            // feature infos.
            ApplyChanges(featureInfos);
            AllSettings.ApplyFeatureInfosToButtons(featureInfos);
            return TryUpdateModuleUI(); // Update only the changed buttons.
        }
    }
}

/*
 * Serves as the AutoCAD module object. Its constructor publishes itself as Instance, startup loads
 * the module settings into the static AllSettings, and the UI methods push feature descriptors
 * onto those settings' buttons before the base class builds or refreshes the ribbon.
 * InitializeOnStartup has to succeed before either UI method runs, because both dereference
 * AllSettings.
 */
using DalneNex.Connect.AutoCAD.Welvidor.Commands;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Commands;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.Enums;
using System;
using System.Collections.Generic;

namespace DalneNex.Connect.AutoCAD.Welvidor
{
    public class MCCApp : MCCAppBase, DalneNex.Connect.Common.Interfaces.IConnectModule
    {
        /// <summary>
        /// Every constructor call sets this, so it refers to the most recently created module
        /// object.
        /// </summary>
        internal static MCCApp Instance { get; private set; }

        public MCCApp() : base()
        {
            Instance = this;
        }

        public override string Key { get; protected set; } = "DalneNex";

        public static AppSettings AllSettings { get; private set; }

        public override string ManufacturerId => "00000000-0000-0000-0000-000000000000";

        public void Initialize()
        {
            // Unless the module is standalone, the method returns at once; the UI is built only
            // after settings load successfully.
            if (!IsStandalone) return;

            if (InitializeOnStartup(true))
            {
                InitializeModuleUIOnStartup();
            }
        }

        public override bool InitializeOnStartup(bool checkForUpdates)
        {
            try
            {
                LoadModule(checkForUpdates, out AppSettings allSet);

                AllSettings = allSet;
            }
            catch (Exception ex)
            {
                // Any load failure is reported with high severity and the load-settings code, and
                // AllSettings keeps its earlier value.
                ErrorUtils.HandleError(ex, ConnectErrorLevel.High, ConnectErrorCode.LoadSettings, logError: true);
                return false;
            }

            return true;
        }

        public override bool InitializeModuleUIOnStartup(List<ConnectFeatureInfo> featureInfos = null)
        {
            // Incoming descriptors are written onto the buttons before the base class builds the
            // UI from AllSettings.
            if (featureInfos != null)
                AllSettings.ApplyFeatureInfosToButtons(featureInfos);

            return base.InitializeModuleUIOnStartup(AllSettings);
        }

        public override bool TryUpdateModuleFeaturesAndUI(List<ConnectFeatureInfo> featureInfos)
        {
            ApplyChanges(featureInfos);

            AllSettings.ApplyFeatureInfosToButtons(featureInfos);

            return TryUpdateModuleUI();
        }

    }
}

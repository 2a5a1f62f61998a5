using System;
using System.Collections.Generic;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.Interfaces;

namespace DalneNex.Connect.AutoCAD.ManufacturerTemplate
{
    /// <summary>
    /// The "ManufacturerTemplate" module: it loads its settings and holds no features, so its ribbon panel stays empty and hidden.
    /// </summary>
    public class MCCApp : MCCAppBase, IConnectModule
    {
        /// <summary>
        /// No manufacturer id is known for this module.
        /// </summary>
        public override string ManufacturerId => string.Empty;
        public override string Key { get; protected set; } = "ManufacturerTemplate";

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
                ErrorUtils.HandleError(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// With no features there are no buttons to build: the module's UI is its empty panel.
        /// </summary>
        public override bool InitializeModuleUIOnStartup(List<ConnectFeatureInfo> featureInfos = null) => InitializeModuleUIOnStartup(AllSettings);

        public override bool TryUpdateModuleFeaturesAndUI(List<ConnectFeatureInfo> featureInfos)
        {
            ApplyChanges(featureInfos);
            return true;
        }
    }
}

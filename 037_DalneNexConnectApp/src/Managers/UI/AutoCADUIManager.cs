using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Windows;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.Interfaces;

namespace DalneNex.Connect.App.Managers.UI
{
    /// <summary>
    /// The ribbon part of all loaded modules: rebuilds it and tells whether it is on the ribbon.
    /// </summary>
    public class AutoCADUIManager
    {
        private readonly List<IConnectModule> modules;

        public AutoCADUIManager(List<IConnectModule> modules)
        {
            this.modules = modules;
        }

        /// <summary>
        /// Rebuilds each module's ribbon part; false when one of them failed.
        /// </summary>
        public bool TryUpdateUI()
        {
            bool success = true;
            foreach (var module in modules)
            {
                success &= module.TryUpdateModuleUI();
            }
            return success;
        }

        /// <summary>
        /// Gives each module the configured features that are its own and rebuilds its ribbon part.
        /// </summary>
        public bool TryUpdateFeaturesAndUI(List<ConnectFeatureInfo> featureInfos)
        {
            bool success = true;
            foreach (var module in modules)
            {
                success &= module.TryUpdateModuleFeaturesAndUI(featureInfos.Where(f => f.ModuleKey == module.Key).ToList());
            }
            return success;
        }

        /// <summary>
        /// Whether the ribbon is up and a module's tab is on it and visible.
        /// </summary>
        public bool IsRibbonTabLoadedAndVisible()
        {
            if (ComponentManager.Ribbon == null)
            {
                return false;
            }
            return modules.Any(module =>
            {
                try
                {
                    return module.IsRibbonTabVisible();
                }
                catch (Exception)
                {
                    // A module without a ribbon part has no tab.
                    return false;
                }
            });
        }
    }
}

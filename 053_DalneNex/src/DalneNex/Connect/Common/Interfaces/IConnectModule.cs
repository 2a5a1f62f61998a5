using System.Collections.Generic;
using DalneNex.Connect.Common.Data;

namespace DalneNex.Connect.Common.Interfaces
{
    /// <summary>
    /// A module of the plug-in: its settings, features and ribbon part.
    /// </summary>
    public interface IConnectModule
    {
        string Key { get; }
        string ManufacturerId { get; }
        bool IsLoaded { get; }

        bool InitializeOnStartup(bool checkForUpdates);
        bool InitializeModuleUIOnStartup(List<ConnectFeatureInfo> featureInfos = null);
        bool TryUpdateModuleFeaturesAndUI(List<ConnectFeatureInfo> featureInfos);
        bool TryUpdateModuleUI();
        bool IsRibbonTabVisible();
    }
}

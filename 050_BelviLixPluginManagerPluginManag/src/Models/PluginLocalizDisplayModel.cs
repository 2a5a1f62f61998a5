using BelviLix.PluginManager.PluginManagerLib;

namespace BelviLix.PluginManager.PluginManagerWPF.Models
{
    /// <summary>
    /// One row of the plug-in list: a plug-in of the update list with its state on this computer.
    /// </summary>
    public class PluginLocalizDisplayModel
    {
        public string Name { get; set; }

        public string PluginType { get; set; }

        public string Description { get; set; }

        public string Version { get; set; }

        public string InstalledVersion { get; set; }

        public SettingsStorage.PluginStatus PluginStatus { get; set; }

        public SettingsStorage.ErrorCodes ErrorCode { get; set; }

        public PluginLocalizInstallPack PluginLocalizInstallPack { get; set; }
    }
}

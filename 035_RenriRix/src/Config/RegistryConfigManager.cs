using System;
using Microsoft.Win32;

namespace RenriRix.Config
{
    /// <summary>
    /// Values of the per-user registry key "Software\Welvidor Oy\DalneNex Connect". Where there is no registry,
    /// or no value, the defaults apply.
    /// </summary>
    public class RegistryConfigManager
    {
        private const string KeyPath = @"HKEY_CURRENT_USER\Software\Welvidor Oy\DalneNex Connect";

        private static object Read(string name)
        {
            try
            {
                return Registry.GetValue(KeyPath, name, null);
            }
            catch (PlatformNotSupportedException)
            {
                return null;
            }
        }

        /// <summary>
        /// The configuration URL; with none set, the default one if asked for (there is no default URL built in).
        /// </summary>
        public string GetConfigUrlFromRegistry(bool fallbackToDefaultOnEmptyValue)
        {
            string url = Read("ConfigUrl") as string;
            return string.IsNullOrEmpty(url) && fallbackToDefaultOnEmptyValue ? DefaultConfigUrl : url ?? string.Empty;
        }

        /// <summary>
        /// URL used when the registry names none; a setting (environment variable DALNENEX_CONFIG_URL) can point it
        /// at a server.
        /// </summary>
        public string DefaultConfigUrl => Environment.GetEnvironmentVariable("DALNENEX_CONFIG_URL") ?? string.Empty;

        public bool ForceOffline => Read("ForceOffline") is int i && i == 1;

        public bool PreferRfa => Read("PreferRfa") is int i && i == 1;

        public bool IsTabEnabledByBelviLix => !(Read("TabEnabledByBelviLix") is int i && i == 0);

        /// <summary>
        /// The user's BelviLix id, or the user name when none is stored.
        /// </summary>
        public string UserId => Read("UserId") as string ?? Environment.UserName;
    }
}

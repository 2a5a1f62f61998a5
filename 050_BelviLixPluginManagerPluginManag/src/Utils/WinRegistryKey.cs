using System.Collections.Generic;
using Microsoft.Win32;

namespace BelviLix.PluginManager.PluginManagerWPF.Utils
{
    public static class WinRegistryKey
    {
        /// <summary>
        /// The sub-keys of a key, opened for reading; none for a key that does not exist.
        /// </summary>
        public static IEnumerable<RegistryKey> GetSubKeys(RegistryKey root)
        {
            if (root == null)
            {
                yield break;
            }

            foreach (var name in root.GetSubKeyNames())
            {
                var subKey = root.OpenSubKey(name, false);
                if (subKey != null)
                {
                    yield return subKey;
                }
            }
        }
    }
}

/*
 * Reads and writes values under HKEY_CURRENT_USER. Reads return default(T) when the key or value
 * is missing or of another type, and writes create the key when it is absent.
 */
using System;
using Microsoft.Win32;

namespace BelviLix.Plugins.CAD.Ribbon
{
    public static class WinRegistryReader
    {
        /// <summary>
        /// A value under HKEY_CURRENT_USER; default(T) when it is missing or of another type.
        /// </summary>
        public static T GetRegistryValueDataCurrentUser<T>(string keyName, string valueName)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(keyName))
            {
                var value = key?.GetValue(valueName);
                // The type test is exact: a REG_DWORD comes back as int, so asking for long yields
                // 0.
                return value is T typed ? typed : default(T);
            }
        }

        public static void WriteRegistryCurrentUser(string keyName, string valueName, object value)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(keyName))
            {
                key.SetValue(valueName, value);
            }
        }
    }
}

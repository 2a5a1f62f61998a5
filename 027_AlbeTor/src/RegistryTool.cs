using System;
using Microsoft.Win32;

namespace AlbeTor
{
    /// <summary>
    /// Reads preference values from the Windows registry.
    /// </summary>
    static class RegistryTool
    {
        /// <summary>
        /// Returns the string value, or defValue when the key or value is missing, is not a string,
        /// or the registry cannot be read. With showWarning, a read error is written to the trace.
        /// </summary>
        public static string ReadPreferenceString(string keyName, string valueName, bool showWarning, string defValue)
        {
            try
            {
                return Registry.GetValue(keyName, valueName, null) as string ?? defValue;
            }
            catch (Exception ex)
            {
                if (showWarning)
                    System.Diagnostics.Trace.TraceWarning("Registry handling error: " + ex.Message);
                return defValue;
            }
        }
    }
}

/*
 * Reads user settings from a JSON file of string pairs, keyed by the Setting enum's member name.
 * Each lookup reads and parses the file anew under one lock, so nothing is cached between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using RenriRix.Enums;
using RenriRix.Handlers;

namespace RenriRix
{
    /// <summary>
    /// The user's stored settings (texts by <see cref="Setting"/>), kept in settings.json of the application data folder.
    /// </summary>
    public static class SettingsManager
    {
        private static readonly object settingsLock = new object();

        private static string SettingsFile => Path.Combine(ConfigManager.Path.AppDataPath, "settings.json");

        public static bool TryGetSetting(Setting setting, out string value)
        {
            value = null;
            lock (settingsLock)
            {
                // The key is the enum member's name, so renaming a member loses its stored value.
                return Read().TryGetValue(setting.ToString(), out value);
            }
        }

        private static Dictionary<string, string> Read()
        {
            try
            {
                // A missing file, unreadable text or a JSON null all give an empty dictionary, so
                // a lookup just reports not found; read and parse errors are logged first.
                if (File.Exists(SettingsFile))
                    return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(SettingsFile)) ?? new Dictionary<string, string>();
            }
            catch (Exception ex)
            {
                ErrorHandler.LogError(ex);
            }
            return new Dictionary<string, string>();
        }
    }
}

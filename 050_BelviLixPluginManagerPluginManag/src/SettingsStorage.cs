using System;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Microsoft.Win32;

namespace BelviLix.PluginManager.PluginManagerWPF
{
    /// <summary>
    /// Plug-in manager settings: the platform and issue the plug-ins are for, the install folder, the update server
    /// location, and the host's user interface language.
    /// </summary>
    public class SettingsStorage
    {
        public enum Platform { AutoCAD, MCACA, MCREV }

        public enum Issue { x64_2026 }

        public enum PluginStatus { Installed, Install, Update }

        /// <summary>
        /// Installer results, as Windows Installer exit codes.
        /// </summary>
        public enum ErrorCodes
        {
            ERROR_SUCCESS = 0,
            ERROR_FAULT = 1603,
            ERROR_INSTALL_USEREXIT = 1602,
            ERROR_SUCCESS_REBOOT_REQUIRED = 3010
        }

        /// <summary>
        /// The settings file (XML: PluginManager/UpdateLocation, NewsLocation, PluginInstallPath, AutoStart).
        /// </summary>
        public static string SettingsFile { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Welvidor Oy", "Plugin Manager", "PluginManager.xml");

        public SettingsStorage()
        {
            var defaultInstallPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Welvidor Oy", "Plugins");
            XElement settings = null;
            if (File.Exists(SettingsFile))
            {
                settings = XDocument.Load(SettingsFile).Root;
            }

            UpdateLocation = (string)settings?.Element("UpdateLocation") ?? "http://127.0.0.1:8787/";
            NewsLocation = (string)settings?.Element("NewsLocation") ?? UpdateLocation + "news.rss";
            PluginInstallPath = (string)settings?.Element("PluginInstallPath") ?? defaultInstallPath;
            AutoStart = (bool?)settings?.Element("AutoStart") ?? true;
        }

        /// <summary>
        /// Name of the platform whose plug-ins are listed, as the update server names its folders.
        /// </summary>
        public string PlatformType => SettingsPluginMgr.Platform.ToString();

        public string IssueType => SettingsPluginMgr.Issue.ToString();

        /// <summary>
        /// Base address of the update server; the plug-in list of a platform is &lt;UpdateLocation&gt;&lt;platform&gt;/&lt;issue&gt;/plugins.xml.
        /// </summary>
        public string UpdateLocation { get; set; }

        public string NewsLocation { get; set; }

        private string pluginInstallPath;

        /// <summary>
        /// Folder the packages are downloaded to and installed from; always ends with a directory separator.
        /// </summary>
        public string PluginInstallPath
        {
            get => pluginInstallPath;
            set => pluginInstallPath = string.IsNullOrEmpty(value) || value.EndsWith(Path.DirectorySeparatorChar.ToString()) ? value : value + Path.DirectorySeparatorChar;
        }

        public bool AutoStart { get; set; }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            new XDocument(new XElement("PluginManager",
                new XElement("UpdateLocation", UpdateLocation),
                new XElement("NewsLocation", NewsLocation),
                new XElement("PluginInstallPath", PluginInstallPath),
                new XElement("AutoStart", AutoStart))).Save(SettingsFile);
        }

        /// <summary>
        /// The user interface language (a Windows language id) stored under the given key, per user first, then per
        /// machine; 0 when none is stored.
        /// </summary>
        public int GetUILanguage(string registrySubKey)
        {
            foreach (var hive in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                try
                {
                    using (var key = hive.OpenSubKey(registrySubKey))
                    {
                        var value = key?.GetValue("Language");
                        if (value != null)
                        {
                            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                        }
                    }
                }
                catch (Exception)
                {
                    // no registry here, or a value that is not a number: as if none were stored
                }
            }

            return 0;
        }

        /// <summary>
        /// Two-letter code of a Windows language id ("de" for 1031); empty for 0 or an unknown id.
        /// </summary>
        public static string GetLanguageCode(int languageId)
        {
            if (languageId == 0)
            {
                return string.Empty;
            }

            try
            {
                return CultureInfo.GetCultureInfo(languageId).TwoLetterISOLanguageName;
            }
            catch (CultureNotFoundException)
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// The platform and issue of the running plug-in manager (set by the host's loader).
    /// </summary>
    public static class SettingsPluginMgr
    {
        public static SettingsStorage.Platform Platform { get; set; } = SettingsStorage.Platform.AutoCAD;

        public static SettingsStorage.Issue Issue { get; set; } = SettingsStorage.Issue.x64_2026;
    }
}

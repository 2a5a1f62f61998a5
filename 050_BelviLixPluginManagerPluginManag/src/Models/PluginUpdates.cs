using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Xml.Linq;
using BelviLix.PluginManager.PluginManagerLib;

namespace BelviLix.PluginManager.PluginManagerWPF.Models
{
    /// <summary>
    /// The update check: reads the plug-in list of the platform from the update server and compares it with the
    /// plug-ins installed in the install folder.
    /// </summary>
    public class PluginUpdates
    {
        private string listLocation;

        public List<PluginLocalizDisplayModel> AllPluginDisplayList { get; } = new List<PluginLocalizDisplayModel>();

        public SettingsStorage Settings { get; private set; } = new SettingsStorage();

        /// <summary>
        /// Sets the platform whose plug-ins are listed and reads the server and install locations from the settings.
        /// </summary>
        public void SetProgramAndReadLocations(string program)
        {
            Settings = new SettingsStorage();
            listLocation = $"{Settings.UpdateLocation.TrimEnd('/')}/{program}/{Settings.IssueType}/plugins.xml";
        }

        /// <summary>
        /// Fills AllPluginDisplayList from the server's list (&lt;Plugins&gt;&lt;Plugin Name Type Version File Size Description/&gt;):
        /// Install when the plug-in is not in the install folder, Update when the installed one is older, else Installed.
        /// </summary>
        public void CheckPluginUpdates()
        {
            string list;
            using (var client = new HttpClient())
            {
                list = client.GetStringAsync(listLocation).GetAwaiter().GetResult();
            }

            AllPluginDisplayList.Clear();
            foreach (var plugin in XDocument.Parse(list).Root.Elements("Plugin"))
            {
                var file = (string)plugin.Attribute("File");
                var version = (string)plugin.Attribute("Version") ?? "0";
                var installedVersion = InstalledVersion(file, version);
                var model = new PluginLocalizDisplayModel
                {
                    Name = (string)plugin.Attribute("Name"),
                    PluginType = (string)plugin.Attribute("Type"),
                    Description = (string)plugin.Attribute("Description"),
                    Version = version,
                    InstalledVersion = installedVersion,
                    ErrorCode = SettingsStorage.ErrorCodes.ERROR_SUCCESS,
                    PluginLocalizInstallPack = new PluginLocalizInstallPack
                    {
                        PluginName = (string)plugin.Attribute("Name"),
                        FileName = file,
                        URL = new Uri(new Uri(listLocation), file).ToString(),
                        FileSize = (long?)plugin.Attribute("Size") ?? 0,
                        Version = version
                    }
                };

                if (installedVersion == null)
                {
                    model.PluginStatus = SettingsStorage.PluginStatus.Install;
                }
                else if (ParseVersion(installedVersion) < ParseVersion(version))
                {
                    model.PluginStatus = SettingsStorage.PluginStatus.Update;
                }
                else
                {
                    model.PluginStatus = SettingsStorage.PluginStatus.Installed;
                }

                AllPluginDisplayList.Add(model);
            }
        }

        /// <summary>
        /// Version of an installed package (its folder in the install path, version.txt inside); null when not installed.
        /// </summary>
        private string InstalledVersion(string file, string listedVersion)
        {
            var folder = Path.Combine(Settings.PluginInstallPath, Path.GetFileNameWithoutExtension(file));
            if (!Directory.Exists(folder))
            {
                return null;
            }

            var versionFile = Path.Combine(folder, "version.txt");
            return File.Exists(versionFile) ? File.ReadAllText(versionFile).Trim() : listedVersion;
        }

        private static Version ParseVersion(string text) =>
            System.Version.TryParse(text.Contains('.') ? text : text + ".0", out var v) ? v : new Version(0, 0);
    }
}

/*
 * Keeps the proxy choice, read lazily from proxy.json and written back on each change.
 * ActiveProxyInfo turns it into the proxy in use: the saved user proxy with or without
 * credentials, the system proxy as it applies to the configuration URL, or none. SetProxySettings
 * changes the choice and reports the old and new active proxies.
 */
using System;
using System.IO;
using System.Net;
using EO.Base;
using Newtonsoft.Json;
using RenriRix.Enums;
using RenriRix.Events;
using RenriRix.Extensions;
using RenriRix.Handlers;

namespace RenriRix.Config
{
    /// <summary>
    /// The proxy of the browser and the downloads: none, the system's, or one the user gives. The user's choice is kept
    /// in proxy.json of the application data folder.
    /// </summary>
    public class ProxyConfigManager
    {
        /// <summary>
        /// The file's shape; a user proxy is stored flat, and an absent one as no host name.
        /// </summary>
        private class SavedSettings
        {
            public ProxySource Source { get; set; }
            public ProxyType Type { get; set; }
            public string HostName { get; set; }
            public int Port { get; set; }
            public string UserName { get; set; }
            public string Password { get; set; }
            public bool UseCredentials { get; set; }
        }

        /// <summary>
        /// Set before reading, so a missing or broken file is tried only once per instance and the
        /// defaults stay.
        /// </summary>
        private bool loaded;
        private ProxySource proxySource;
        private ProxyInfo savedProxyInfo;
        private bool savedUseProxyCredentials;

        public event EventHandler<ProxyInfoChangedEventArgs> ProxyInfoChanged;

        private string SettingsFile => System.IO.Path.Combine(ConfigManager.Path.AppDataPath, "proxy.json");

        /// <summary>
        /// Each public getter calls Load first; without a saved file the source is the enum's
        /// default value.
        /// </summary>
        public ProxySource ProxySource { get { Load(); return proxySource; } }

        /// <summary> The proxy the user gave (kept also while another source is chosen). </summary>
        public ProxyInfo SavedProxyInfo { get { Load(); return savedProxyInfo; } }

        public bool SavedUseProxyCredentials { get { Load(); return savedUseProxyCredentials; } }

        /// <summary> The proxy in use: the user's, the system's for the config server's address, or none. </summary>
        public ProxyInfo ActiveProxyInfo
        {
            get
            {
                switch (ProxySource)
                {
                    case ProxySource.User:
                        // These fields are read directly, relying on the ProxySource getter above
                        // having run Load; without saved credentials a copy with only type, host
                        // and port is returned.
                        return savedUseProxyCredentials || savedProxyInfo == null
                            ? savedProxyInfo
                            : new ProxyInfo(savedProxyInfo.Type, savedProxyInfo.HostName, savedProxyInfo.Port);
                    case ProxySource.System:
                        // The system proxy is judged for the configuration URL only: no valid URL,
                        // no system proxy or a bypass for that URL all mean a direct connection.
                        var target = Uri.TryCreate(ConfigManager.ConfigURL, UriKind.Absolute, out var uri) ? uri : null;
                        var system = WebRequest.DefaultWebProxy;
                        if (target == null || system == null || system.IsBypassed(target))
                            return null;
                        return system.TryConvertToProxyInfo(out var info) ? info : null;
                    default:
                        return null;
                }
            }
        }

        /// <summary> The active proxy for web requests (null for a direct connection). </summary>
        public WebProxy ActiveWebProxy => ActiveProxyInfo?.ToWebProxy();

        public void SetProxySettings(ProxySource source, ProxyInfo info, bool useProxyCredentials)
        {
            Load();
            // Captured before any change so the event can carry the previous active proxy.
            var old = ActiveProxyInfo;
            proxySource = source;
            if (source == ProxySource.User)
            {
                savedProxyInfo = info;
                savedUseProxyCredentials = useProxyCredentials;
            }
            // Save does not catch write errors, so one reaches the caller and the event is not
            // raised.
            Save();
            ProxyInfoChanged?.Invoke(this, new ProxyInfoChangedEventArgs(old, ActiveProxyInfo));
        }

        private void Load()
        {
            if (loaded)
                return;
            loaded = true;
            try
            {
                if (!File.Exists(SettingsFile))
                    return;
                var saved = JsonConvert.DeserializeObject<SavedSettings>(File.ReadAllText(SettingsFile));
                if (saved == null)
                    return;
                proxySource = saved.Source;
                savedUseProxyCredentials = saved.UseCredentials;
                // Without a host name no user proxy is rebuilt, matching how Save writes an absent
                // one.
                if (!string.IsNullOrEmpty(saved.HostName))
                    savedProxyInfo = new ProxyInfo(saved.Type, saved.HostName, saved.Port, saved.UserName, saved.Password);
            }
            catch (Exception ex)
            {
                ErrorHandler.LogError(ex);
            }
        }

        private void Save()
        {
            // When the folder cannot be made nothing is written, yet the caller still raises the
            // event for the changed in-memory settings.
            if (!ConfigManager.Path.TryEnsureDirectoryPath(ConfigManager.Path.AppDataPath))
                return;
            // An absent user proxy is written as Http, port 0 and no host.
            var saved = new SavedSettings
            {
                Source = proxySource,
                UseCredentials = savedUseProxyCredentials,
                Type = savedProxyInfo?.Type ?? ProxyType.Http,
                HostName = savedProxyInfo?.HostName,
                Port = savedProxyInfo?.Port ?? 0,
                UserName = savedProxyInfo?.UserName,
                Password = savedProxyInfo?.Password
            };
            File.WriteAllText(SettingsFile, JsonConvert.SerializeObject(saved, Formatting.Indented));
        }
    }
}

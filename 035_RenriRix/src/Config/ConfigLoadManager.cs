/*
 * Loads the configuration online when the prechecks pass and saves the downloaded JSON as a
 * backup. Otherwise, or after any online error, it loads from that backup or a new default
 * configuration. Use alone sets Config, its status and time; the other properties record how the
 * last attempt went.
 */
using System;
using System.IO;
using System.Net.Http;
using Newtonsoft.Json;
using RenriRix.Data.Config;
using RenriRix.Enums;
using RenriRix.Exceptions;
using RenriRix.Factories;
using RenriRix.Handlers;

namespace RenriRix.Config
{
    /// <summary>
    /// Loads the configuration: online from the configured URL, saving a copy; offline from that copy, or the
    /// fallback values when there is none.
    /// </summary>
    public class ConfigLoadManager
    {
        private const string BackupFileName = "config.json";

        public bool IsLoading { get; private set; }
        public DalneNexConfig Config { get; private set; }
        public bool HasConfigObject => Config != null;
        public ConfigLoadStatus ConfigLoadStatus { get; private set; } = ConfigLoadStatus.Unknown;
        public bool OnlineConfigLoadFailedPreConditionsNotMet { get; private set; }
        public bool PreviousOnlineConfigLoadAttemptFailed { get; private set; }
        public DateTime LastOnlineConfigLoadAttemptStartedTimestampUtc { get; private set; }
        public DateTime LastOnlineConfigLoadAttemptEndedTimestampUtc { get; private set; }
        public TimeSpan LastOnlineConfigLoadAttemptDuration => LastOnlineConfigLoadAttemptEndedTimestampUtc - LastOnlineConfigLoadAttemptStartedTimestampUtc;
        public DateTime ConfigLoadTimestampUtc { get; private set; }
        public MCCException LastConfigLoadMCCError { get; private set; }

        /// <summary>
        /// True when the configuration in use holds the fallback values only.
        /// </summary>
        public bool UseConfigFallbackValues { get; private set; }

        /// <summary>
        /// Shared by TrySaveBackup, which writes it after each online load, and SetupConfigOffline,
        /// which reads it; it sits under the application data folder.
        /// </summary>
        private static string BackupFile => System.IO.Path.Combine(ConfigManager.Path.AppDataPath, BackupFileName);

        /// <summary>
        /// Null when a configuration URL is set and the network answers; otherwise the reason as an exception.
        /// </summary>
        public Exception PerformPreChecksForGetConfigFromCloud(bool checkNetwork)
        {
            string url = ConfigManager.ConfigURL;
            // A forced offline mode, a missing URL and one that is not absolute, e.g.
            // "config/app.json", all give the same offline-mode reason.
            if (ConfigManager.Registry.ForceOffline || string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out var uri))
                return MCCExceptionFactory.CreateMCCException(ResourceCode.InfoAppInOfflineMode, "No configuration URL is set.");
            // A configuration server on this machine needs no network.
            if (checkNetwork && !uri.IsLoopback && !System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                return MCCExceptionFactory.CreateMCCException(ResourceCode.WarningNoInternet);
            return null;
        }

        public bool TrySetupConfig(ConfigParameter param)
        {
            try
            {
                SetupConfig(param);
                // True only for an online load; an offline load still sets Config but returns
                // false, and a thrown error is logged and gives false.
                return ConfigLoadStatus == ConfigLoadStatus.Online;
            }
            catch (Exception ex)
            {
                ErrorHandler.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Loads online; when that cannot be done or fails, loads offline.
        /// </summary>
        public void SetupConfig(ConfigParameter param)
        {
            IsLoading = true;
            try
            {
                var pre = PerformPreChecksForGetConfigFromCloud(true);
                // Marks that online was not even tried; the attempt timestamps then keep the
                // values of the previous attempt.
                OnlineConfigLoadFailedPreConditionsNotMet = pre != null;
                if (pre != null)
                {
                    // The cast keeps the reason only when it is an MCCException, otherwise the
                    // last error becomes null.
                    LastConfigLoadMCCError = pre as MCCException;
                    SetupConfigOffline();
                    return;
                }

                LastOnlineConfigLoadAttemptStartedTimestampUtc = DateTime.UtcNow;
                try
                {
                    // The 30-second timeout bounds how long the blocking wait on the next line can
                    // hold the calling thread; GetAwaiter().GetResult() rethrows the original
                    // exception.
                    using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
                    string json = client.GetStringAsync(ConfigManager.ConfigURL).GetAwaiter().GetResult();
                    Use(JsonConvert.DeserializeObject<DalneNexConfig>(json), ConfigLoadStatus.Online);
                    PreviousOnlineConfigLoadAttemptFailed = false;
                    LastConfigLoadMCCError = null;
                    // Saved only after parsing and Use succeeded, so a response that fails to
                    // parse never replaces the backup.
                    TrySaveBackup(json);
                }
                catch (Exception ex)
                {
                    PreviousOnlineConfigLoadAttemptFailed = true;
                    LastConfigLoadMCCError = MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorConfigLoadFailed, ex);
                    ErrorHandler.LogError(LastConfigLoadMCCError);
                    // Any download or parse failure, a timeout included, ends in the backup or
                    // fallback configuration.
                    SetupConfigOffline();
                }
                finally
                {
                    // Set even after a failure, so LastOnlineConfigLoadAttemptDuration stays
                    // valid; a timed-out request gives about 30 seconds.
                    LastOnlineConfigLoadAttemptEndedTimestampUtc = DateTime.UtcNow;
                }
            }
            finally
            {
                IsLoading = false;
            }
        }

        public void SetupConfigOffline()
        {
            DalneNexConfig config = null;
            try
            {
                // A missing file and a read or parse error both leave config null, the errors only
                // logged.
                if (File.Exists(BackupFile))
                    config = JsonConvert.DeserializeObject<DalneNexConfig>(File.ReadAllText(BackupFile));
            }
            catch (Exception ex)
            {
                ErrorHandler.LogError(ex);
            }
            // Set before Use so its log line can report the fallback values.
            UseConfigFallbackValues = config == null;
            Use(config ?? new DalneNexConfig(), ConfigLoadStatus.Offline);
        }

        private void Use(DalneNexConfig config, ConfigLoadStatus status)
        {
            Config = config;
            ConfigLoadStatus = status;
            ConfigLoadTimestampUtc = DateTime.UtcNow;
            // Logged through LogError at INFO level with the status, e.g. "Configuration loaded
            // (Offline, fallback values)."
            ErrorHandler.LogError($"Configuration loaded ({status}{(UseConfigFallbackValues ? ", fallback values" : "")}).", ErrorLevel.INFO);
        }

        private static void TrySaveBackup(string json)
        {
            try
            {
                // Skipped when the folder cannot be made; write errors are only logged, so a
                // failed backup never undoes an online load.
                if (ConfigManager.Path.TryEnsureDirectoryPath(ConfigManager.Path.AppDataPath))
                    File.WriteAllText(BackupFile, json);
            }
            catch (Exception ex)
            {
                ErrorHandler.LogError(ex);
            }
        }
    }
}

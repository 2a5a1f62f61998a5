/*
 * Acts as the process-wide entry point to configuration: a static class that hands out one lazily
 * created instance of each config sub-manager, forwards loading state and setup calls to the load
 * manager, and runs a one-time runtime start-up. Each sub-manager is built on first access under
 * its own lock, so all callers share one instance per kind and unrelated kinds never wait on each
 * other. InitializeRuntime may run only once; a second call throws. The status properties read
 * through Loader on every access, so they always show its current state and never a saved copy.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Resources;

using EO.WebEngine;
using EO.WebBrowser.DOM;

using Newtonsoft.Json;

using RenriRix.Data;
using RenriRix.Data.Config;
using RenriRix.Enums;
using RenriRix.Events;
using RenriRix.Utils;
using RenriRix.Forms;
using RenriRix.Handlers;
using RenriRix.Resolvers;
using RenriRix.Exceptions;
using RenriRix.Net;
using RenriRix.Interfaces.Data;
using System.Windows.Controls.Primitives;
using RenriRix.Config;
using RenriRix.UI;
using RenriRix.Parsing.Data;

namespace RenriRix
{
    public static class ConfigManager
    {
        #region GET
        #region CONFIG

        /// <summary>
        /// One lock object per sub-manager, so creating one manager never blocks the getters of the
        /// others; each lock guards only the matching backing field below.
        /// </summary>
        private static readonly object getLoadLock = new ();
        private static readonly object getCryptographyLock = new ();
        private static readonly object getCloudApiLock = new ();
        private static readonly object getRegistryLock = new ();
        private static readonly object getRuntimeLock = new ();
        private static readonly object getEndpointLock = new ();
        private static readonly object getPathLock = new ();
        private static readonly object getCultureLock = new ();
        private static readonly object getFeatureLock = new ();
        private static readonly object getEssentialObjectsLock = new ();
        private static readonly object getProxyLock = new ();
        private static readonly object getAutomationsLock = new ();
        private static readonly object getGeneralLock = new ();
        private static object getAuthenticationLock = new ();
        private static readonly object getReportLock = new ();
        private static readonly object getTelemetryLock = new ();
        private static readonly object getDebugLock = new ();

        /// <summary>
        /// Backing fields stay null until the matching property is first read; code that reads a
        /// public field such as _Cryptography directly, instead of going through its property, can
        /// see null before that first read.
        /// </summary>
        private static ConfigLoadManager _Loader;
        public static CryptographyConfigManager _Cryptography;
        public static CloudApiConfigManager _CloudApi;
        public static RegistryConfigManager _Registry;
        public static RuntimeConfigManager _Runtime;
        private static EndpointConfigManager _Endpoint;
        private static PathConfigManager _Path;
        private static CultureConfigManager _Culture;
        private static FeatureConfigManager _Feature;
        private static EssentialObjectsConfigManager _EssentialObjects;
        private static ProxyConfigManager _Proxy;
        private static AutomationsConfigManager _Automations;
        private static GeneralConfigManager _General;
        private static AuthenticationConfigManager _Authentication;
        private static ReportConfigManager _Report;
        private static TelemetryConfigManager _Telemetry;
        private static DebugConfigManager _Debug;
        /// <summary>
        /// Lazy creation under getLoadLock: the null check and the assignment happen inside the
        /// same lock, so two threads reading Loader at once still get the same single instance.
        /// Every status and setup member further down goes through this getter.
        /// </summary>
        internal static ConfigLoadManager Loader
        {
            get
            {
                lock(getLoadLock)
                {
                    if (_Loader is null) { _Loader = new(); }
                    return _Loader;
                }
            }
        }
        /// <summary>
        /// Follows the same lock, check and create pattern as Loader; the instance created on first
        /// read is returned on every later read for the life of the process.
        /// </summary>
        public static CryptographyConfigManager Cryptography
        {
            get
            {
                lock(getCryptographyLock)
                {
                    if (_Cryptography is null) { _Cryptography = new(); }
                    return _Cryptography;
                }
            }
        }
        public static CloudApiConfigManager CloudApi
        {
            get
            {
                lock(getCloudApiLock)
                {
                    if (_CloudApi is null) { _CloudApi = new(); }
                    return _CloudApi;
                }
            }
        }
        public static RegistryConfigManager Registry
        {
            get
            {
                lock(getRegistryLock)
                {
                    if (_Registry is null) { _Registry = new(); }
                    return _Registry;
                }
            }
        }
        public static RuntimeConfigManager Runtime
        {
            get
            {
                lock(getRuntimeLock)
                {
                    if (_Runtime is null) { _Runtime = new(); }
                    return _Runtime;
                }
            }
        }
        public static EndpointConfigManager Endpoint
        {
            get
            {
                lock(getEndpointLock)
                {
                    if (_Endpoint is null) { _Endpoint = new(); }
                    return _Endpoint;
                }
            }
        }
        public static PathConfigManager Path
        {
            get
            {
                lock(getPathLock)
                {
                    if (_Path is null) { _Path = new(); }
                    return _Path;
                }
            }
        }
        public static CultureConfigManager Culture
        {
            get
            {
                lock(getCultureLock)
                {
                    if (_Culture is null) { _Culture = new(); }
                    return _Culture;
                }
            }
        }
        public static FeatureConfigManager Feature
        {
            get
            {
                lock(getFeatureLock)
                {
                    if (_Feature is null) { _Feature = new(); }
                    return _Feature;
                }
            }
        }
        public static EssentialObjectsConfigManager EssentialObjects
        {
            get
            {
                lock(getEssentialObjectsLock)
                {
                    if (_EssentialObjects is null) { _EssentialObjects = new(); }
                    return _EssentialObjects;
                }
            }
        }
        public static ProxyConfigManager Proxy
        {
            get
            {
                lock(getProxyLock)
                {
                    if (_Proxy is null) { _Proxy=new(); }
                    return _Proxy;
                }
            }
        }
        public static AutomationsConfigManager Automations
        {
            get
            {
                lock (getAutomationsLock)
                {
                    if (_Automations is null) { _Automations = new(); }
                    return _Automations;
                }
            }
        }
        public static GeneralConfigManager General
        {
            get
            {
                lock (getGeneralLock)
                {
                    if (_General is null) { _General = new(); }
                    return _General;
                }
            }
        }
        /// <summary>
        /// Same lazy pattern, but the lock it uses is the one field in the lock group that is not
        /// declared readonly.
        /// </summary>
        public static AuthenticationConfigManager Authentication
        {
            get
            {
                lock (getAuthenticationLock)
                {
                    if (_Authentication is null) { _Authentication = new(); }
                    return _Authentication;
                }
            }
        }
        public static ReportConfigManager Report
        {
            get
            {
                lock (getReportLock)
                {
                    if(_Report is null) { _Report = new(); }
                    return _Report;
                }
            }
        }
        public static TelemetryConfigManager Telemetry
        {
            get
            {
                lock (getTelemetryLock)
                {
                    if(_Telemetry is null) { _Telemetry = new(); }
                    return _Telemetry;
                }
            }
        }
        public static DebugConfigManager Debug
        {
            get
            {
                lock(getDebugLock)
                {
                    if(_Debug is null) { _Debug = new(); }
                    return _Debug;
                }
            }
        }
        /// <summary>
        /// These members hold no state of their own; each read goes to Loader, which is created on
        /// demand if it does not exist yet.
        /// </summary>
        public static bool IsLoadingConfig => Loader.IsLoading;
        /// <summary>
        /// Both conditions must hold: a status other than None alone is not enough, the loader must
        /// also hold a config object. Before any load, ConfigLoadStatus is checked first and the
        /// expression ends there.
        /// </summary>
        public static bool IsAnyConfigLoaded => ConfigLoadStatus != ConfigLoadStatus.None && Loader.HasConfigObject;
        public static bool ConfigLoadFailedPreConditionsNotMet => Loader.OnlineConfigLoadFailedPreConditionsNotMet;
        public static bool PreviousConfigLoadAttemptFailed => Loader.PreviousOnlineConfigLoadAttemptFailed;
        public static ConfigLoadStatus ConfigLoadStatus => Loader.ConfigLoadStatus;
        public static DateTime LastOnlineConfigLoadAttemptStartedTimestampUtc => Loader.LastOnlineConfigLoadAttemptStartedTimestampUtc;
        public static DateTime LastOnlineConfigLoadAttemptEndedTimestampUtc => Loader.LastOnlineConfigLoadAttemptEndedTimestampUtc;
        public static TimeSpan LastOnlineConfigLoadAttemptDuration => Loader.LastOnlineConfigLoadAttemptDuration;
        public static DateTime ConfigLoadTimestampUtc => Loader.ConfigLoadTimestampUtc;
        /// <summary>
        /// Read from the registry on every access through the Registry sub-manager rather than
        /// cached here.
        /// </summary>
        public static string ConfigURL => Registry.GetConfigUrlFromRegistry(true);
        /// <summary>
        /// May be null until a config is loaded, which is why callers such as ShowWebErrorLevel use
        /// null-conditional access on it.
        /// </summary>
        internal static DalneNexConfig Config => Loader.Config;
        /// <summary>
        /// The loader's pre-check returns an error object, or null when everything passed; the
        /// method turns that into a bool. The error is passed to ErrorHandler only when showError
        /// is true, and reportIssue is forwarded to it, so a default call checks silently.
        /// </summary>
        public static bool IsNetworkAndDnsServerWorking(bool showError = false, bool reportIssue = false)
        {
            var error = Loader.PerformPreChecksForGetConfigFromCloud(true);
            if (showError && error is not null)
                ErrorHandler.HandleError(error, reportIssue);
            return error is null;
        }
        /// <summary>
        /// Three ways into loading: offline setup takes no parameter, TrySetupConfig reports the
        /// outcome as a bool, and SetupConfig returns nothing; all three delegate to Loader.
        /// </summary>
        public static void SetupConfigOffline() => Loader.SetupConfigOffline();
        public static bool TrySetupConfig(ConfigParameter param) => Loader.TrySetupConfig(param);
        public static void SetupConfig(ConfigParameter param) => Loader.SetupConfig(param);
        #endregion
        #endregion

        #region READ-ONLY INFOS
        /// <summary>
        /// Get and set both forward to the static AboutAppBox.Info, so a value assigned here is
        /// what that box reads, and the other way round.
        /// </summary>
        public static AboutAppInfo AboutInfo { get => AboutAppBox.Info; set => AboutAppBox.Info = value; }
        public static ErrorLevel ShowErrorLevel => ResourceHandler.ShowMessageCodeLevel;
        /// <summary>
        /// Falls back to ErrorLevel.FATAL when no config or no Settings section is loaded yet, so
        /// web errors still have a level before the first load.
        /// </summary>
        public static ErrorLevel ShowWebErrorLevel => Config?.Settings?.ShowWebErrorLevel ?? ErrorLevel.FATAL;
        public static bool IsTabEnabledByBelviLix => Registry.IsTabEnabledByBelviLix;
        /// <summary>
        /// The raw UserId stays internal; outside callers only get the value passed through
        /// Cryptography.CreateHash.
        /// </summary>
        public static string UserIdHash => Cryptography.CreateHash(UserId);
        internal static string UserId => Registry.UserId;
        #endregion

        #region CODE INIT
        /// <summary>
        /// Both accessors take RuntimeInitLock. Monitor locks are re-entrant, so InitializeRuntime
        /// can read and write this property while already holding the same lock without
        /// deadlocking.
        /// </summary>
        public static bool RuntimeInitialized { get { lock (RuntimeInitLock) { return _RuntimeInitialized; } } private set { lock (RuntimeInitLock) { _RuntimeInitialized = value; } } }
        private static object RuntimeInitLock { get; } = new ();
        private static bool _RuntimeInitialized = false;

        /// <summary>
        /// Runs the whole start-up inside RuntimeInitLock, so two threads calling at once are
        /// serialized and only the first gets past the flag check.
        /// </summary>
        public static void InitializeRuntime(ControllerRuntimeInfo args = null)
        {
            lock(RuntimeInitLock)
            {
                // Second and later calls throw an ApplicationException instead of running start-up
                // again.
                if(RuntimeInitialized)
                    throw new ApplicationException($"Trying to reinitialize {AssemblyUtils.GetApplicationTitle()} runtime...");
                // The flag is set before any step runs, so if a later step throws, the flag stays
                // true and a retry hits the exception above.
                RuntimeInitialized = true;

                ErrorHandler.LogError($"Initializing {AssemblyUtils.GetApplicationTitle()} runtime...", ErrorLevel.INFO);

                ErrorHandler.LogError("Initializing AssemblyResolver...", ErrorLevel.INFO);
                // The resolvers are set up first, before any step below touches other sub-managers
                // or types.
                AssemblyResolver.InitAssemblyResolver();
                ErrorHandler.LogError("Initializing TypeResolver...", ErrorLevel.INFO);
                TypeResolver.InitTypeResolver();
                ErrorHandler.LogError("Upgrading TSL support...", ErrorLevel.INFO);
                // Changes the process-wide ServicePointManager setting, so it affects every later
                // connection that uses it, not only config loading.
                UpgradeTLSSupport();

                // With null args, the defaults stay: the temp directory name, DialogTitle and the
                // name prefix are kept, and the three Runtime values are not assigned.
                if (args != null)
                {
                    // Empty strings are treated like missing values, so only non-empty text
                    // replaces a default.
                    if (!string.IsNullOrEmpty(args.TempDirName))
                        Path.UpdateTempDirName(args.TempDirName);
                    if(!string.IsNullOrEmpty(args.DialogTitle))
                        DialogTitle = args.DialogTitle;
                    if(!string.IsNullOrEmpty(args.EOWPNamePrefix))
                        EssentialObjects.EOWPNamePrefix = args.EOWPNamePrefix;
                    // Unlike the strings above, these three are copied with no check, so a null in
                    // args overwrites whatever Runtime held.
                    Runtime.Connect = args.Application;
                    Runtime.BelviLix = args.BelviLix;
                    Runtime.Platform = args.Platform;
                }

                ErrorHandler.LogError("Initializing application infos...", ErrorLevel.INFO);
                // Runs after the args are applied, so Runtime already holds the Connect, BelviLix
                // and Platform values when these infos and the trace setup run.
                Runtime.InitReportAndMetricInfos();
                Debug.InitTraceAndDebug();

                // The message text is chosen by Runtime.IsConnect: true gives the Connect wording,
                // false gives the pure controller wording.
                ErrorHandler.LogError($"Controller runtime initialization completed. {AssemblyUtils.GetApplicationTitle()} is {(Runtime.IsConnect ? "controller for BelviLix Connect" : "pure controller for BelviLix")}.", ErrorLevel.INFO);
            }
        }
        /// <summary>
        /// Overwrites the setting with exactly these four protocols ORed together, dropping any
        /// flags it held before, such as SystemDefault.
        /// </summary>
        private static void UpgradeTLSSupport()
        {
            ServicePointManager.SecurityProtocol
                = SecurityProtocolType.Tls
                | SecurityProtocolType.Tls11
                | SecurityProtocolType.Tls12
                | SecurityProtocolType.Tls13;
        }

        public static bool IsInsideConnectCode { get; set; } = true;
        public static bool SupportInsertWithoutClosingInPlainRevit { get; set; } = false;

        /// <summary>
        /// Starts as the assembly name and version; InitializeRuntime replaces it when its args
        /// carry a non-empty DialogTitle.
        /// </summary>
        public static string DialogTitle { get; set; } = AssemblyInfoHandler.AssemblyNameAndVersion;
        /// <summary>
        /// Created once when the class is first initialized. The "N" format gives 32 hex digits
        /// with no hyphens, and the value stays the same for the rest of the process.
        /// </summary>
        internal static readonly string SessionKey = Guid.NewGuid().ToString("N");
        #endregion
    }
}

/*
 * Keeps one lazily created instance of each configuration sub-manager, hands out config load state
 * and setup calls through the loader, and performs a one-time runtime start-up. Each manager
 * property creates its instance on first read under its own lock, so first use anywhere in the
 * process builds it, and later reads return the same object. The load-related properties all read
 * through Loader, so touching any of them also creates the loader. Callers set up the config
 * through SetupConfig, TrySetupConfig or SetupConfigOffline, then read Config and the status
 * properties. InitializeRuntime may run only once. It wires the resolvers and TLS protocols,
 * applies optional runtime arguments to the Path, EssentialObjects and Runtime managers, and then
 * initializes report and debug support.
 */
using System;
using System.Threading;
using System.Net;
using RenriRix.Config;
using RenriRix.Data.Config;
using RenriRix.Enums;
using RenriRix.Exceptions;
using RenriRix.Forms;
using RenriRix.Handlers;
using RenriRix.Utils;
using MCCData = RenriRix.Data;
using RenriRix.Resolvers;

namespace RenriRix
{
    /// <summary>
    /// Static, so all state below is shared process-wide and lives for the lifetime of the type.
    /// </summary>
    public static class ConfigManager
    {
        #region Private constance vars and members

        /// <summary>
        /// One lock per manager means building one manager never waits on the creation of another.
        /// EnterScope returns a scope whose disposal releases the lock, so a using block frees it
        /// even when a constructor throws.
        /// </summary>
        private static readonly Lock getLoadLock =
            new Lock();

        private static readonly Lock getCryptographyLock =
            new Lock();

        private static readonly Lock getCloudApiLock =
            new Lock();

        private static readonly Lock getRegistryLock =
            new Lock();

        private static readonly Lock getRuntimeLock =
            new Lock();

        private static readonly Lock getEndpointLock =
            new Lock();

        private static readonly Lock getPathLock =
            new Lock();

        private static readonly Lock getCultureLock =
            new Lock();

        private static readonly Lock getFeatureLock =
            new Lock();

        private static readonly Lock getEssentialObjectsLock =
            new Lock();

        private static readonly Lock getProxyLock =
            new Lock();

        private static readonly Lock getAutomationsLock =
            new Lock();

        private static readonly Lock getGeneralLock =
            new Lock();

        /// <summary>
        /// The authentication property locks this plain object with the lock statement instead of a
        /// Lock instance. It still gives the same mutual exclusion around the check-and-create.
        /// </summary>
        private static object getAuthenticationLock =
            new object();

        private static readonly Lock getReportLock =
            new Lock();

        private static readonly Lock getTelemetryLock =
            new Lock();

        private static readonly Lock getDebugLock =
            new Lock();

        #endregion

        #region Private static vars and members

        /// <summary>
        /// Every backing field starts null and is filled by the matching property on its first
        /// read. Loader is the only one kept internal to the facade's own property.
        /// </summary>
        private static ConfigLoadManager _Loader =
            null;

        /// <summary>
        /// These four fields are public, so code reading them directly gets null until the matching
        /// property has been read at least once.
        /// </summary>
        public static CryptographyConfigManager _Cryptography =
            null;

        public static CloudApiConfigManager _CloudApi =
            null;

        public static RegistryConfigManager _Registry =
            null;

        public static RuntimeConfigManager _Runtime =
            null;

        private static EndpointConfigManager _Endpoint =
            null;

        private static PathConfigManager _Path =
            null;

        private static CultureConfigManager _Culture =
            null;

        private static FeatureConfigManager _Feature =
            null;

        private static EssentialObjectsConfigManager _EssentialObjects =
            null;

        private static ProxyConfigManager _Proxy =
            null;

        private static AutomationsConfigManager _Automations =
            null;

        private static GeneralConfigManager _General =
            null;

        private static AuthenticationConfigManager _Authentication =
            null;

        private static ReportConfigManager _Report =
            null;

        private static TelemetryConfigManager _Telemetry =
            null;

        private static DebugConfigManager _Debug =
            null;
        #endregion

        #region Public static managers accessor properties

        internal static ConfigLoadManager Loader
        {
            get
            {
                // The using statement covers only the following if. The null check and the
                // assignment therefore happen inside the lock, and concurrent first readers create
                // exactly one ConfigLoadManager. The return runs after the lock is released and
                // yields the instance stored by whichever thread won.
                using (getLoadLock.EnterScope())
                    if (_Loader == null)
                    {
                        _Loader =
                            new ConfigLoadManager();

                    }
                return _Loader;
            }
        }

        public static CryptographyConfigManager Cryptography
        {
            get
            {
                // Same check-and-create pattern as Loader. Two threads reading Cryptography at
                // once get the same instance.
                using (getCryptographyLock.EnterScope())
                    if (_Cryptography == null)
                    {
                        _Cryptography =
                            new CryptographyConfigManager();

                    }
                return _Cryptography;
            }
        }

        public static CloudApiConfigManager CloudApi
        {
            get
            {
                using (getCloudApiLock.EnterScope())
                    if (_CloudApi == null)
                    {
                        _CloudApi =
                            new CloudApiConfigManager();

                    }
                return _CloudApi;
            }
        }

        public static RegistryConfigManager Registry
        {
            get
            {
                using (getRegistryLock.EnterScope())
                    if (_Registry == null)
                    {
                        _Registry =
                            new RegistryConfigManager();

                    }
                return _Registry;
            }
        }

        public static RuntimeConfigManager Runtime
        {
            get
            {
                // Runtime is written by InitializeRuntime, so reading it earlier creates a manager
                // that InitializeRuntime later fills in.
                using (getRuntimeLock.EnterScope())
                    if (_Runtime == null)
                    {
                        _Runtime =
                            new RuntimeConfigManager();

                    }
                return _Runtime;
            }
        }

        public static EndpointConfigManager Endpoint
        {
            get
            {
                using (getEndpointLock.EnterScope())
                    if (_Endpoint == null)
                    {
                        _Endpoint =
                            new EndpointConfigManager();

                    }
                return _Endpoint;
            }
        }

        public static PathConfigManager Path
        {
            get
            {
                // InitializeRuntime may call UpdateTempDirName on this instance, so anything that
                // captured Path values before that call can hold the old temp directory name.
                using (getPathLock.EnterScope())
                    if (_Path == null)
                    {
                        _Path =
                            new PathConfigManager();

                    }
                return _Path;
            }
        }

        public static CultureConfigManager Culture
        {
            get
            {
                using (getCultureLock.EnterScope())
                    if (_Culture == null)
                    {
                        _Culture =
                            new CultureConfigManager();

                    }
                return _Culture;
            }
        }

        public static FeatureConfigManager Feature
        {
            get
            {
                using (getFeatureLock.EnterScope())
                    if (_Feature == null)
                    {
                        _Feature =
                            new FeatureConfigManager();

                    }
                return _Feature;
            }
        }

        public static EssentialObjectsConfigManager EssentialObjects
        {
            get
            {
                using (getEssentialObjectsLock.EnterScope())
                    if (_EssentialObjects == null)
                    {
                        _EssentialObjects =
                            new EssentialObjectsConfigManager();

                    }
                return _EssentialObjects;
            }
        }

        public static ProxyConfigManager Proxy
        {
            get
            {
                using (getProxyLock.EnterScope())
                    if (_Proxy == null)
                    {
                        _Proxy =
                            new ProxyConfigManager();

                    }
                return _Proxy;
            }
        }

        public static AutomationsConfigManager Automations
        {
            get
            {
                using (getAutomationsLock.EnterScope())
                    if (_Automations == null)
                    {
                        _Automations =
                            new AutomationsConfigManager();

                    }
                return _Automations;
            }
        }

        public static GeneralConfigManager General
        {
            get
            {
                using (getGeneralLock.EnterScope())
                    if (_General == null)
                    {
                        _General =
                            new GeneralConfigManager();

                    }
                return _General;
            }
        }
        
        public static AuthenticationConfigManager Authentication
        {
            get
            {
                // Uses the lock statement on a plain object, unlike the Lock scopes of the other
                // properties, with the same one-instance result.
                lock (getAuthenticationLock)
                    if (_Authentication == null)
                    {
                        _Authentication =
                            new AuthenticationConfigManager();

                    }
                return _Authentication;
            }
        }
        
        public static ReportConfigManager Report
        {
            get
            {
                using (getReportLock.EnterScope())
                    if (_Report == null)
                    {
                        _Report =
                            new ReportConfigManager();
                    }
                return _Report;
            }
        }

        public static TelemetryConfigManager Telemetry
        {
            get
            {
                using (getTelemetryLock.EnterScope())
                    if (_Telemetry == null)
                    {
                        _Telemetry =
                            new TelemetryConfigManager();

                    }
                return _Telemetry;
            }
        }

        public static DebugConfigManager Debug
        {
            get
            {
                using (getDebugLock.EnterScope())
                    if (_Debug == null)
                    {
                        _Debug =
                            new DebugConfigManager();

                    }
                return _Debug;
            }
        }

        #endregion

        #region Public static config load params and set-up interface methods

        public static bool IsLoadingConfig
        {
            // Reading this creates the loader if no other access has done so yet.
            get => Loader.IsLoading;
        }

        /// <summary>
        /// Both conditions must hold. A status other than Unknown with no config object still
        /// yields false, and so does an object present while the status is Unknown.
        /// </summary>
        public static bool IsAnyConfigLoaded
        {
            get 
                { return
                        ConfigLoadStatus != ConfigLoadStatus.Unknown &&
                        Loader.HasConfigObject; }
        }
        
        public static bool ConfigLoadFailedPreConditionsNotMet
        {
            // The two flags below pass straight through from the loader's record of the last
            // online load attempt.
            get => Loader.OnlineConfigLoadFailedPreConditionsNotMet;
        }

        public static bool PreviousConfigLoadAttemptFailed
        {
            get => Loader.PreviousOnlineConfigLoadAttemptFailed;
        }

        public static ConfigLoadStatus ConfigLoadStatus
        {
            get => Loader.ConfigLoadStatus;
        }

        public static DateTime LastOnlineConfigLoadAttemptStartedTimestampUtc
        {
            // The three timing properties below report only on online load attempts, as tracked by
            // the loader.
            get => Loader.LastOnlineConfigLoadAttemptStartedTimestampUtc;
        }

        public static DateTime LastOnlineConfigLoadAttemptEndedTimestampUtc
        {
            get => Loader.LastOnlineConfigLoadAttemptEndedTimestampUtc;
        }

        public static TimeSpan LastOnlineConfigLoadAttemptDuration
        {
            get => Loader.LastOnlineConfigLoadAttemptDuration;
        }

        public static DateTime ConfigLoadTimestampUtc
        {
            get => Loader.ConfigLoadTimestampUtc;
        }

        /// <summary>
        /// Read from the registry on every access rather than cached. An empty stored value falls
        /// back to the default URL.
        /// </summary>
        public static string ConfigURL
            => Registry.GetConfigUrlFromRegistry(fallbackToDefaultOnEmptyValue: true);

        /// <summary>
        /// ShowWebErrorLevel treats this as possibly null, so callers should expect null before any
        /// load has produced a config.
        /// </summary>
        internal static DalneNexConfig Config
        {
            get => Loader.Config;
        }

        /// <summary>
        /// Runs the loader's pre-checks for a cloud config fetch, which hand back an exception on
        /// failure or null on success. The result is true only when no exception came back. The
        /// error is shown only when showError is set and a check failed, and reportIssue is passed
        /// through to the error handler.
        /// </summary>
        public static bool IsNetworkAndDnsServerWorking(bool showError = false, bool reportIssue = false)
        {
            var ex = Loader.PerformPreChecksForGetConfigFromCloud(true);
            if (showError && ex != null)
                ErrorHandler.HandleError(ex, reportIssue, MessageViewMethod.DefaultForLevel);

            return ex == null;
        }

        #region Single method for all three config load processes

        /// <summary>
        /// The three setup paths below pass straight to the loader. TrySetupConfig returns a
        /// success flag, while SetupConfig and SetupConfigOffline return nothing.
        /// </summary>
        public static void SetupConfigOffline()
            => Loader.SetupConfigOffline();

        public static bool TrySetupConfig(ConfigParameter param)
            => Loader.TrySetupConfig(param);

        public static void SetupConfig(ConfigParameter param)
            => Loader.SetupConfig(param);

        #endregion

        #endregion

        #region Public static config interface methods, properties but not related to the config file

        public static MCCData.AboutAppInfo AboutInfo
        {
            // Reads and writes the static Info on AboutAppBox directly, with no copy held here.
            get => AboutAppBox.Info;
            set => AboutAppBox.Info = value;
        }

        public static ErrorLevel ShowErrorLevel
            => ResourceHandler.ShowMessageCodeLevel;

        public static ErrorLevel ShowWebErrorLevel
        {
            // Falls back to ErrorLevel.FATAL when there is no config, no settings, or no value
            // set.
            get => Config?.Settings?.ShowWebErrorLevel ?? ErrorLevel.FATAL;
        }

        /// <summary>
        /// Plain process-wide flags with defaults, settable by any caller, with no locking.
        /// </summary>
        public static bool IsInsideConnectCode { get; set; } = true;

        public static bool SupportInsertWithoutClosingInPlainRevit { get; set; } = false;
        
        public static bool IsTabEnabledByBelviLix
            => Registry.IsTabEnabledByBelviLix;

        #endregion

        #region Public static config interface properties derived from the config file

        /// <summary>
        /// Starts as the assembly name and version, and is replaced by InitializeRuntime when its
        /// args carry a non-empty DialogTitle.
        /// </summary>
        public static string DialogTitle { get; set; } = AssemblyInfoHandler.AssemblyNameAndVersion;

        /// <summary>
        /// Recomputed on every read, since UserId itself comes from the registry manager each time.
        /// </summary>
        public static string UserIdHash => Cryptography.CreateHash(UserId);

        internal static string UserId => Registry.UserId;

        /// <summary>
        /// Created once when the class is initialized. The "N" format gives 32 hex digits without
        /// hyphens.
        /// </summary>
        internal static readonly string SessionKey = Guid.NewGuid().ToString("N");

        #region Controller runtime initialize methods

        /// <summary>
        /// The lock statement is reentrant for the same thread. InitializeRuntime can therefore
        /// hold this lock and still use RuntimeInitialized, whose accessors lock it again.
        /// </summary>
        static object RuntimeInitLock { get; } = new object();

        public static bool RuntimeInitialized
        {
            get { lock(RuntimeInitLock) return _RuntimeInitialized; }
            private set { lock(RuntimeInitLock) _RuntimeInitialized = value; }
        }
        private static bool _RuntimeInitialized = false;

        /// <summary>
        /// Call once, early in start-up. The order matters: resolvers first, then TLS, then
        /// argument overrides, then report and metric info, then trace and debug.
        /// </summary>
        public static void InitializeRuntime(MCCData.ControllerRuntimeInfo args = null)
        {
            lock (RuntimeInitLock)
            {
                // A second call throws ApplicationException. The flag is set before any step runs,
                // so if a later step throws, the runtime still counts as initialized and a retry
                // also throws.
                if (RuntimeInitialized)
                    throw new ApplicationException(
                        $"Trying to reinitialize {AssemblyUtils.GetApplicationTitle()} runtime...");
                RuntimeInitialized = true;

                ErrorHandler.LogError($"Initializing {AssemblyUtils.GetApplicationTitle()} runtime...",
                    ErrorLevel.INFO);
                
                // This should be one of the first to initialize
                ErrorHandler.LogError($"Initializing AssemblyResolver...", ErrorLevel.INFO);
                AssemblyResolver.InitAssemblyResolver();

                // This should be as early as it could be
                ErrorHandler.LogError($"Initializing TypeResolver...", ErrorLevel.INFO);
                TypeResolver.InitTypeResolver();
                
                ErrorHandler.LogError($"Upgrading TSL support...", ErrorLevel.INFO);
                // Replaces the process-wide ServicePointManager protocol set before any config or
                // network work that follows.
                UpgradeTLSSupport();

                // With null args, all overrides are skipped, and Runtime keeps whatever Connect,
                // BelviLix and Platform it already had.
                if (args != null)
                {
                    // Null or empty strings leave the current value in place, so passing only some
                    // fields changes only those fields.
                    if (!string.IsNullOrEmpty(args.TempDirName))
                        Path.UpdateTempDirName(args.TempDirName);
                    if (!string.IsNullOrEmpty(args.DialogTitle))
                        DialogTitle = args.DialogTitle;
                    if (!string.IsNullOrEmpty(args.EOWPNamePrefix))
                        EssentialObjects.EOWPNamePrefix = args.EOWPNamePrefix;

                    // These three are assigned unconditionally whenever args is given, so null
                    // members in args overwrite the existing Runtime values.
                    Runtime.Connect = args.Application;
                    Runtime.BelviLix = args.BelviLix;
                    Runtime.Platform = args.Platform;
                }

                ErrorHandler.LogError($"Initializing application infos...",
                    ErrorLevel.INFO);
                // Runs after the argument block, so any values from args are already set on
                // Runtime by this point.
                Runtime.InitReportAndMetricInfos();

                Debug.InitTraceAndDebug();
                
                // The closing log message picks its wording from Runtime.IsConnect as set above.
                ErrorHandler.LogError(
                        $"Controller runtime initialization completed. {AssemblyUtils.GetApplicationTitle()} " +
                        $"is {(Runtime.IsConnect ? "controller for BelviLix Connect" : "pure controller for BelviLix")}.",
                    ErrorLevel.INFO);
            }
        }

        /// <summary>
        /// Assignment, not a bitwise OR with the current value. The previous protocol set is
        /// discarded, and exactly these four flags remain enabled for the process.
        /// </summary>
        private static void UpgradeTLSSupport() =>
            ServicePointManager.SecurityProtocol =
                SecurityProtocolType.Tls |
                SecurityProtocolType.Tls11 |
                SecurityProtocolType.Tls12 |
                SecurityProtocolType.Tls13;

        #endregion

        #endregion
    }
}

/*
 * Sets up the process-wide state the API needs and provides a connection check and a reset.
 * InitializeRoutingService must run first. It fills a configuration template with three
 * application descriptors and initializes the configuration service. It then registers user and
 * developer message text for error codes, builds two data records, and passes them with the
 * private key to the session provider's global init. ResetServiceApplicationConnection and
 * GetConnectionStatus each resolve that session provider from the shared container and act on its
 * current session. IsInitialized becomes true only after every initialization step has returned.
 */
using BelviLix.AutoDesign.API.Internal.Extensions;
using BelviLix.AutoDesign.API.Internal.Services;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Interfaces.Services.Configuration;
using BelviLix.AutoDesign.Common.Models;
using BelviLix.AutoDesign.Common.Models.Configuration.Args;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.Common.Services.Configuration;
using BelviLix.AutoDesign.Common.Utils;
using BelviLix.AutoDesign.GRPC.Common.Models;
using System;
using System.Diagnostics;
using System.Reflection;
using BelviLix.AutoDesign.API.Internal.Enum;
using BelviLix.AutoDesign.Common.Extensions;
using BelviLix.AutoDesign.Common.Enums;

namespace BelviLix.AutoDesign.API
{
    /// <summary>
    /// Module contains methods to initialize common aspects of BelviLix Automatic Design API functionalities.
    /// These aspects include:
    /// - Initialization of common service that runs automatic design operations. All integrations must initialize this as a first thing.
    /// 
    /// Notes:
    /// * This API should be accessed through a RoutingService class if any further logic executions are to be called.
    /// * Reset IPC connection to the service application requires re-initialization of this module.
    /// * Module must be loaded before use of the application.
    /// </summary>
    public static class Module
    {
        /// <summary>
        /// Only InitializeRoutingService assigns this, and the value stays in place after
        /// initialization.
        /// </summary>
        private static IConfigurationArgsProviderService confProvider;
        
        /// <summary>
        /// A static constructor runs before any Module member is first used, so the
        /// assembly-resolve hook is attached before initialization starts. It is never detached
        /// here, so it stays attached for the life of the app domain.
        /// </summary>
        static Module()
        {
            AppDomain.CurrentDomain.AssemblyResolve += AssemblyUtils.ResolveAssemblyLoadingByAnyVersion;
        }

        private static IDIContainer Container { get { return Common.Services.DIContainer.Instance; } }

        /// <summary>
        /// Because this is set last, it stays false if any step of InitializeRoutingService throws.
        /// </summary>
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Functions as the most important API method. It initializes MM Automatic Design service that runs automatic operations.
        /// For this reason, all integrations must call this method as a first thing.
        /// </summary>
        public static void InitializeRoutingService(ModuleInitArgs args)
        {
            // This descriptor carries the assembly version, while MADAPI below carries the file
            // version. The two values can differ.
            var madApiApp = new ApplicationInfo(AppType.MAD_AUTOMATIC_DESIGN, "BelviLix Automatic Design API", Assembly.GetExecutingAssembly().GetName().Version);
            var app = args.GetDesignApplicationInfo();
            var platformApp = args.GetPlatformApplicationInfo();

            confProvider = Container.ResolveInternal<IConfigurationArgsProviderService>();

            var confArgsTemplate = confProvider.GetConfigurationTemplate();
            confArgsTemplate.CurrentApp = madApiApp;
            confArgsTemplate.DesignApp = app;
            confArgsTemplate.PlatformApp = platformApp;

            // FileVersion is null when the assembly has no file version. In that case
            // Version.Parse throws, as it also does for text that is not two to four dot-separated
            // numbers. Either way, initialization stops before the configuration is set.
            var apiAssemblyVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

            confArgsTemplate.MADAPI = new ApplicationInfo(AppType.MAD_AUTOMATIC_DESIGN, AppType.MAD_AUTOMATIC_DESIGN.ToTittle(), Version.Parse(apiAssemblyVersion));

            // The configuration is initialized before messages are registered and before the data
            // records are built.
            ConfigurationService.Initialize(confArgsTemplate);

            InitializeModuleResources();

            // Both records take the application types and versions from RuntimeService rather than
            // directly from args. Only the identity fields, the culture, the title and the public
            // key come from args.
            MADAPIData apiData = GetApiData();
            DesignAppData dad = GetDesignAppData(args);

            // The private key goes only to the session provider and is not copied into either data
            // record.
            RoutingServiceSessionProvider.GlobalInit(apiData, dad, args.PrivateKey);

            IsInitialized = true;
        }

        /// <summary>
        /// Resets current service connection with the IPC server.
        /// </summary>
        /// <param name="killProcess"></param>
        public static void ResetServiceApplicationConnection(bool killProcess)
        {
            // If the container yields no provider, the reset does nothing; otherwise killProcess
            // is passed through unchanged.
            RoutingServiceSessionProvider sessionProvider = Common.Services.DIContainer.Instance.ResolveInternal<RoutingServiceSessionProvider>();
            sessionProvider?.ClearSession(killProcess);
        }

        public static bool GetConnectionStatus()
        {
            var sessionProvider = Common.Services.DIContainer.Instance.ResolveInternal<RoutingServiceSessionProvider>();
            // Blocks on the session task through Result. A missing provider, task or session, or a
            // session that is not alive, all give false. This passes false to GetSession, whereas
            // the router passes true.
            return sessionProvider?.GetSession(false)?.Result?.IsAlive == true;
        }

        #region Private helpers
        /// <summary>
        /// Combines runtime application info with identity fields supplied by the caller. Enum
        /// types are written by member name and the culture by its name, for example "en-US".
        /// </summary>
        private static DesignAppData GetDesignAppData(ModuleInitArgs args)
        {
            RuntimeService runtimeService = Common.Services.DIContainer.Instance.Resolve<RuntimeService>();
            return new DesignAppData()
            {
                AppId = runtimeService.DesignApp.Type.ToString("G"),
                PublicKey = args.PublicKey,
                Version = runtimeService.DesignApp.Version,
                PlatformType = runtimeService.PlatformApp.Type.ToString("G"),
                PlatformVersion = runtimeService.PlatformApp.Version,
                SessionId = args.DesignSession,
                UserId = args.UserId,
                Culture = args.Culture.Name,
                Title = args.Title,
            };
        }

        /// <summary>
        /// BelviLixUserId is a fresh random GUID on every call, in the hyphenated "D" form.
        /// SessionId is the runtime session GUID as 32 hex digits without hyphens (the "N" form),
        /// so the two GUIDs use different text formats.
        /// </summary>
        private static MADAPIData GetApiData()
        {
            RuntimeService runtimeService = Common.Services.DIContainer.Instance.Resolve<RuntimeService>();
            Process process = Process.GetCurrentProcess();
            return new MADAPIData()
            {
                BelviLixUserId = Guid.NewGuid().ToString("D"),
                ProcessId = process.Id,
                SessionId = runtimeService.SessionGuid.ToString("N"),
                Version = runtimeService.CurrentApp.Version
            };
        }

        /// <summary>
        /// The messages are registered as lambdas, so each resource text is read whenever a message
        /// is requested, not at registration time.
        /// </summary>
        private static void InitializeModuleResources()
        {
            // Register default messages (fallback for the user failure messages).

            IResourceService rs = DIContainer.Instance.Resolve<IResourceService>();
            // Only these four generic codes pass the extra true argument.
            rs.Register(ErrorCode.GENERIC_INFO, () => { return Resources.Resources.InfoDefault; }, true);
            rs.Register(ErrorCode.UNSPECIFIED_WARNING, () => { return Resources.Resources.WarningDefault; }, true);
            rs.Register(ErrorCode.UNSPECIFIED_ERROR, () => { return Resources.Resources.ErrorDefault; }, true);
            rs.Register(ErrorCode.UNSPECIFIED_FATAL_ERROR, () => { return Resources.Resources.FatalErrorDefault; }, true);

            rs.Register(ErrorCode.PARAMETER_MISSING, () => { return Resources.Resources.ErrorParameterMissing; });
            rs.Register(ErrorCode.PARAMETER_DESERIALIZATION_FAILED, () => { return Resources.Resources.ErrorParameterDeserializationFailed; });
            rs.Register(ErrorCode.PARAMETER_VALIDATION_FAILED, () => { return Resources.Resources.ErrorParameterValidationFailed; });
            rs.Register(ErrorCode.PARAMETER_INVALID, () => { return Resources.Resources.ErrorParameterInvalid; });
            rs.Register(ErrorCode.OPERATION_FAILED, () => { return Resources.Resources.ErrorOperationFailed; });
            rs.Register(ErrorCode.RESULT_SERIALIZATION_FAILED, () => { return Resources.Resources.ErrorResultSerializationFailed; });
            rs.Register(ErrorCode.SERVICE_LAUNCH_FAILED, () => { return Resources.Resources.ErrorServiceLaunchFailed; });
            rs.Register(ErrorCode.CLIENT_SERVER_HANDSHAKE_FAILED, () => { return Resources.Resources.ErrorClientServerHandshakeFailed; });
            rs.Register(ErrorCode.SERVICE_SESSION_INVALID, () => { return Resources.Resources.Errorservicesessioninvalid; });
            // The fatal API-logic error reuses the generic fatal-error text.
            rs.Register(ErrorCode.FATAL_ERROR_IN_API_LOGIC, () => { return Resources.Resources.FatalErrorDefault; });
            rs.Register(ErrorCode.SERVICE_SESSION_DECEASED, () => { return Resources.Resources.ServiceSessionDeceased; });

            // Register default developer messages (technical message for debugging / staff).

            rs.RegisterDeveloperMessage(ErrorCode.PARAMETER_MISSING, () => { return "No parameter (JSON) was given for the operation."; });
            rs.RegisterDeveloperMessage(ErrorCode.PARAMETER_DESERIALIZATION_FAILED, () => { return "Parameter JSON deserialization has failed. There might be issues in the JSON."; });
            rs.RegisterDeveloperMessage(ErrorCode.PARAMETER_VALIDATION_FAILED, () => { return "Parameter validation check itself has failed unexpectedly."; });
            rs.RegisterDeveloperMessage(ErrorCode.PARAMETER_INVALID, () => { return "Parameter was invalid according to the validators. Please check the validation errors for more information."; });
            rs.RegisterDeveloperMessage(ErrorCode.OPERATION_FAILED, () => { return "Automatic design operation has failed unexpectedly."; });
            rs.RegisterDeveloperMessage(ErrorCode.SERVICE_LAUNCH_FAILED, () => { return "MAD ServiceApp.exe launch has failed unexpectedly."; });
            rs.RegisterDeveloperMessage(ErrorCode.RESULT_SERIALIZATION_FAILED, () => { return "Result serialization to JSON has failed unexpectedly."; });
            rs.RegisterDeveloperMessage(ErrorCode.FATAL_ERROR_IN_API_LOGIC, () => { return "A fatal error has occurred which is most likely due a bug in the MAD API."; });
            rs.RegisterDeveloperMessage(ErrorCode.SERVICE_SESSION_DECEASED, () => { return "Routing service has jammed / deceased thus not responding anymore."; });
        }
        #endregion

    }
}

/*
 * Resolves the common module's services by matching the requested type's short name against a
 * fixed switch, with each interface and its class sharing a case so both names yield the same
 * object. Most cases build their object once, keep it in a static property and return that object
 * on later calls, while three cases build a fresh object on every call. Dependencies are resolved
 * recursively inside each constructor call, so asking for AppServices first builds and caches the
 * whole chain beneath it. The overload taking named arguments builds uncached objects from
 * positional values, and the Type-based overloads throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Common.Factories;
using BelviLix.AutoDesign.Common.Models;
using BelviLix.AutoDesign.Common.Models.Auth;
using BelviLix.AutoDesign.Common.Factories.Internal;
using BelviLix.AutoDesign.Common.Factories.Internal.Logging;
using BelviLix.AutoDesign.Common.Enums.Internal;
using BelviLix.AutoDesign.Common.Interfaces.Factories;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Interfaces.Services.Auth;
using BelviLix.AutoDesign.Common.Interfaces.Services.Configuration;
using BelviLix.AutoDesign.Common.Interfaces.Services.Cryptography;
using BelviLix.AutoDesign.Common.Interfaces.Services.Dialogs;
using BelviLix.AutoDesign.Common.Interfaces.Services.Logging;
using BelviLix.AutoDesign.Common.Interfaces.Services.Settings;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.Common.Services.Auth;
using BelviLix.AutoDesign.Common.Services.Configuration;
using BelviLix.AutoDesign.Common.Services.Cryptography;
using BelviLix.AutoDesign.Common.Services.Dialogs;
using BelviLix.AutoDesign.Common.Services.Internal;
using BelviLix.AutoDesign.Common.Services.Settings;

namespace BelviLix.AutoDesign.Common.Module
{
    /// <summary>
    /// Implements IDIContainer so that DIContainer can forward every call here; all cached objects
    /// live in statics, so they are shared by the whole process rather than by one instance.
    /// </summary>
    internal class DIContainerAccess : IDIContainer
    {
        /// <summary>
        /// The single access object DIContainer forwards to; because its methods touch only the
        /// static caches, any instance would behave the same.
        /// </summary>
        internal static IDIContainer Instance { get; } = new DIContainerAccess();

        /// <summary>
        /// Each cache stays null until its case first fills it; a case whose creation step yields
        /// null leaves the cache null, so the next request tries to create it again.
        /// </summary>
        private static DIContainer DIContainerInstance { get; set; } = null;             // DI infra
        private static ModuleInfo ModuleInfoInstance { get; set; } = null;               // Module info
        private static RuntimeService RuntimeServiceInstance { get; set; } = null;       // Runtime
        private static Logger LoggerInstance { get; set; } = null;                       // Logging
        private static ILogFileWriter LogFileWriterInstance { get; set; } = null;
        private static ConfigurationService ConfigurationServiceInstance { get; set; } = null; // Configurations
        private static FeedbackConfigurationService FeedbackConfigurationServiceInstance { get; set; } = null;
        private static TelemetryConfigurationService TelemetryConfigurationServiceInstance { get; set; } = null;
        private static EndpointConfigurationService EndpointConfigurationServiceInstance { get; set; } = null;
        private static FeatureConfigurationService FeatureConfigurationServiceInstance { get; set; } = null;
        private static UIConfigurationService UIConfigurationServiceInstance { get; set; } = null;
        private static RegistryService RegistryServiceInstance { get; set; } = null;
        private static OnlineConfigurationService OnlineConfigurationServiceInstance { get; set; } = null;
        private static MADEqualityComparer MADEqualityComparerInstance { get; set; } = null;
        private static HashCalculationService HashCalculationServiceInstance { get; set; } = null;
        private static SettingsService SettingsServiceInstance { get; set; } = null;     // other stuff
        private static TelemetryService TelemetryServiceInstance { get; set; } = null;
        private static DialogService DialogServiceInstance { get; set; } = null;
        /// <summary>
        /// Named like its type: in Resolve, the null check and the assignment refer to this
        /// property, while new DoNothingService() still names the type and nameof gives the same
        /// text either way.
        /// </summary>
        private static DoNothingService DoNothingService { get; set; } = null;
        private static ErrorHandler ErrorHandlerInstance { get; set; } = null;
        private static MADErrorCodeFactory MADErrorCodeFactoryInstance { get; set; } = null;
        private static MADExceptionFactory MADExceptionFactoryInstance { get; set; } = null;
        private static AppServices AppServicesInstance { get; set; } = null;
        private static RegistryService RegistryServicesInstance { get; set; } = null;
        private static SecretService SecretServiceInstance { get; set; } = null;
        private static ResourceService ResourceServiceInstance { get; set; } = null;

        /// <summary>
        /// Only typeof(T).Name is used, without namespace or generic arguments, so any type whose
        /// short name matches a case gets that case's object; the cast through object to T throws
        /// InvalidCastException if the stored object is not a T.
        /// </summary>
        public T Resolve<T>()
        {
            // The switch compares this short name with nameof constants, so renaming a type
            // renames its case label along with it.
            var className = typeof(T).Name;
            switch (className)
            {
                // DIContainer.Instance is itself initialised through this case, so it is the same
                // object every later request for DIContainer or IDIContainer receives.
                case nameof(DIContainer):
                case nameof(IDIContainer):
                    {
                        if (DIContainerInstance == null)
                            DIContainerInstance = new DIContainer();
                        return (T)(object)DIContainerInstance;
                    }

                // The as-cast stores null if the factory returns something other than a
                // ModuleInfo; null is then returned, and the factory runs again on the next
                // request.
                case nameof(IModuleInfo):
                case nameof(ModuleInfo):
                    {
                        if (ModuleInfoInstance == null)
                            ModuleInfoInstance = ModuleInfoFactory.Create() as ModuleInfo;
                        return (T)(object)ModuleInfoInstance;
                    }

                // Resolving the registry and hash services here also creates and caches them, so
                // the runtime service shares the instances every other consumer gets.
                case nameof(IRuntimeService):
                case nameof(RuntimeService):
                    {
                        if (RuntimeServiceInstance == null)
                            RuntimeServiceInstance = new RuntimeService(Resolve<IRegistryService>(), Resolve<IHashCalculationService>());
                        return (T)(object)RuntimeServiceInstance;
                    }

                // Not cached: every request, including the one made while building Logger, gets a
                // new TransmissionMonitorService.
                case nameof(ITransmissionMonitorService):
                case nameof(TransmissionMonitorService):
                    {
                        return (T)(object)new TransmissionMonitorService();
                    }

                // Built once with whatever the log-handler case returns at that moment; since
                // Logger is then cached, a handler that becomes available only later never reaches
                // this Logger.
                case nameof(ILogger):
                case nameof(Logger):
                    {
                        if (LoggerInstance == null)
                            LoggerInstance = new Logger(Resolve<ITransmissionMonitorService>(), Resolve<INewLogEntryHandlerProvider>());
                        return (T)(object)LoggerInstance;
                    }

                // One object answers both the file-writer and the handler-provider names. It is
                // created only once LogFileWriterFactory.LogFile is non-empty; until then either
                // name returns null and every call checks again. If NewLogEntryHandlerFactory's
                // result is not an ILogFileWriter, the as-cast stores null.
                case nameof(ILogFileWriter):
                case nameof(INewLogEntryHandlerProvider):
                    {
                        if (LogFileWriterInstance == null && !string.IsNullOrEmpty(LogFileWriterFactory.LogFile))
                            LogFileWriterInstance = NewLogEntryHandlerFactory.Create() as ILogFileWriter;

                        return (T)(object)LogFileWriterInstance;
                    }

                case nameof(ResourceService):
                case nameof(IResourceService):
                    {
                        if (ResourceServiceInstance == null)
                            ResourceServiceInstance = new ResourceService();
                        return (T)(object)ResourceServiceInstance;
                    }

                // Combines the six configuration services and the comparer; each is resolved
                // through its own case, so this aggregate holds the same cached objects that are
                // handed out directly.
                case nameof(ConfigurationService):
                case nameof(IConfigurationService):
                    {
                        if (ConfigurationServiceInstance == null)
                            ConfigurationServiceInstance = new ConfigurationService(Resolve<ITelemetryConfigurationService>(),
                                                                                    Resolve<IFeedbackConfigurationService>(),
                                                                                    Resolve<IEndpointConfigurationService>(),
                                                                                    Resolve<IFeatureConfigurationService>(),
                                                                                    Resolve<IUIConfigurationService>(),
                                                                                    Resolve<IOnlineConfigurationService>(),
                                                                                    Resolve<IMADEqualityComparer>());
                        return (T)(object)ConfigurationServiceInstance;
                    }

                // Resolving ISecretService here triggers the one-time secret registration if no
                // earlier request has done it yet.
                case nameof(IFeedbackConfigurationService):
                case nameof(FeedbackConfigurationService):
                    {
                        if (FeedbackConfigurationServiceInstance == null)
                            FeedbackConfigurationServiceInstance = new FeedbackConfigurationService(Resolve<IEndpointConfigurationService>(),
                                                                                                    Resolve<IRegistryService>(),
                                                                                                    Resolve<ISecretService>(),
                                                                                                    Resolve<IMADEqualityComparer>(),
                                                                                                    Resolve<IHashCalculationService>());
                        return (T)(object)FeedbackConfigurationServiceInstance;
                    }

                // Also pulls in the runtime service, which resolves the registry and hash services
                // before this constructor runs.
                case nameof(TelemetryConfigurationService):
                case nameof(ITelemetryConfigurationService):
                    {
                        if (TelemetryConfigurationServiceInstance == null)
                            TelemetryConfigurationServiceInstance = new TelemetryConfigurationService(Resolve<IEndpointConfigurationService>(),
                                                                                                      Resolve<IRegistryService>(),
                                                                                                      Resolve<ISecretService>(),
                                                                                                      Resolve<IRuntimeService>(),
                                                                                                      Resolve<IMADEqualityComparer>(),
                                                                                                      Resolve<IHashCalculationService>());
                        return (T)(object)TelemetryConfigurationServiceInstance;
                    }

                // Built on the cached comparer, which in turn creates the hash service the first
                // time.
                case nameof(IEndpointConfigurationService):
                case nameof(EndpointConfigurationService):
                    {
                        if (EndpointConfigurationServiceInstance == null)
                            EndpointConfigurationServiceInstance = new EndpointConfigurationService(Resolve<IMADEqualityComparer>());
                        return (T)(object)EndpointConfigurationServiceInstance;
                    }

                case nameof(FeatureConfigurationService):
                case nameof(IFeatureConfigurationService):
                    {
                        if (FeatureConfigurationServiceInstance == null)
                            FeatureConfigurationServiceInstance = new FeatureConfigurationService();
                        return (T)(object)FeatureConfigurationServiceInstance;
                    }

                case nameof(IUIConfigurationService):
                case nameof(UIConfigurationService):
                    {
                        if (UIConfigurationServiceInstance == null)
                            UIConfigurationServiceInstance = new UIConfigurationService();
                        return (T)(object)UIConfigurationServiceInstance;
                    }

                case nameof(IOnlineConfigurationService):
                case nameof(OnlineConfigurationService):
                    {
                        if (OnlineConfigurationServiceInstance == null)
                            OnlineConfigurationServiceInstance = new OnlineConfigurationService();
                        return (T)(object)OnlineConfigurationServiceInstance;
                    }

                // The hash service is resolved first, so requesting the comparer before anything
                // else also creates and caches HashCalculationService.
                case nameof(IMADEqualityComparer):
                case nameof(MADEqualityComparer):
                    {
                        if (MADEqualityComparerInstance == null)
                            MADEqualityComparerInstance = new MADEqualityComparer(Resolve<IHashCalculationService>());
                        return (T)(object)MADEqualityComparerInstance;
                    }

                case nameof(IHashCalculationService):
                case nameof(HashCalculationService):
                    {
                        if (HashCalculationServiceInstance == null)
                            HashCalculationServiceInstance = new HashCalculationService();
                        return (T)(object)HashCalculationServiceInstance;
                    }

                case nameof(SettingsService):
                case nameof(ISettingsService):
                    {
                        if (SettingsServiceInstance == null)
                            SettingsServiceInstance = new SettingsService();
                        return (T)(object)SettingsServiceInstance;
                    }

                // Depends on the telemetry configuration, so the first telemetry request also
                // builds the endpoint, registry, secret, runtime, comparer and hash services.
                case nameof(TelemetryService):
                case nameof(ITelemetryService):
                    {
                        if (TelemetryServiceInstance == null)
                            TelemetryServiceInstance = new TelemetryService(Resolve<ITelemetryConfigurationService>());
                        return (T)(object)TelemetryServiceInstance;
                    }

                // The handler provider resolved here comes from the DoNothingService case, so the
                // dialog service is built with that object as its provider.
                case nameof(IDialogService):
                case nameof(DialogService):
                    {
                        if (DialogServiceInstance == null)
                            DialogServiceInstance = new DialogService(Resolve<IRuntimeService>(),
                                                                      Resolve<IUIConfigurationService>(),
                                                                      Resolve<IDialogRequestHandlerProvider>());
                        return (T)(object)DialogServiceInstance;
                    }

                // One DoNothingService answers both names, so the dialog request provider and the
                // cached DoNothingService are the same object.
                case nameof(DoNothingService):
                case nameof(IDialogRequestHandlerProvider):
                    {
                        if (DoNothingService == null)
                            DoNothingService = new DoNothingService();
                        return (T)(object)DoNothingService;
                    }

                // Logger, telemetry and dialog services are resolved before construction; because
                // ErrorHandler is cached, it keeps these first instances for the rest of the
                // process.
                case nameof(ErrorHandler):
                case nameof(IErrorHandler):
                    {
                        if (ErrorHandlerInstance == null)
                            ErrorHandlerInstance = new ErrorHandler(Resolve<ILogger>(), Resolve<ITelemetryService>(), Resolve<IDialogService>());
                        return (T)(object)ErrorHandlerInstance;
                    }

                // Cached here, unlike the argument overload's case for the same type, which builds
                // a new factory on every call.
                case nameof(IMADErrorCodeFactory):
                case nameof(MADErrorCodeFactory):
                    {
                        if (MADErrorCodeFactoryInstance == null)
                            MADErrorCodeFactoryInstance = new MADErrorCodeFactory(Resolve<IRuntimeService>());
                        return (T)(object)MADErrorCodeFactoryInstance;
                    }

                case nameof(IMADExceptionFactory):
                case nameof(MADExceptionFactory):
                    {
                        if (MADExceptionFactoryInstance == null)
                            MADExceptionFactoryInstance = new MADExceptionFactory();
                        return (T)(object)MADExceptionFactoryInstance;
                    }

                // Top of the graph: resolving it creates every cached service it lists and all of
                // their dependencies. The AppServices constructor can throw; the cache is assigned
                // only after the constructor returns, so a failed attempt leaves it null and the
                // next request tries the construction again.
                case nameof(IAppServices):
                case nameof(AppServices):
                    {
                        if (AppServicesInstance == null)
                            AppServicesInstance = new AppServices(Resolve<IDIContainer>(),
                                Resolve<IRuntimeService>(),
                                Resolve<IRegistryService>(),
                                Resolve<IConfigurationService>(),
                                Resolve<ISettingsService>(),
                                Resolve<ILogger>(),
                                Resolve<IResourceService>(),
                                Resolve<IErrorHandler>(),
                                Resolve<IMADErrorCodeFactory>(),
                                Resolve<IMADExceptionFactory>(),
                                Resolve<ITelemetryService>(),
                                Resolve<IDialogService>());
                        return (T)(object)AppServicesInstance;
                    }

                // Cached in RegistryServicesInstance; every registry consumer above receives this
                // one object.
                case nameof(RegistryService):
                case nameof(IRegistryService):
                    {
                        if (RegistryServicesInstance == null)
                            RegistryServicesInstance = new RegistryService();
                        return (T)(object)RegistryServicesInstance;
                    }

                // The new instance is stored first and AddSecrets then registers its client
                // secret; later requests find the cache filled, so the registration runs only
                // once.
                case nameof(ISecretService):
                case nameof(SecretService):
                    {
                        if (SecretServiceInstance == null)
                        {
                            SecretServiceInstance = new SecretService();
                            AddSecrets(SecretServiceInstance);
                        }
                        return (T)(object)SecretServiceInstance;
                    }

                // Not cached: each request returns a new DataSharingService with its own storage
                // object.
                case nameof(IDataSharingService):
                case nameof(DataSharingService):
                    {
                        return (T)(object)new DataSharingService();
                    }
                // Not cached: every request returns a new AsymmetricCryptographyService.
                case nameof(Services.Cryptography.AsymmetricCryptographyService):
                case nameof(IAsymmetricCryptographyService):
                    {
                        return (T)(object)new Services.Cryptography.AsymmetricCryptographyService();
                    }

                // Any short name without a case ends here, including IApplicationInfo, which only
                // the argument overload handles; the exception's parameter name is the literal
                // text T.
                default:
                    throw new ArgumentOutOfRangeException(nameof(T), $"Unable to resolve the type '{className}'.");
            }
        }

        /// <summary>
        /// Reads arguments by position only and ignores their keys. Example: entries (AppType
        /// value, "x", a Version) produce ApplicationInfo(appType, "x", version). A null sequence
        /// fails in ToList, and a list shorter than a case indexes throws
        /// ArgumentOutOfRangeException from the list indexer.
        /// </summary>
        public T Resolve<T>(IEnumerable<KeyValuePair<string, object>> args)
        {
            // Copied to a list once so the entries can be indexed; the enumeration runs even for
            // cases that ignore the arguments.
            var argsEntries = args.ToList();
            var type = typeof(T);
            var className = typeof(T).Name;
            switch (className)
            {
                case nameof(ApplicationInfo):
                case nameof(IApplicationInfo):
                    {
                        // Entry 0 is unboxed directly, so it must be a boxed AppType; entry 1 goes
                        // through Convert.ChangeType, so numbers and other convertible values
                        // become text; entry 2 must already be a Version or null, because Version
                        // has no IConvertible conversion and any other value throws
                        // InvalidCastException.
                        return (T)(object)new ApplicationInfo(
                            (AutoDesign.Common.Enums.AppType)argsEntries[0].Value,
                            (string)Convert.ChangeType(argsEntries[1].Value, typeof(string)),
                            (Version)Convert.ChangeType(argsEntries[2].Value, typeof(Version)));
                    }
                case nameof(MADErrorCodeFactory):
                case nameof(IMADErrorCodeFactory):
                    {
                        // Ignores the arguments and returns a new, uncached factory built on the
                        // cached runtime service.
                        return (T)(object)new MADErrorCodeFactory(Resolve<IRuntimeService>());
                    }

                default:
                    // Reports the full type name here, whereas the parameterless overload reports
                    // only the short name.
                    throw new ArgumentOutOfRangeException(nameof(T), $"Unable to resolve the type '{type}'.");
            }
        }

        /// <summary>
        /// Registers a single ClientSecret on the given service; Resolve calls it once, right after
        /// the SecretService is first created.
        /// </summary>
        private void AddSecrets(SecretService secretServiceInstance)
        {
            secretServiceInstance.AddSecret(new ClientSecret()
            {
                AppId = "APILOGSEC",
                AppKey = "<APP_KEY>",
                Secret = "<RSA_PUBLIC_KEY_BASE64>"
            });
        }

        #region unhandled interface methods (ones that should never be called externally)
        /// <summary>
        /// This overload and the three non-generic ones below exist only to satisfy IDIContainer;
        /// each throws NotSupportedException, and DIContainer's matching overloads forward straight
        /// to them.
        /// </summary>
        public T Resolve<T>(IEnumerable<KeyValuePair<Type, object>> args)
        {
            throw new NotSupportedException();
        }

        public object Resolve(Type type)
        {
            throw new NotSupportedException();
        }

        public object Resolve(Type type, IEnumerable<KeyValuePair<string, object>> args)
        {
            throw new NotSupportedException();
        }

        public object Resolve(Type type, IEnumerable<KeyValuePair<Type, object>> args)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}

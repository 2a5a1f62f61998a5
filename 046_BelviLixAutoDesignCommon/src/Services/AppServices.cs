/*
 * Bundles the application's shared services into one object that other code receives as a single
 * dependency. The constructor stores the twelve services it is given, and the get-only properties
 * expose them unchanged for the object's lifetime. It then checks one start-up condition: when
 * configuration reports registry access, the registry must already hold a user id, or construction
 * fails.
 */
using BelviLix.AutoDesign.Common.Enums.Internal;
using BelviLix.AutoDesign.Common.Interfaces.Factories;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Interfaces.Services.Configuration;
using BelviLix.AutoDesign.Common.Interfaces.Services.Dialogs;
using BelviLix.AutoDesign.Common.Interfaces.Services.Settings;
using BelviLix.AutoDesign.Common.Extensions.Internal;

namespace BelviLix.AutoDesign.Common.Services
{
    public class AppServices : IAppServices
    {
        public AppServices(IDIContainer container,
                                IRuntimeService runtime,
                                IRegistryService registry,
                                IConfigurationService configuration,
                                ISettingsService settings,
                                ILogger logger,
                                IResourceService resources,
                                IErrorHandler errorHandler,
                                IMADErrorCodeFactory errorCodeFactory,
                                IMADExceptionFactory exceptionFactory,
                                ITelemetryService telemetry,
                                IDialogService dialogs)
        {

            // All properties are assigned before the check below, because the check reads
            // Configuration, Registry and ExceptionFactory through them.
            Container = container;
            Runtime = runtime;
            Registry = registry;
            Configuration = configuration;
            Settings = settings;
            Logger = logger;
            Resources = resources;
            ErrorCodeFactory = errorCodeFactory;
            ExceptionFactory = exceptionFactory;
            ErrorHandler = errorHandler;
            Telemetry = telemetry;
            Dialogs = dialogs;

            // Without registry access the user id is not checked at all. With it, a null or empty
            // UserId throws an INITIALIZATION_FAILED exception built by the injected factory, so
            // no AppServices object is produced.
            if (this.Configuration.HasRegistryAccess)
            {
                if (string.IsNullOrEmpty(this.Registry.UserId))
                    throw ExceptionFactory.Create(Enums.ErrorLevel.Error, ErrorCode.INITIALIZATION_FAILED, "Failed to ensure BelviLix UserId at Windows\' registry.");
            }
        }


        #region Basic services
        /// <summary>
        /// None of these properties has a setter, so every reference is fixed once the constructor
        /// returns.
        /// </summary>
        public IDIContainer Container { get; }
        public IRuntimeService Runtime { get; }
        public IConfigurationService Configuration { get; }

        #endregion

        #region Global services
        public IRegistryService Registry { get; }
        public ISettingsService Settings { get; }
        #endregion

        public ILogger Logger { get; }
        public IResourceService Resources { get; }
        public IMADErrorCodeFactory ErrorCodeFactory { get; }
        public IMADExceptionFactory ExceptionFactory { get; }
        public IErrorHandler ErrorHandler { get; }
        public ITelemetryService Telemetry { get; }
        public IDialogService Dialogs { get; }

    }
}

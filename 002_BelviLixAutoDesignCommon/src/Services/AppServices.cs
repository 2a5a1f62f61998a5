/*
 * Gathers twelve application services into one read-only object; the container's AppServices case
 * builds it from its cached instances. The constructor stores every dependency first and then
 * validates: if the configuration reports registry access but the registry yields no user id, it
 * throws an exception built by the supplied exception factory. As a result, no AppServices object
 * exists without a user id while registry access is on.
 */
using BelviLix.AutoDesign.Common.Factories.Internal;
using BelviLix.AutoDesign.Common.Interfaces.Factories;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Enums.Internal;
using BelviLix.AutoDesign.Common.Extensions.Internal;
using BelviLix.AutoDesign.Common.Interfaces.Services.Configuration;
using BelviLix.AutoDesign.Common.Interfaces.Services.Dialogs;
using BelviLix.AutoDesign.Common.Interfaces.Services.Settings;

namespace BelviLix.AutoDesign.Common.Services
{
    public class AppServices : IAppServices       // Access to the application-specific services.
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

            // The check has to follow the assignments because it reads Configuration, Registry and
            // ExceptionFactory through the properties; a null configuration fails here with
            // NullReferenceException. With registry access off, an empty user id is accepted.
            if (Configuration.HasRegistryAccess && string.IsNullOrEmpty(Registry.UserId))
            {
                // Create builds the exception object and the constructor throws it, so the caller
                // receives it with Error level and the INITIALIZATION_FAILED code.
                throw ExceptionFactory.Create(ErrorLevel.Error, ErrorCode.INITIALIZATION_FAILED,
                    $"Failed to ensure BelviLix UserId at Windows' registry.");
            }
        }
        /// <summary>
        /// All properties are get-only, so the set of services fixed at construction cannot be
        /// swapped afterwards.
        /// </summary>
        public IDIContainer Container { get; }                              // DI container
        public IRuntimeService Runtime { get; }                             // Runtime (perhaps not needed that often)
        public IConfigurationService Configuration { get; }                 // Configurations
        public IRegistryService Registry { get; }                           // Configurations
        public ISettingsService Settings { get; }                           // Other stuff
        public ILogger Logger { get; }                                      // Logger
        public IResourceService Resources { get; }                          // Resource service
        public IMADErrorCodeFactory ErrorCodeFactory { get; }               // Error handling
        public IMADExceptionFactory ExceptionFactory { get; }               // Error handling
        public IErrorHandler ErrorHandler { get; }                          // Error handling
        public ITelemetryService Telemetry { get; }                         // For error handling (or other higher priority reporting)
        public IDialogService Dialogs { get; }                              // Error handling
    }
}

/*
 * One object through which the shared services are read; unlike IAppBasicServices, all members
 * here are read-only. The internal extensions resolve it lazily from DIContainer and use its
 * Resources and ErrorCodeFactory members.
 */
using BelviLix.AutoDesign.Common.Interfaces.Factories;
using BelviLix.AutoDesign.Common.Interfaces.Services.Configuration;
using BelviLix.AutoDesign.Common.Interfaces.Services.Dialogs;
using BelviLix.AutoDesign.Common.Interfaces.Services.Settings;

namespace BelviLix.AutoDesign.Common.Interfaces.Services
{
    /// <summary>
    /// Bundle of the application-wide services.
    /// </summary>
    public interface IAppServices
    {
        IDIContainer Container { get; }
        IRuntimeService Runtime { get; }
        IConfigurationService Configuration { get; }
        IRegistryService Registry { get; }
        ISettingsService Settings { get; }
        ILogger Logger { get; }
        IResourceService Resources { get; }
        IMADErrorCodeFactory ErrorCodeFactory { get; }
        IMADExceptionFactory ExceptionFactory { get; }
        IErrorHandler ErrorHandler { get; }
        ITelemetryService Telemetry { get; }
        IDialogService Dialogs { get; }
    }
}

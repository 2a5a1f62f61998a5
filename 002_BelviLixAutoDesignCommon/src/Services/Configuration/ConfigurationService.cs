/*
 * Gathers the configuration parts handed to the constructor and exposes them as read-only
 * properties. The static Initialize passes the process's applications on to RuntimeService.
 * Initialize has to run before code reads the applications from RuntimeService, because its static
 * fields stay null until then.
 */
using System;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Interfaces.Services.Configuration;
using BelviLix.AutoDesign.Common.Models.Configuration.Args;

namespace BelviLix.AutoDesign.Common.Services.Configuration
{
    /// <summary>
    /// Configuration of the modules with its parts. Initialize sets the applications this process runs
    /// for.
    /// </summary>
    public class ConfigurationService : IConfigurationService
    {
        /// <summary>
        /// Each part is stored as given, with no null checks. Parts cannot be replaced later, since
        /// the properties have no setters.
        /// </summary>
        public ConfigurationService(ITelemetryConfigurationService telemetry,
                                    IFeedbackConfigurationService feedback,
                                    IEndpointConfigurationService endpoints,
                                    IFeatureConfigurationService features,
                                    IUIConfigurationService ui,
                                    IOnlineConfigurationService online,
                                    IMADEqualityComparer comparer)
        {
            Telemetry = telemetry;
            Feedback = feedback;
            Endpoints = endpoints;
            Features = features;
            UI = ui;
            Online = online;
            Comparer = comparer;
        }

        public static void Initialize(ConfigurationArgs args)
        {
            // Without this check, a null args would fail on the member reads below with a less
            // telling exception.
            if (args == null) throw new ArgumentNullException(nameof(args));
            // RuntimeService.Initialize throws when CurrentApp is null and also sets
            // Module.AppType from it, so a missing current application fails here.
            RuntimeService.Initialize(args.CurrentApp, args.DesignApp, args.PlatformApp, args.MADAPI);
        }

        public ITelemetryConfigurationService Telemetry { get; }
        public IFeedbackConfigurationService Feedback { get; }
        public IEndpointConfigurationService Endpoints { get; }
        public IFeatureConfigurationService Features { get; }
        public IUIConfigurationService UI { get; }
        public IOnlineConfigurationService Online { get; }
        private IMADEqualityComparer Comparer { get; }

        /// <summary>
        /// Only Windows has a registry.
        /// </summary>
        public bool HasRegistryAccess => OperatingSystem.IsWindows();
    }
}

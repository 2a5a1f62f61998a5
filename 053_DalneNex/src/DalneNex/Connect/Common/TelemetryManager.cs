using RenriRix;
using RenriRix.Enums;
using RenriRix.Handlers;
using RenriRix.Interfaces;
using System;
using Library = BelviLix.Telemetry.Library;

namespace DalneNex.Connect.Common
{
    /// <summary>
    /// Handles telemetry client configuration
    /// and telemetry data registration and transmission.
    /// Each tool should call this class' Initialize method on load.
    ///
    /// It is guaranteed that only one telemetry client will be used,
    /// regardless of any number of assemblies.
    /// 
    /// This class also provides some basic instructions on how to access that
    /// client as well as how to register your events for data processing.
    /// </summary>
    public class TelemetryManager
    {
        /// <summary>
        /// Just the default server to use. This can be overriden per assembly or per connected tool
        /// by using an appropriate key word in the ConfigURL or Instance variables.
        /// 
        /// Keep in mind that all new PDS builds that are not <c>Connected</c> require that such override
        /// is present in the Telemetry URLs, otherwise they will connect to the public metrics server as well.
        /// </summary>
        private static Library.EnvironmentId defaultEnvironment = Library.EnvironmentId.PROD;
        
        #region Singleton
        /// <summary>
        /// This field is not guarded by a lock, so two threads reaching the first access together
        /// may each build an instance.
        /// </summary>
        private static TelemetryManager _instance;

        /// <summary>
        /// The singleton instance of this TelemetryManager.
        /// It is guaranteed to stay alive until the entire process ends or
        /// until a new instance is initialized - note that creating a new instance
        /// will invalidate the current telemetry client and thus break any telemetry events listeners.
        /// 
        /// This can be a way to refresh the client if needed at runtime.
        /// </summary>
        public static TelemetryManager Instance
        {
            get
            {
                // The first read creates the instance lazily, which also creates the telemetry
                // client and can block for several seconds.
                if (_instance == null)
                {
                    Initialize();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Creates a new TelemetryManager instance or replaces the current one if called again.
        /// This method should only set up the client but not do anything with it,
        /// thus it is highly recommended to call it as soon as possible on process
        /// or Connected integration load.
        /// </summary>
        public static void Initialize()
        {
            // A second call does nothing while an instance exists, so this never replaces the
            // current instance.
            if (_instance == null)
            {
                _instance = new TelemetryManager();
            }
        }

        #endregion

        /// <summary>
        /// Reading the property forces the client to be created now rather than on the first event.
        /// MetricsHandler is then subscribed, so its events reach this client.
        /// </summary>
        private TelemetryManager()
        {
            // Make sure we have a telemetry helper to start recording telemetry events right away
            _ = telemetryClient;

            RegisterClient(TelemetryHandler.MetricsHandler);
        }

        // Initialized by calling "telemetryClient" to defer heavy lifting.
        // The telemetry client needs a few seconds to initialize on first access.
        private Library.ITelemetryClient _telemetryClient;

        // Cached environment id
        private static Library.EnvironmentId? _environment;

        /// <summary>
        /// Get's the actual telemetry client. Accessing it for the first time may take a few seconds.
        /// Any other access or any other call to this getter after the first time will return
        /// the same telemetry client instance as the first.
        /// </summary>
        internal Library.ITelemetryClient telemetryClient
        {
            get
            {
                // The client is created once and reused. LibraryMain.Init has to run before
                // TelemetryClient.Create.
                if (_telemetryClient == null)
                {
                    Library.LibraryMain.Init();
                    _telemetryClient = Library.TelemetryClient.Create(
                        TelemetryHandler.ClientId, TelemetryHandler.ClientSecret, Environment, 10, 30);
                }

                return _telemetryClient;
            }
        }

        private static Library.EnvironmentId Environment
        {
            get
            {
                // The environment is resolved once per process and then cached in a static, so
                // later configuration changes are ignored.
                if (!_environment.HasValue)
                {
                    // Any exception while reading configuration falls back to the default
                    // environment, so resolving the environment never throws.
                    _environment = TryGetMetricsServerFromConfig(out var result) ? result : defaultEnvironment;
                    ErrorHandler.LogError($"{nameof(_environment)} used is '{_environment}'.", RenriRix.Enums.ErrorLevel.Debug);
                }
                return _environment.Value;
            }
        }

        private static bool TryGetMetricsServerFromConfig(out Library.EnvironmentId server)
        {
            try
            {
                server = GetMetricsServerFromConfig();
                return true;
            }
            catch (Exception)
            {
                server = defaultEnvironment;
                return false;
            }
        }

        /// <summary>
        /// Retrictions: Config uses environment to direct requests to the same environment, so first we rely on
        /// supposed fixed result with environment switching to PRD if already start with "config." or "qaconfig." or "devconfig."
        /// otherwise if that is about to disturb the innards and if it is localhost then we try to learn it from the DalneNex.
        /// </summary>
        /// <returns>
        /// Which direction to direct telemetry data sending request.
        /// </returns>
        private static Library.EnvironmentId GetMetricsServerFromConfig()
        {
            // Try getting it from the config first.
            string configured = ConfigManager.Telemetry.MetricsServerName;
            // Parsing is case-insensitive, so "qa" and "QA" both match. An unparsable name falls
            // through to the URL-based lookup.
            if (!string.IsNullOrEmpty(configured) && Enum.TryParse(configured, true, out Library.EnvironmentId result))
            {
                return result;
            }

            // If it is not present in the config, try resolving it by using the config url.
            string configUrl = ConfigManager.ConfigURL.ToLower(); // Not performance critical. Not going to be called multiple times.
            // The URL is lowercased first because the host prefix checks below are case-sensitive.
            if (!string.IsNullOrEmpty(configUrl) && RenriRix.Utils.InternetUtils.TryGetHost(configUrl, out string host))
            {
                if (TryGetServerBasedOnHostStart(host, out result))
                {
                    return result;
                }

                // local host config url should redirect to DalneNex for these settings..
                if (host.StartsWith("localhost") && RenriRix.Utils.InternetUtils.TryGetHost(ConfigManager.Endpoint.GetUrl(DalneNexUrl.MAIN_API_URL), out host)
                    && TryGetServerBasedOnHostStart(host, out result))
                {
                    return result;
                }
            }

            return defaultEnvironment;
        }

        private static bool TryGetServerBasedOnHostStart(string host, out Library.EnvironmentId server)
        {
            if (!string.IsNullOrEmpty(host))
            {
                // Only the start of the host is matched. For example "qaconfig.x" gives QA and
                // "devconnect.x" gives DEV; any other host returns false with the default
                // environment.
                if (host.StartsWith("config.") || host.StartsWith("connect."))
                {
                    server = Library.EnvironmentId.PROD;
                    return true;
                }
                else if (host.StartsWith("qaconfig.") || host.StartsWith("qaconnect."))
                {
                    server = Library.EnvironmentId.QA;
                    return true;
                }
                else if (host.StartsWith("devconfig.") || host.StartsWith("dev-pds-config.") || host.StartsWith("devconnect."))
                {
                    server = Library.EnvironmentId.DEV;
                    return true;
                }
            }
            server = defaultEnvironment;
            return false;
        }

        /// <summary>
        /// Calling this is important for anything transmitting telemetry events to work.
        /// This method ensures that status events for the provided client will be included
        /// in the telemetry data.
        /// </summary>
        /// <param name="client">
        /// The object that sends out the TelemetryRequest events.
        /// </param>
        public void RegisterClient(ITelemetryHandler client)
        {
            // A handler registered twice sends each event twice, because each call adds another
            // subscription.
            client.TelemetryRequest += (e) =>
            {
                telemetryClient?.AddEvent(e.Id, e.Metric);
            };
        }
    }
}

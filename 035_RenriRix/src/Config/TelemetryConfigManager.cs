namespace RenriRix.Config
{
    /// <summary>
    /// Telemetry server and client credentials from the configuration.
    /// </summary>
    public class TelemetryConfigManager
    {
        public string MetricsServerName => ConfigManager.Config?.Settings?.MetricsServerName;
        public string ClientId => ConfigManager.Config?.Settings?.TelemetryClientId;
        public string ClientSecret => ConfigManager.Config?.Settings?.TelemetryClientSecret;
    }
}

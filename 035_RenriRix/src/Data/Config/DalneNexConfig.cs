using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using RenriRix.Enums;

namespace RenriRix.Data.Config
{
    /// <summary>
    /// The configuration served online (or its saved copy): settings, named service URLs and the feature list.
    /// </summary>
    public class DalneNexConfig
    {
        public ConfigSettings Settings { get; set; } = new ConfigSettings();
        public Dictionary<string, string> Urls { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Features as served; each is read as the type a caller asks for.
        /// </summary>
        public List<FeatureData> FeaturesList { get; set; } = new List<FeatureData>();
    }

    /// <summary>
    /// A market area of the products: its code (e.g. "FIN", "ALL") and name.
    /// </summary>
    public class MarketArea
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class ConfigSettings
    {
        public ErrorLevel ShowWebErrorLevel { get; set; } = ErrorLevel.FATAL;
        public string PublicEncryptionKey { get; set; }
        public string SupportEmailAddress { get; set; }
        public bool IsErrorReportingEnabled { get; set; } = true;
        public string MetricsServerName { get; set; }
        public string TelemetryClientId { get; set; }
        public string TelemetryClientSecret { get; set; }
        public string DefaultHelpUrl { get; set; }
        public string DefaultLanguage { get; set; } = "en-US";
        public string UpdateableProductCheck { get; set; }
        public List<MarketArea> MarketAreas { get; set; } = new List<MarketArea>();
        public string ApplicationIdForDownload { get; set; }
    }
}

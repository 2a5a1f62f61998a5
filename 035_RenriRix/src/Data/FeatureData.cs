using RenriRix.Data.Cloud;
using RenriRix.Enums;

namespace RenriRix.Data
{
    /// <summary>
    /// One feature of the configuration: its keys, owner and state.
    /// </summary>
    public class FeatureData
    {
        public string Key { get; set; }
        public string HelpKey { get; set; }
        public string ModuleKey { get; set; }
        public string FeatureName { get; set; }
        public string FeatureGroupKey { get; set; }
        public string FeatureStackKey { get; set; }
        public string ManufacturerName { get; set; }
        public string ManufacturerGuid { get; set; }
        public string ManufacturerLogoUrl { get; set; }
        public string IconUrl { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsVisible { get; set; }
        public bool IsEnabledByDefault { get; set; }
        public bool? IsEnabledByUser { get; set; }
        public bool HasPlainEndpoint { get; set; }
        public bool UseToken { get; set; }
        public bool IsPureControllerOnly { get; set; }
        public FeatureMode Mode { get; set; }

        /// <summary> The configuration's other fields of the feature (kept for the hosts' own feature classes). </summary>
        [Newtonsoft.Json.JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, Newtonsoft.Json.Linq.JToken> ExtensionData { get; set; }
    }

    /// <summary>
    /// Run data of the active feature.
    /// </summary>
    public class FeatureMetaData
    {
        public OperationSwitchInfo SwitchedFrom { get; set; }
        public OperationSwitchInfo SwitchedTo { get; set; }
        public BrowseResult BrowseResult { get; set; }
    }

    /// <summary>
    /// A manufacturer's ribbon panel as the settings list it.
    /// </summary>
    public class ManufacturerData
    {
        public string ManufacturerGuid { get; set; }
        public string ManufacturerName { get; set; }
        public string ManufacturerLogoUrl { get; set; }
        public bool IsVisible { get; set; } = true;
    }
}

using System;
using RenriRix.Enums;

namespace RenriRix.Config
{
    /// <summary>
    /// Service and help URLs named in the configuration.
    /// </summary>
    public class EndpointConfigManager
    {
        /// <summary>
        /// The URL the configuration names by the key; empty when it names none.
        /// </summary>
        public string GetUrl(string key)
        {
            if (string.IsNullOrEmpty(key)) return string.Empty;
            var urls = ConfigManager.Config?.Urls;
            return urls != null && urls.TryGetValue(key, out var url) ? url : string.Empty;
        }

        public string GetUrl(DalneNexUrl url) => GetUrl(url.ToString());

        public string GetDefaultHelpUrl() => ConfigManager.Config?.Settings?.DefaultHelpUrl ?? string.Empty;

        public Uri GetDefaultHelpUri() => Uri.TryCreate(GetDefaultHelpUrl(), UriKind.Absolute, out var uri) ? uri : null;

        /// <summary>
        /// The feature's own help page, or the default one.
        /// </summary>
        public string GetFeatureHelpUrl(string helpKey)
        {
            string url = GetUrl(helpKey);
            return string.IsNullOrEmpty(url) ? GetDefaultHelpUrl() : url;
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using RenriRix.Data;

namespace RenriRix.Config
{
    /// <summary>
    /// The configuration's features and the one that runs now.
    /// </summary>
    public class FeatureConfigManager
    {
        public FeatureData ActiveFeature { get; set; }

        public FeatureMetaData ActiveFeatureMetaData { get; set; } = new FeatureMetaData();

        /// <summary>
        /// Every configured feature read as T; empty when no configuration is loaded.
        /// </summary>
        public List<T> GetFeatures<T>() where T : FeatureData =>
            (ConfigManager.Config?.FeaturesList ?? new List<FeatureData>())
                .Select(f => f as T ?? Newtonsoft.Json.Linq.JObject.FromObject(f).ToObject<T>())
                .Where(f => f != null)
                .ToList();

        public T GetFeature<T>(string key) where T : FeatureData => GetFeatures<T>().FirstOrDefault(f => f.Key == key);

        public FeatureData GetFeature(string key) => GetFeature<FeatureData>(key);
    }
}

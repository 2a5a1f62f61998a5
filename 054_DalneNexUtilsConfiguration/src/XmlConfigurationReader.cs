/*
 * Reads values directly from the application configuration file through ConfigurationManager.
 */
using System.Configuration;

namespace DalneNex.Utils.Configuration
{
    internal class XmlConfigurationReader : IConfigurationReader
    {
        public string ReadAppSettings(string key)
        {
            // Returns null when the key is absent, which the provider's parsing methods rely on.
            return ConfigurationManager.AppSettings[key];
        }

        public string ReadConnectionString(string key)
        {
            return ConfigurationManager.ConnectionStrings[key].ConnectionString;
        }
    }
}

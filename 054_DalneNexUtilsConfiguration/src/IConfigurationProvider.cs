/*
 * Declares the configuration lookups that ConfigurationProvider implements: raw and typed
 * appSettings reads, connection strings, and URL prefixing of file names.
 */
using System.Collections.Generic;

namespace DalneNex.Utils.Configuration
{
    public interface IConfigurationProvider
    {
        string AppSetting(string key);

        int? AppSettingAsInteger(string key, int? defaultValue = null);

        string ConnectionString(string name);

        bool AppSettingAsBoolean(string key);

        IEnumerable<string> AppSettingAsStringCollection(string name, char delimiter = ',');

        string FileNameWithUrlPrefix(string fileName, string urlConfigurationKey);
    }
}

/*
 * Reads appSettings and connection strings through a reader that the constructor fixes to the
 * XML-backed one, and adds parsing on top: integer and boolean values fall back to defaults,
 * delimited values become a sequence, and file names can be rebased onto a configured URL prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalneNex.Utils.Configuration
{
    public class ConfigurationProvider : IConfigurationProvider
    {
        private readonly IConfigurationReader _reader;

        public ConfigurationProvider()
        {
            _reader = new XmlConfigurationReader();
        }

        public string AppSetting(string key)
        {
            return _reader.ReadAppSettings(key);
        }

        public int? AppSettingAsInteger(string key, int? defaultValue = null)
        {
            // A missing key yields null, which TryParse rejects, so absent and unparsable values
            // both return defaultValue.
            if (int.TryParse(_reader.ReadAppSettings(key), out var value))
            {
                return value;
            }

            return defaultValue;
        }

        public string ConnectionString(string name)
        {
            return _reader.ReadConnectionString(name);
        }

        public bool AppSettingAsBoolean(string key)
        {
            // bool.TryParse accepts only true or false in any letter case; anything else,
            // including a missing key, gives false.
            if (bool.TryParse(_reader.ReadAppSettings(key), out var boolValue))
            {
                return boolValue;
            }

            return false;
        }


        public IEnumerable<string> AppSettingAsStringCollection(string name, char delimiter = ',')
        {
            // Split keeps empty entries, so a,,b gives three items; a missing setting gives an
            // empty list.
            var collection = AppSetting(name)?.Split(delimiter).AsEnumerable();
            return collection ?? new List<string>();
        }


        public string FileNameWithUrlPrefix(string fileName, string urlConfigurationKey)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(AppSetting(urlConfigurationKey)))
                {
                    return fileName;
                }

                // For an absolute http or https name, only the part from its last slash is kept,
                // so a name ending in /img/b.png becomes the prefix plus /b.png.
                if (Uri.TryCreate(fileName, UriKind.Absolute, out var uriResult) &&
                    (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps))
                {
                    return AppSetting(urlConfigurationKey) + fileName.Substring(fileName.LastIndexOf('/'));
                }

                return AppSetting(urlConfigurationKey) + "/" + fileName;
            }
            catch (Exception)
            {
                return fileName;
            }
        }
    }
}

/*
 * Abstracts raw lookups of appSettings and connection strings by key.
 */
namespace DalneNex.Utils.Configuration
{
    internal interface IConfigurationReader
    {
        string ReadAppSettings(string key);

        string ReadConnectionString(string key);
    }
}

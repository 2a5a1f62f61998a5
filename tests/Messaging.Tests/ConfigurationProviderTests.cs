/*
 * Reads settings through ConfigurationProvider from the test project's configuration file and
 * checks the typed readers and the URL-prefix helper. The expected values, such as the batch size
 * of 250 and a discipline list containing an empty entry, come from that file, so the file and
 * these tests must change together.
 */
using DalneNex.Utils.Configuration;
using Xunit;

namespace Messaging.Tests
{
    public class ConfigurationProviderTests
    {
        private readonly IConfigurationProvider _configuration = new ConfigurationProvider();

        [Fact]
        public void TypedReaders_ParseSettingsOrFallBack()
        {
            Assert.Equal(250, _configuration.AppSettingAsInteger("ImportBatchSize"));
            // A missing key returns the given default; the overload without a default returns null
            // instead, as the next line shows.
            Assert.Equal(3, _configuration.AppSettingAsInteger("ImportRetries", 3));
            Assert.Null(_configuration.AppSettingAsInteger("NoSuchKey"));

            Assert.True(_configuration.AppSettingAsBoolean("RabbitMqIgnoreSsl"));
            // A setting whose text is not a boolean reads as false rather than throwing.
            Assert.False(_configuration.AppSettingAsBoolean("MessageQueueUser"));

            // The empty third entry shows that blanks between separators are kept rather than
            // dropped.
            Assert.Equal(new[] { "HVAC", "Electrical", "", "Sprinkler" }, _configuration.AppSettingAsStringCollection("Disciplines"));
            Assert.Empty(_configuration.AppSettingAsStringCollection("NoSuchKey"));
        }

        [Fact]
        public void FileNameWithUrlPrefix_PutsConfiguredUrlInFront()
        {
            Assert.Equal("https://cdn.example.invalid/images/pump.png",
                _configuration.FileNameWithUrlPrefix("pump.png", "ProductImageUrl"));
            // Any URL or folder part of the input is dropped, and only the file name is placed
            // behind the configured prefix.
            Assert.Equal("https://cdn.example.invalid/images/pump.png",
                _configuration.FileNameWithUrlPrefix("http://old.example.invalid/a/b/pump.png", "ProductImageUrl"));
            Assert.Equal("pump.png", _configuration.FileNameWithUrlPrefix("pump.png", "NoSuchKey"));
        }
    }
}

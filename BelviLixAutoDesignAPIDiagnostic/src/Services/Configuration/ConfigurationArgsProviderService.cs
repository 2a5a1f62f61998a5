using BelviLix.AutoDesign.Common.Interfaces.Services.Configuration;
using BelviLix.AutoDesign.Common.Models.Configuration.Args;

namespace BelviLix.AutoDesign.API.Diagnostic.Services.Configuration
{
    /// <summary>
    /// Diagnostic provider: the template leaves all application infos null for the caller to fill in.
    /// </summary>
    public class ConfigurationArgsProviderService : IConfigurationArgsProviderService
    {
        public ConfigurationArgs GetConfigurationTemplate() => new ConfigurationArgs();
    }
}

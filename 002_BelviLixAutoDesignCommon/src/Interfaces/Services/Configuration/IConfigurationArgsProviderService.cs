using BelviLix.AutoDesign.Common.Models.Configuration.Args;

namespace BelviLix.AutoDesign.Common.Interfaces.Services.Configuration
{
    /// <summary>
    /// Provides the arguments that the configuration is initialized with.
    /// </summary>
    public interface IConfigurationArgsProviderService
    {
        ConfigurationArgs GetConfigurationTemplate();
    }
}

/*
 * Supplies a configuration template whose application info slots are left empty for the caller to
 * fill.
 */
using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.Common.Interfaces.Services.Configuration;
using BelviLix.AutoDesign.Common.Models.Configuration.Args;
using BelviLix.AutoDesign.Common.Services;

namespace BelviLix.AutoDesign.API.Internal.Services.Configuration
{
    internal class ConfigurationArgsProviderService : IConfigurationArgsProviderService
    {
        public ConfigurationArgsProviderService()
        {
        }

        /// <summary>
        /// Each call builds a new ConfigurationArgs with CurrentApp, DesignApp and PlatformApp set
        /// to null, so callers can fill their copy without affecting any other template.
        /// </summary>
        public ConfigurationArgs GetConfigurationTemplate() => new ConfigurationArgs
        { 
            CurrentApp = (IApplicationInfo)null,
            DesignApp = (IApplicationInfo)null ,
            PlatformApp = (IApplicationInfo)null,
         };

    }
}

/*
 * Hands out IConfigurationArgsProviderService instances. One method builds the internal service
 * and the other builds the same-named class from the namespace aliased as Diag. Every call returns
 * a new object.
 */
using BelviLix.AutoDesign.API.Internal.Services.Configuration;
using BelviLix.AutoDesign.Common.Interfaces.Services.Configuration;
using Diag = BelviLix.AutoDesign.API.Diagnostic.Services.Configuration;

namespace BelviLix.AutoDesign.API.Internal.Factories
{
    internal static class ConfigurationArgsProviderServiceFactory
    {
        public static IConfigurationArgsProviderService CreateDefaultArgsProvider()
        {
            return new ConfigurationArgsProviderService();
        }

        public static IConfigurationArgsProviderService CreateDiagnosticArgsProvider()
        {
            return new Diag.ConfigurationArgsProviderService();
        }
    }
}

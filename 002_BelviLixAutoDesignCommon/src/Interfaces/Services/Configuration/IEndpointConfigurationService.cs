using System;

namespace BelviLix.AutoDesign.Common.Interfaces.Services.Configuration
{
    /// <summary>
    /// Addresses of the online services, read from configuration.
    /// </summary>
    public interface IEndpointConfigurationService
    {
        /// <summary>
        /// Address configured under the given name; null when none is configured.
        /// </summary>
        Uri GetEndpoint(string name);
    }
}

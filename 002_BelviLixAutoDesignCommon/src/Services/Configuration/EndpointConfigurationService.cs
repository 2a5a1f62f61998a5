/*
 * Reads the addresses of online services from environment variables, each named by a fixed prefix
 * plus the upper-cased service name.
 */
using System;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Interfaces.Services.Configuration;

namespace BelviLix.AutoDesign.Common.Services.Configuration
{
    /// <summary>
    /// Addresses of the online services, from the environment variables
    /// BELVILIX_AUTODESIGN_ENDPOINT_&lt;NAME&gt; (e.g. BELVILIX_AUTODESIGN_ENDPOINT_TELEMETRY).
    /// </summary>
    public class EndpointConfigurationService : IEndpointConfigurationService
    {
        public const string VariablePrefix = "BELVILIX_AUTODESIGN_ENDPOINT_";

        public EndpointConfigurationService(IMADEqualityComparer comparer)
        {
            Comparer = comparer;
        }

        private IMADEqualityComparer Comparer { get; }

        public Uri GetEndpoint(string name)
        {
            // For example, the name "telemetry" reads BELVILIX_AUTODESIGN_ENDPOINT_TELEMETRY. A
            // null name throws here.
            string value = Environment.GetEnvironmentVariable(VariablePrefix + name.ToUpperInvariant());
            // An unset variable, or a value that is not an absolute URI, gives null instead of an
            // exception.
            return Uri.TryCreate(value, UriKind.Absolute, out Uri endpoint) ? endpoint : null;
        }
    }
}

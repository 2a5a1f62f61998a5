/*
 * Supplies the telemetry endpoint, looked up under the name TELEMETRY through the endpoint
 * configuration. It also keeps the registry, secret, runtime, comparer and hashing services it is
 * constructed with.
 */
using System;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Interfaces.Services.Configuration;
using BelviLix.AutoDesign.Common.Interfaces.Services.Cryptography;

namespace BelviLix.AutoDesign.Common.Services.Configuration
{
    public class TelemetryConfigurationService : ITelemetryConfigurationService
    {
        /// <summary>
        /// Dependencies are stored as given, with no null checks; a null endpoints service makes
        /// Endpoint throw when it is read.
        /// </summary>
        public TelemetryConfigurationService(IEndpointConfigurationService endpoints,
                                             IRegistryService registry,
                                             ISecretService secrets,
                                             IRuntimeService runtime,
                                             IMADEqualityComparer comparer,
                                             IHashCalculationService hashing)
        {
            Endpoints = endpoints;
            Registry = registry;
            Secrets = secrets;
            Runtime = runtime;
            Comparer = comparer;
            Hashing = hashing;
        }

        private IEndpointConfigurationService Endpoints { get; }
        private IRegistryService Registry { get; }
        private ISecretService Secrets { get; }
        private IRuntimeService Runtime { get; }
        private IMADEqualityComparer Comparer { get; }
        private IHashCalculationService Hashing { get; }

        /// <summary>
        /// Looked up on each access. With EndpointConfigurationService, a changed
        /// BELVILIX_AUTODESIGN_ENDPOINT_TELEMETRY variable therefore takes effect at once, and the
        /// result is null when the variable is unset or not an absolute URI.
        /// </summary>
        public Uri Endpoint => Endpoints.GetEndpoint("TELEMETRY");
    }
}

/*
 * Holds the services the feedback configuration is built on: endpoints, registry, secrets,
 * comparer and hashing, all injected through the constructor. It exposes no public members; the
 * dependencies are kept in private read-only properties.
 */
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Interfaces.Services.Configuration;
using BelviLix.AutoDesign.Common.Interfaces.Services.Cryptography;

namespace BelviLix.AutoDesign.Common.Services.Configuration
{
    public class FeedbackConfigurationService : IFeedbackConfigurationService
    {
        /// <summary>
        /// The dependencies are stored as given, without null checks.
        /// </summary>
        public FeedbackConfigurationService(IEndpointConfigurationService endpoints,
                                            IRegistryService registry,
                                            ISecretService secrets,
                                            IMADEqualityComparer comparer,
                                            IHashCalculationService hashing)
        {
            Endpoints = endpoints;
            Registry = registry;
            Secrets = secrets;
            Comparer = comparer;
            Hashing = hashing;
        }

        private IEndpointConfigurationService Endpoints { get; }
        private IRegistryService Registry { get; }
        private ISecretService Secrets { get; }
        private IMADEqualityComparer Comparer { get; }
        private IHashCalculationService Hashing { get; }
    }
}

/*
 * Resolves this module's internal services by matching the simple name of the requested type
 * against a fixed switch, accepting either the interface or the concrete class name, and builds
 * each service on first request. Most results are cached in private static properties, so every
 * container and every caller share one instance for the life of the process; the router is the
 * exception and is created anew on each call. Dependencies are resolved recursively through
 * DIContainer.Instance: the auth service pulls in the signing, secret and asymmetric-cryptography
 * services, and signing pulls in the hash service, each cached in turn.
 */
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.GRPC;
using BelviLix.AutoDesign.GRPC.Interfaces;
using System;
using System.IO;
using BelviLix.AutoDesign.API.Internal.Factories;
using BelviLix.AutoDesign.API.Internal.Interfaces.Services;
using BelviLix.AutoDesign.API.Internal.Services;
using BelviLix.AutoDesign.API.Internal.Services.RPC;
using BelviLix.AutoDesign.Common.Interfaces.Factories;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.Common.Interfaces.Services.Auth;
using BelviLix.AutoDesign.Common.Interfaces.Services.Configuration;
using BelviLix.AutoDesign.Common.Interfaces.Services.Cryptography;
using BelviLix.AutoDesign.Common.Models;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.Common.Services.Auth;
using BelviLix.AutoDesign.Common.Services.Configuration;
using BelviLix.AutoDesign.Common.Services.Cryptography;

namespace BelviLix.AutoDesign.API.Internal.Extensions
{
    public static class DIContainerExtensions
    {
        /// <summary>
        /// Matching uses Type.Name only, so the namespace plays no part. The built object passes
        /// through object before the cast to T, so T must be a type that object can be cast to. Any
        /// name not listed throws ArgumentOutOfRangeException naming parameter T.
        /// </summary>
        public static T ResolveInternal<T>(this IDIContainer container)
        {
            var argType = typeof(T).Name;

            switch (argType)
            {
                case nameof(IModuleInfo):
                case nameof(ModuleInfo):
                    // ModuleInfoFactory creates this on the first request, and later calls return
                    // the same instance.
                    return (T)(object)(ModuleInfoInstance ?? (ModuleInfoInstance = ModuleInfoFactory.Create()));
                case nameof(IAuthService):
                case nameof(RPCAuthService):
                    // Resolving the auth service first resolves and caches its three cryptographic
                    // dependencies. An exception from any of them leaves AuthServiceInstance null,
                    // so the next request retries.
                    return (T)(object)(
                        AuthServiceInstance ?? (AuthServiceInstance = new RPCAuthService(
                                DIContainer.Instance.ResolveInternal<ISigningService>(),
                                DIContainer.Instance.ResolveInternal<ISecretService>(),
                                DIContainer.Instance.ResolveInternal<IAsymmetricCryptographyService>()))
                    );
                case nameof(ISecretService):
                case nameof(SecretService):
                    return (T) (object) (SecretServiceInstance ??
                                         (SecretServiceInstance = new SecretService()));
                case nameof(SigningService):
                case nameof(ISigningService):
                    // Building the signing service resolves the hash service first, so both are
                    // cached after this call.
                    return (T)(object)(SigningServiceInstance ?? 
                                       (SigningServiceInstance = new SigningService(
                                           DIContainer.Instance.ResolveInternal<IHashCalculationService>())));
                    
                case nameof(IHashCalculationService):
                case nameof(HashCalculationService):
                    return (T) (object) (
                        HashCalculationServiceInstance ?? 
                        (HashCalculationServiceInstance = new HashCalculationService()));
                case nameof(IAsymmetricCryptographyService):
                case nameof(AsymmetricCryptographyService):
                    return (T) (object) (
                        CryptographyServiceInstance ?? 
                        (CryptographyServiceInstance = new AsymmetricCryptographyService()));

                // Only the interface name is matched here. The diagnostic provider is tried first.
                // A FileNotFoundException falls back to the default provider, while any other
                // exception propagates and leaves the field null, so a later call tries again.
                case nameof(IConfigurationArgsProviderService):
                    if (ConfigurationArgsProviderServiceInstance == null)
                    {
                        try
                        {
                            ConfigurationArgsProviderServiceInstance = 
                                ConfigurationArgsProviderServiceFactory.CreateDiagnosticArgsProvider();

                        }
                        catch (FileNotFoundException)
                        {
                            ConfigurationArgsProviderServiceInstance = 
                                ConfigurationArgsProviderServiceFactory.CreateDefaultArgsProvider();
                        }
                    }
                    return (T)(object)ConfigurationArgsProviderServiceInstance;

                case nameof(IRouter):
                case nameof(AutomaticDesignRouterRPC):
                    // Not cached: every request gets a new router.
                    return (T)(object)new AutomaticDesignRouterRPC();

                case nameof(IIPCClientProvider<MADClient>):
                case nameof(RPCClientProvider):
                    return (T)(object)
                        (RpcClientProviderInstance ?? 
                         (RpcClientProviderInstance = new RPCClientProvider(
                             DIContainer.Instance.ResolveInternal<IAuthService>())));

                case nameof(IRoutingServiceProcessProvider):
                case nameof(RoutingServiceProcessProvider):
                    return (T)(object)
                        (RoutingServiceProviderInstance ?? 
                         (RoutingServiceProviderInstance = new RoutingServiceProcessProvider()));

                // Only the concrete class name is matched. Its handshake service is created here
                // directly rather than resolved.
                case nameof(RoutingServiceSessionProvider):
                    return (T)(object)
                        (SessionProviderInstance ?? 
                         (SessionProviderInstance = new RoutingServiceSessionProvider(new RPCHandShakeService())));

                // Unlike the other cases, this one obtains IAppServices from the container
                // argument rather than from DIContainer.Instance.
                case nameof(MADResultFactory):
                    return (T)(object)
                        (MADResultFactoryInstance ?? 
                         (MADResultFactoryInstance = new MADResultFactory(container.Resolve<IAppServices>())));
                default:
                    throw new ArgumentOutOfRangeException(nameof(T), $"Unable to resolve the type '{argType}'.");
            }
        }

        /// <summary>
        /// These are lazily filled caches. All are static, so they outlive any single container and
        /// are shared by every caller.
        /// </summary>
        private static IModuleInfo ModuleInfoInstance { get; set; }
        private static IAppServices ModuleServicesInstance { get; set; }
        private static IAuthService AuthServiceInstance { get; set; }
        private static ISecretService SecretServiceInstance { get; set; }
        private static ISigningService SigningServiceInstance { get; set; }
        private static IHashCalculationService HashCalculationServiceInstance { get; set; }
        private static IAsymmetricCryptographyService CryptographyServiceInstance { get; set; }
        private static IMADErrorCodeFactory ErrorCodeFactoryInstance { get; set; }
        private static IRoutingServiceProcessProvider RoutingServiceProviderInstance { get; set; }
        private static IConfigurationArgsProviderService ConfigurationArgsProviderServiceInstance { get; set; }
        private static MADResultFactory MADResultFactoryInstance { get; set; }
        private static RPCClientProvider RpcClientProviderInstance { get; set; }
        private static RoutingServiceSessionProvider SessionProviderInstance { get; set; }
    }
}

/*
 * Keeps one MADClient for the routing service process and rebuilds it on demand. GetClient creates
 * the client lazily from the current process's ConnectionInfo and the auth service. Reset drops
 * the cached client and can also have the process provider kill the service process, so the next
 * GetClient launches or reuses a process and connects again.
 */
using BelviLix.AutoDesign.API.Internal.Extensions;
using BelviLix.AutoDesign.API.Internal.Interfaces.Services;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.GRPC;
using BelviLix.AutoDesign.GRPC.Interfaces;

namespace BelviLix.AutoDesign.API.Internal.Services.RPC
{
    internal class RPCClientProvider : IIPCClientProvider<MADClient>
    {
        private readonly IAuthService _authService;
        private MADClient client;
        /// <summary>
        /// Resolved from the container when this object is constructed, so the process provider
        /// must be registered before that.
        /// </summary>
        private readonly IRoutingServiceProcessProvider _routingServiceProvider = DIContainer.Instance.ResolveInternal<IRoutingServiceProcessProvider>();
        private IRoutingServiceProcess rsProcess;

        public RPCClientProvider(IAuthService authService)
        {            
            _authService = authService;
        }

        public MADClient GetClient()
        {
            // Once created, the client is returned unchanged on later calls; only Reset forces a
            // new one.
            if (client == null)
            {
                rsProcess = _routingServiceProvider.GetRoutingServiceProcess();
                client = new MADClient(rsProcess.ConnectionInfo,_authService);
                
            }
            return client;
        }

        public void Reset(bool killProcess)
        {
            client = null;
            if (killProcess)
            {
                _routingServiceProvider.KillServiceProcess();
            }
        }
    }
}

/*
 * Runs the handshake with the routing service. ShakeHands first resets the shared
 * RPCClientProvider, optionally killing the service process, and then sends the request through a
 * freshly obtained client. Any reply other than a successful one becomes a FATAL
 * CLIENT_SERVER_HANDSHAKE_FAILED exception, built from the app's exception factory and text
 * resources.
 */
using System;
using System.Threading.Tasks;
using BelviLix.AutoDesign.API.Internal.Enum;
using BelviLix.AutoDesign.API.Internal.Extensions;
using BelviLix.AutoDesign.API.Internal.Interfaces.Services;
using BelviLix.AutoDesign.Common.Exceptions;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.GRPC;
using BelviLix.AutoDesign.GRPC.Common.Models;
using BelviLix.AutoDesign.GRPC.Interfaces;
using BelviLix.AutoDesign.GRPC.Models;

namespace BelviLix.AutoDesign.API.Internal.Services.RPC
{
    internal class RPCHandShakeService : IHandShakeService<HandshakeReplyData>
    {
        private IIPCClientProvider<MADClient> clientProvider = DIContainer.Instance.ResolveInternal<RPCClientProvider>();
        private IAppServices moduleServices = DIContainer.Instance.Resolve<IAppServices>();
        private static IRuntimeService runtimeService = DIContainer.Instance.Resolve<IRuntimeService>();

        public RPCHandShakeService() { }

        public async Task<HandshakeReplyData> ShakeHands(HandshakeRequestData requestData, bool killExisting)
        {
            // Reset has to come before GetClient: it clears the cached client, so GetClient
            // fetches the process again (launching it if needed) and builds a new client.
            clientProvider.Reset(killExisting);
            var replayData = await clientProvider.GetClient().Handshake(requestData);

            // A null reply and a reply with Success false both take this branch, since
            // null?.Success is not true.
            if (replayData?.Success != true)
            {
                var ec = ErrorCode.CLIENT_SERVER_HANDSHAKE_FAILED;
                throw moduleServices.ExceptionFactory.Create(Common.Enums.ErrorLevel.FATAL, ec, moduleServices.Resources.GetTextResource(ec), moduleServices.Resources.GetDeveloperMessage(ec), null);
            }
            
            return replayData;
        }
    }
}

/*
 * Wraps one handshake reply as a session. The constructor keeps the reply, takes the client from
 * RPCClientProvider and, for a successful reply, prepares a method invoke template with the app
 * identity, the granted token and the API version. MethodInvokeDataTemplate hands out copies of
 * that template. IsAlive probes the service with a Commit invoke carrying an empty JSON object,
 * and Dispose clears the stored state so that IsAlive reports false afterwards.
 */
using System;
using BelviLix.AutoDesign.API.Internal.Extensions;
using BelviLix.AutoDesign.API.Internal.Interfaces;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.GRPC;
using BelviLix.AutoDesign.GRPC.Common.Models;
using BelviLix.AutoDesign.GRPC.Models;

namespace BelviLix.AutoDesign.API.Internal.Services.RPC
{
    internal class RPCSession : IRoutingServiceSession<GRPC.Interfaces.IClient>
    {
        private HandshakeReplyData replyData;
        private MethodInvokeRequestData miRequestTemplate;
        private RPCClientProvider clientProvider = DIContainer.Instance.ResolveInternal<RPCClientProvider>();
        public RPCSession(HandshakeReplyData hsrd, DesignAppData dad, Version apiVersion)
        {
            if (hsrd is null)
                throw new ArgumentNullException(nameof(hsrd));

            replyData = hsrd;
            ServiceClient = clientProvider.GetClient();

            // No template is built for a failed reply, so MethodInvokeDataTemplate then returns an
            // empty request and IsAlive returns false.
            if (hsrd?.Success == true)
            {
                miRequestTemplate = new MethodInvokeRequestData()
                {
                    App = dad.AppId,
                    AuthorizationToken = hsrd.Token,
                    Culture = dad.Culture,
                    Key = dad.PublicKey,
                    Title = dad.Title,
                    APIVersion = apiVersion,
                };
            }
        }
        /// <summary>
        /// Parses SessionGUID on every read; after Dispose replyData is null, so reading this
        /// property then throws.
        /// </summary>
        public System.Guid SessionId => Guid.Parse(replyData.SessionGUID);

        /// <summary>
        /// Returns a clone, so callers can set Method and JSON without changing the shared
        /// template. Falls back to a new empty request when there is no template or Clone yields
        /// another type.
        /// </summary>
        public MethodInvokeRequestData MethodInvokeDataTemplate => miRequestTemplate?.Clone() as MethodInvokeRequestData ?? new MethodInvokeRequestData();
        public Version ServiceVersion => replyData.ServiceVersion;

        public bool IsAlive
        {
            get
            {
                if (replyData?.Success != true) return false;

                var miRequest = MethodInvokeDataTemplate;
                if (string.IsNullOrWhiteSpace(miRequest.AuthorizationToken)) return false;

                // Create test invoke request:
                miRequest.JSON = "{}";
                miRequest.Method = MADMethod.Commit.ToString("G");

                // Reading status.Result blocks the getter until the invoke finishes, so
                // IsCompleted is already true at the check; a faulted task throws from Result
                // instead of returning false.
                var status = ServiceClient.MethodInvoke(miRequest);
                var test = status.Result;
                if (status.IsCompleted && test.Success) return true;

                return false;
            }
        }

        public GRPC.Interfaces.IClient ServiceClient { get; }

        public void Dispose()
        {
            replyData = null;
            miRequestTemplate = null;
        }
    }
}

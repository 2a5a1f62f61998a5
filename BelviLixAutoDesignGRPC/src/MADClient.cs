/*
 * Copies caller request data into the generated gRPC messages, sends them and maps each reply back
 * to a plain reply object. The sessionGuid field links the two calls: Handshake writes it, and
 * MethodInvoke reads it. A method invocation made before any successful handshake therefore goes
 * out with an empty session.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BelviLix.AutoDesign.GRPC.Common.Models;
using BelviLix.AutoDesign.GRPC.Common.Utils;
using BelviLix.AutoDesign.GRPC.Interfaces;
using BelviLix.AutoDesign.GRPC.Models;
using Grpc.Core;
using Grpc.Net.Client;

namespace BelviLix.AutoDesign.GRPC
{
    /// <summary>
    /// gRPC client of the local routing service. Every request is signed and its payload encrypted by the auth service
    /// before it is sent; the session of the last successful handshake is used for method invocations. A call that
    /// fails on the transport (service gone, call cancelled) gives an unsuccessful reply instead of an exception.
    /// </summary>
    public class MADClient : IClient
    {
        /// <summary>
        /// May be null. The null-conditional calls then send the request without signing or
        /// encryption.
        /// </summary>
        private readonly IAuthService authService;
        private readonly MADService.MADServiceClient client;
        /// <summary>
        /// Empty until a handshake succeeds. Each later successful handshake replaces it, and a
        /// failed one leaves it unchanged.
        /// </summary>
        private string sessionGuid = string.Empty;

        /// <param name="connectionInfo">Address of the service, e.g. http://127.0.0.1:50051.</param>
        public MADClient(string connectionInfo, IAuthService authService)
        {
            // An empty address also throws ArgumentNullException, not only a null one.
            if (string.IsNullOrEmpty(connectionInfo))
                throw new ArgumentNullException(nameof(connectionInfo));

            this.authService = authService;
            // The channel is created once and kept for the client's whole lifetime.
            client = new MADService.MADServiceClient(GrpcChannel.ForAddress(connectionInfo));
        }

        public async Task<HandshakeReplyData> Handshake(HandshakeRequestData requestData)
        {
            if (requestData is null)
                throw new ArgumentNullException(nameof(requestData));

            // Null strings become empty because generated protobuf string setters throw on null.
            // Each request gets a fresh UTC timestamp in round-trip format and a new 32-hex-digit
            // nonce.
            var request = new MADGRPCHandshakeRequest
            {
                App = requestData.App ?? string.Empty,
                Key = requestData.Key ?? string.Empty,
                Version = requestData.APIVersion.ToMessageText(),
                Culture = requestData.Culture ?? string.Empty,
                Title = requestData.Title ?? string.Empty,
                Json = requestData.PayloadJSON ?? string.Empty,
                Timestamp = GRPCRequestUtils.CreateTimestamp(),
                Nonce = GRPCRequestUtils.CreateNonce(),
            };

            // Signing runs before encryption, and both act on the same request object before it is
            // sent.
            authService?.SignRequest(request);
            authService?.CryptPayload(request);

            try
            {
                // Only RpcException is caught, so any other exception from the call reaches the
                // caller.
                MADGRPCHandshakeReply reply = await client.HandshakeAsync(request);
                // The session is stored only on success, so a rejected handshake keeps the
                // previous session for later invocations.
                if (reply.Success)
                    sessionGuid = reply.SessionGuid;

                // ServiceVersion becomes null when the service sends an empty or unreadable
                // version text.
                return new HandshakeReplyData
                {
                    Success = reply.Success,
                    Token = reply.Token,
                    SessionGUID = reply.SessionGuid,
                    ServiceVersion = GRPCRequestUtils.ParseVersion(reply.ServiceVersion),
                    ErrorCode = reply.ErrorCode,
                    FriendlyMessage = reply.FriendlyMessage,
                    DeveloperMessage = reply.DeveloperMessage,
                };
            }
            catch (RpcException e)
            {
                // For example, an unreachable service gives StatusCode.Unavailable and so the code
                // "E_GRPC_UNAVAILABLE".
                return new HandshakeReplyData { Success = false, ErrorCode = GetErrorCode(e), DeveloperMessage = e.Status.Detail };
            }
        }

        public async Task<MethodInvokeReplyData> MethodInvoke(MethodInvokeRequestData requestData, CancellationToken cancellationToken = default)
        {
            if (requestData is null)
                throw new ArgumentNullException(nameof(requestData));

            // SessionGuid comes from the last successful handshake and is empty if none has
            // succeeded.
            var request = new MADGRPCRequest
            {
                App = requestData.App ?? string.Empty,
                Key = requestData.Key ?? string.Empty,
                Version = requestData.APIVersion.ToMessageText(),
                Culture = requestData.Culture ?? string.Empty,
                Title = requestData.Title ?? string.Empty,
                SessionGuid = sessionGuid,
                Token = requestData.AuthorizationToken ?? string.Empty,
                Method = requestData.Method ?? string.Empty,
                Json = requestData.JSON ?? string.Empty,
                Timestamp = GRPCRequestUtils.CreateTimestamp(),
                Nonce = GRPCRequestUtils.CreateNonce(),
            };

            authService?.SignRequest(request);
            authService?.CryptPayload(request);

            try
            {
                // A cancelled token ends the call with an RpcException of status Cancelled, which
                // the catch below turns into "E_GRPC_CANCELLED".
                MADGRPCReply reply = await client.MethodInvokeAsync(request, cancellationToken: cancellationToken);
                return new MethodInvokeReplyData
                {
                    Success = reply.Success,
                    JSON = reply.Json,
                    ErrorCode = reply.ErrorCode,
                    FriendlyMessage = reply.FriendlyMessage,
                    DeveloperMessage = reply.DeveloperMessage,
                };
            }
            catch (RpcException e)
            {
                return new MethodInvokeReplyData { Success = false, ErrorCode = GetErrorCode(e), DeveloperMessage = e.Status.Detail };
            }
        }

        private static string GetErrorCode(RpcException e)
        {
            // "G" gives the enum member name, so DeadlineExceeded becomes
            // "E_GRPC_DEADLINEEXCEEDED".
            return "E_GRPC_" + e.StatusCode.ToString("G").ToUpperInvariant();
        }
    }
}

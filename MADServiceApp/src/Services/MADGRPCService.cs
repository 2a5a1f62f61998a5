using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Factories;
using BelviLix.AutoDesign.Common.Utils;
using BelviLix.AutoDesign.GRPC;
using BelviLix.AutoDesign.GRPC.Common.Models;
using BelviLix.AutoDesign.Logic.Interfaces.Services;
using Grpc.Core;

namespace BelviLix.AutoDesign.ServiceApp.Services
{
    /// <summary>
    /// The gRPC service of the routing service program. A handshake with a readable payload opens a session; a method
    /// invocation with the session's token runs the method: Commit answers "{}" (the client's liveness ping), every
    /// routing method hands its JSON to the router (one routing at a time), which answers with the result JSON
    /// (an error result where the routing fails). Payloads are read as plain JSON: an encrypted payload needs the key
    /// pair of the product, which this build does not hold, and is refused. Signatures are not checked: the service
    /// holds no client secrets.
    /// </summary>
    public class MADGRPCService : MADService.MADServiceBase
    {
        private const string ModuleAbbreviation = "SRV";
        private static readonly SemaphoreSlim routingLock = new SemaphoreSlim(1, 1);
        private static readonly MADErrorCodeFactory errorCodes = new MADErrorCodeFactory(null);

        private readonly IAutomaticDesignRouter router;
        private readonly SessionService sessions;

        public MADGRPCService(IAutomaticDesignRouter router, SessionService sessions)
        {
            this.router = router;
            this.sessions = sessions;
        }

        public override Task<MADGRPCHandshakeReply> Handshake(MADGRPCHandshakeRequest request, ServerCallContext context)
        {
            if (string.IsNullOrWhiteSpace(request.App) || string.IsNullOrWhiteSpace(request.Key) || string.IsNullOrWhiteSpace(request.Json))
                return Task.FromResult(HandshakeError("HANDSHAKE_INVALID", "The handshake lacks the application, its key or the payload."));

            HandshakeRequestPayload payload;
            try
            {
                payload = SerializationUtils.DeserializeFromJSONUsingDataContracts<HandshakeRequestPayload>(request.Json);
            }
            catch (Exception e)
            {
                return Task.FromResult(HandshakeError("HANDSHAKE_PAYLOAD_INVALID", "The handshake payload is not readable JSON (an encrypted payload needs the product's key pair, which this service does not hold): " + e.Message));
            }
            if (payload?.DesignApp == null || payload.MADAPI == null)
                return Task.FromResult(HandshakeError("HANDSHAKE_PAYLOAD_INVALID", "The handshake payload lacks the design application or the API data."));

            SessionService.Session session = sessions.Open(request.App, request.Key);
            return Task.FromResult(new MADGRPCHandshakeReply
            {
                Success = true,
                Token = session.Token,
                SessionGuid = session.SessionGuid,
                ServiceVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString(),
            });
        }

        public override async Task<MADGRPCReply> MethodInvoke(MADGRPCRequest request, ServerCallContext context)
        {
            if (!sessions.IsValid(request.SessionGuid, request.Token, request.App, request.Key))
                return Error("SESSION_INVALID", "No session with this GUID and token is open for this application.");

            if (!Enum.TryParse(request.Method, false, out MADMethod method))
                return Error("METHOD_UNKNOWN", $"Unknown method '{request.Method}'.");

            if (method == MADMethod.Commit)
                return new MADGRPCReply { Success = true, Json = "{}" };

            await routingLock.WaitAsync(context.CancellationToken);
            try
            {
                string resultJson = await Task.Run(() => router.RunRoutingSerialized(request.Json));
                return new MADGRPCReply { Success = true, Json = resultJson ?? string.Empty };
            }
            catch (Exception e)
            {
                return Error("ROUTING_FAILED", e.ToString());
            }
            finally
            {
                routingLock.Release();
            }
        }

        private static MADGRPCHandshakeReply HandshakeError(string code, string message)
        {
            return new MADGRPCHandshakeReply { Success = false, ErrorCode = errorCodes.Create(ErrorLevel.ERROR, ModuleAbbreviation, code), DeveloperMessage = message };
        }

        private static MADGRPCReply Error(string code, string message)
        {
            return new MADGRPCReply { Success = false, ErrorCode = errorCodes.Create(ErrorLevel.ERROR, ModuleAbbreviation, code), DeveloperMessage = message };
        }
    }
}

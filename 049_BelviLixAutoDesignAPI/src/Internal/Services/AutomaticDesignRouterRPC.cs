/*
 * Sends one automatic design request to a separate service over an RPC session and turns the reply
 * into a result. CallRouting gets a live session from the shared session provider, serializes the
 * parameter to JSON and invokes a named remote method. While that call runs, a guard watches the
 * session, and if the guard reports the session dead, the pending call is cancelled. Each failure
 * the method checks for becomes an error code through the base class's GetErrorResult.
 */
using BelviLix.AutoDesign.API.Internal.Extensions;
using BelviLix.AutoDesign.API.Internal.Interfaces;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.GRPC.Common.Models;
using BelviLix.AutoDesign.GRPC.Interfaces;
using BelviLix.AutoDesign.GRPC.Models;
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Utils;
using System.Threading;
using System.Threading.Tasks;

namespace BelviLix.AutoDesign.API.Internal.Services
{
    internal class AutomaticDesignRouterRPC : RouterBase
    {
        /// <summary>
        /// Resolved from the container once, when the router instance is constructed, so every call
        /// on this instance shares the same provider.
        /// </summary>
        private RoutingServiceSessionProvider sessionProvider = DIContainer.Instance.ResolveInternal<RoutingServiceSessionProvider>();

        protected override async Task<IMADResult> CallRouting(IMADParameter parameter)
        {
            IRoutingServiceSession<IClient> session = await sessionProvider?.GetSession(true);
            // A null or dead session yields SERVICE_SESSION_INVALID before anything is serialized.
            if (session != null && session.IsAlive)
            {
                string serializedData = SerializationUtils.SerializeToJSONUsingDataContracts(parameter);
                // A null or empty JSON string from serialization skips the remote call and is
                // reported as PARAMETER_DESERIALIZATION_FAILED.
                if (string.IsNullOrEmpty(serializedData) == false)
                {
                    bool serviceDeceased = false;
                    CancellationTokenSource cancellation = new CancellationTokenSource();

                    MethodInvokeRequestData data = session.MethodInvokeDataTemplate;
                    data.JSON = serializedData;
                    // The remote method name is the member name (format "G") of the method enum
                    // mapped from the parameter's design domain.
                    data.Method = parameter.Options.DesignDomain.ToMADMethod().ToString("G");

                    MethodInvokeReplyData reply = null;
                    using (IsAliveGuard isAliveGuard = new IsAliveGuard(session, 5000))
                    {
                        // The flag and the cancellation together separate a hang from an ordinary
                        // failure: cancelling the token ends the awaited MethodInvoke, and the
                        // flag records why it ended.
                        isAliveGuard.Deceased += (object sender, System.EventArgs args) =>
                        {
                            serviceDeceased = true;
                            cancellation.Cancel();
                        };
                        reply = await session.ServiceClient.MethodInvoke(data, cancellation.Token);
                    }

                    // A reply marked successful is still rejected if the guard fired, so a result
                    // is deserialized only when both conditions hold. The error order below is: a
                    // dead session first, then the reply's own error, then OPERATION_FAILED when
                    // no reply came back.
                    if (reply?.Success == true && serviceDeceased == false)
                    {
                        return SerializationUtils.DeserializeFromJSONUsingDataContracts<MADResult>(reply.JSON);
                    }
                    else
                    {
                        if (serviceDeceased == true)
                        {
                            return GetErrorResult(Enum.ErrorCode.SERVICE_SESSION_DECEASED);
                        }
                        else if (reply != null)
                        {
                            return GetErrorResult(reply);
                        }
                        else
                        {
                            return GetErrorResult(Enum.ErrorCode.OPERATION_FAILED);
                        }
                    }
                }
                else
                {
                    return GetErrorResult(Enum.ErrorCode.PARAMETER_DESERIALIZATION_FAILED);
                }
            }
            else
            {
                return GetErrorResult(Enum.ErrorCode.SERVICE_SESSION_INVALID);
            }
        }
    }
}

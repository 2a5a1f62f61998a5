/*
 * Manages the local routing service process and the single session with it.
 * RoutingServiceProcessProvider launches the process when none is alive, replaces a dead one, and
 * disposes the current one when the host process exits. RoutingServiceSessionProvider needs
 * GlobalInit to run first: it builds the static handshake request from the design app and API data
 * and registers the secret used to sign requests. GetSession then runs a handshake through the
 * injected service whenever the current session is missing or no longer alive. ClearSession
 * decides whether the next handshake also kills the service process.
 */
using System;
using System.Threading.Tasks;
using BelviLix.AutoDesign.API.Internal.Enum;
using BelviLix.AutoDesign.API.Internal.Extensions;
using BelviLix.AutoDesign.API.Internal.Interfaces;
using BelviLix.AutoDesign.API.Internal.Interfaces.Services;
using BelviLix.AutoDesign.API.Internal.Services.RPC;
using BelviLix.AutoDesign.Common.Exceptions;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Interfaces.Services.Auth;
using BelviLix.AutoDesign.Common.Interfaces.Services.Cryptography;
using BelviLix.AutoDesign.Common.Models.Auth;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.Common.Utils;
using BelviLix.AutoDesign.GRPC;
using BelviLix.AutoDesign.GRPC.Common.Models;
using BelviLix.AutoDesign.GRPC.Interfaces;
using BelviLix.AutoDesign.GRPC.Models;
using BelviLix.AutoDesign.Launcher.Services;

namespace BelviLix.AutoDesign.API.Internal.Services
{
    public class RoutingServiceProcessProvider : IRoutingServiceProcessProvider
    {
        private IRoutingServiceProcess _service;
        private IAppServices moduleServices = DIContainer.Instance.Resolve<IAppServices>();

        public RoutingServiceProcessProvider()
        {
            try
            {
                // Makes sure a launched service is disposed when the host process exits; catching
                // SecurityException lets construction succeed where subscribing to the event is
                // not permitted.
                AppDomain.CurrentDomain.ProcessExit += (sender, args) => _service?.Dispose();
            }
            catch (System.Security.SecurityException)
            {
            }
        }

        public IRoutingServiceProcess GetRoutingServiceProcess()
        {
            // A null or dead service is disposed and replaced; a live one is returned unchanged.
            if (_service?.IsAlive != true)
            {
                _service?.Dispose();
                try
                {
                    _service = ServiceLauncher.LaunchLocalRoutingService();
                    if (_service == null) throw new NullReferenceException("Launched service is null.");
                }
                catch (MADException)
                {
                    // MADException passes through unwrapped. Any other failure, including a null
                    // launch result, becomes a FATAL SERVICE_LAUNCH_FAILED exception with the
                    // original as inner exception.
                    throw;
                }
                catch (Exception e)
                {
                    var ec = ErrorCode.SERVICE_LAUNCH_FAILED;
                    throw moduleServices.ExceptionFactory.Create(Common.Enums.ErrorLevel.FATAL, ec, moduleServices.Resources.GetTextResource(ec), moduleServices.Resources.GetDeveloperMessage(ec), e);
                }
            }

            return _service;
        }

        /// <summary>
        /// Only a live service is disposed, but the reference is always cleared, so the next
        /// GetRoutingServiceProcess call launches a new one.
        /// </summary>
        public void KillServiceProcess()
        {
            if (_service?.IsAlive == true)
            {
                _service.Dispose();
            }

            _service = null;
        }
    }

    /// <summary>
    /// Handles single session with processing service. If no session, creates new session upon first request. Subsequent call will use same session if session alive.
    /// </summary>
    internal class RoutingServiceSessionProvider : IRoutingServiceSessionProvider<IClient>
    {
        /// <summary>
        /// Starts true, so the first handshake resets the client and kills any running service
        /// process; ClearSession sets the value used by later handshakes.
        /// </summary>
        private bool hardClear = true;
        private IHandShakeService<HandshakeReplyData> handShaker;
        private IRoutingServiceSession<IClient> session;
        /// <summary>
        /// Static and set only by GlobalInit, so all instances share it; GlobalInit has to run
        /// before GetSession reads these fields.
        /// </summary>
        private static DesignAppData designAppData;
        private static MADAPIData madApiData;
        private static HandshakeRequestPayload payload;
        private static HandshakeRequestData requestData;

        public static void GlobalInit(MADAPIData mad, DesignAppData dad, string pkey)
        {
            madApiData = mad;
            designAppData = dad;

            payload = new HandshakeRequestPayload { DesignApp = designAppData, MADAPI = madApiData };

            var payloadJson = SerializationUtils.SerializeToJSONUsingDataContracts(payload);

            requestData = new HandshakeRequestData
            {
                App = designAppData.AppId,
                Key = designAppData.PublicKey,
                APIVersion = madApiData.Version,
                Culture = designAppData.Culture,
                Title = designAppData.Title,
                PayloadJSON = payloadJson
            };

            // Registers the secret under AppId and PublicKey, the same pair that
            // RPCAuthService.SignRequest looks up through the request's App and Key.
            DIContainer.Instance.ResolveInternal<ISecretService>().AddSecret(new ClientSecret { AppId = dad.AppId, AppKey = dad.PublicKey, Secret = pkey });

        }

        public RoutingServiceSessionProvider(IHandShakeService<HandshakeReplyData> hss)
        {
            handShaker = hss;
        }

        /// <summary>
        /// With create false, returns the current session, which may be null or dead. With create
        /// true and no live session, a new handshake runs and a new RPCSession replaces the old
        /// one. If the handshake fails, ShakeHands throws and the session field is left unchanged.
        /// </summary>
        public async Task<IRoutingServiceSession<IClient>> GetSession(bool create = true)
        {            
            if (create && session?.IsAlive != true)
            {                      
                var replayData = await handShaker.ShakeHands(requestData, hardClear);
                session = new RPCSession(replayData, designAppData, madApiData.Version);
            }

            return session;
        }

        /// <summary>
        /// Disposing a live session makes its IsAlive false, so the next GetSession runs a new
        /// handshake. The hardClear value set here stays in effect for every handshake until
        /// ClearSession is called again.
        /// </summary>
        public void ClearSession(bool ceaseServiceApp)
        {
            if (session?.IsAlive == true)
            {
                session.Dispose();
            }

            hardClear = ceaseServiceApp;
        }
    }
}

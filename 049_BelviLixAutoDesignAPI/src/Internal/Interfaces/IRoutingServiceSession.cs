/*
 * Contract for a disposable session with a routing service, exposing its identifier, service
 * version, typed client and method-invocation request data.
 */
using System;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.GRPC.Models;

namespace BelviLix.AutoDesign.API.Internal.Interfaces
{
	internal interface IRoutingServiceSession<TClient> : IDisposable, IAlive where TClient : class
	{
		public Guid SessionId { get; }
		public MethodInvokeRequestData MethodInvokeDataTemplate { get; }
		public Version ServiceVersion { get; }
		public TClient ServiceClient { get; }
	}
}

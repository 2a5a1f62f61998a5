/*
 * Supplies the routing service process and a call to kill that process.
 */
using BelviLix.AutoDesign.Common.Interfaces.Services;

namespace BelviLix.AutoDesign.API.Internal.Interfaces.Services
{
	public interface IRoutingServiceProcessProvider
	{
		public IRoutingServiceProcess GetRoutingServiceProcess();
		public void KillServiceProcess();
	}
}

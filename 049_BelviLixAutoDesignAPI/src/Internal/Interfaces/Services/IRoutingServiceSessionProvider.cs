/*
 * Gets a routing service session asynchronously, with create defaulting to true, and clears
 * sessions with a ceaseServiceApp flag.
 */
using System.Threading.Tasks;

namespace BelviLix.AutoDesign.API.Internal.Interfaces.Services;
internal interface IRoutingServiceSessionProvider<TClient> where TClient : class
{
	public Task<IRoutingServiceSession<TClient>> GetSession(bool create = true);
	public void ClearSession(bool ceaseServiceApp);
}

/*
 * Declares an asynchronous handshake that takes request data and a killExisting flag and returns a
 * TReply.
 */
using System.Threading.Tasks;
using BelviLix.AutoDesign.GRPC.Models;

namespace BelviLix.AutoDesign.API.Internal.Interfaces.Services
{
	internal interface IHandShakeService<TReply>
	{
		public Task<TReply> ShakeHands(HandshakeRequestData requestData, bool killExisting);
	}
}

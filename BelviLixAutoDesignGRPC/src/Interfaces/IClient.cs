using System.Threading;
using System.Threading.Tasks;
using BelviLix.AutoDesign.GRPC.Common.Models;
using BelviLix.AutoDesign.GRPC.Models;

namespace BelviLix.AutoDesign.GRPC.Interfaces
{
    /// <summary>
    /// Client of the routing service: a handshake opens the session, method invocations run within it.
    /// </summary>
    public interface IClient
    {
        Task<HandshakeReplyData> Handshake(HandshakeRequestData requestData);

        Task<MethodInvokeReplyData> MethodInvoke(MethodInvokeRequestData requestData, CancellationToken cancellationToken = default);
    }
}

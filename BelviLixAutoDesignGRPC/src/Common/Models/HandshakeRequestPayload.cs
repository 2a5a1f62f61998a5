using System.Runtime.Serialization;

namespace BelviLix.AutoDesign.GRPC.Common.Models
{
    /// <summary>
    /// Payload (JSON) of a handshake request.
    /// </summary>
    [DataContract]
    public class HandshakeRequestPayload
    {
        [DataMember] public DesignAppData DesignApp { get; set; }
        [DataMember] public MADAPIData MADAPI { get; set; }
    }
}

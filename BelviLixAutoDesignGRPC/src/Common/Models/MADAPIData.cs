using System;
using System.Runtime.Serialization;

namespace BelviLix.AutoDesign.GRPC.Common.Models
{
    /// <summary>
    /// The AutoDesign API instance (its process and session), as told to the service at handshake.
    /// </summary>
    [DataContract]
    public class MADAPIData
    {
        [DataMember] public string BelviLixUserId { get; set; }
        [DataMember] public int ProcessId { get; set; }
        [DataMember] public string SessionId { get; set; }
        [DataMember] public Version Version { get; set; }
    }
}

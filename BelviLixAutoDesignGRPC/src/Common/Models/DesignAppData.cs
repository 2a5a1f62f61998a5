using System;
using System.Runtime.Serialization;

namespace BelviLix.AutoDesign.GRPC.Common.Models
{
    /// <summary>
    /// The design application (and its platform) that uses the AutoDesign API, as told to the service at handshake.
    /// </summary>
    [DataContract]
    public class DesignAppData
    {
        [DataMember] public string AppId { get; set; }
        [DataMember] public string PublicKey { get; set; }
        [DataMember] public Version Version { get; set; }
        [DataMember] public string PlatformType { get; set; }
        [DataMember] public Version PlatformVersion { get; set; }
        [DataMember] public string SessionId { get; set; }
        [DataMember] public string UserId { get; set; }
        [DataMember] public string Culture { get; set; }
        [DataMember] public string Title { get; set; }
    }
}

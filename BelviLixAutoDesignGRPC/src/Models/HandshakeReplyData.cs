using System;

namespace BelviLix.AutoDesign.GRPC.Models
{
    /// <summary>
    /// Reply of the routing service to a handshake: the session and the token that authorizes its method invocations.
    /// </summary>
    public class HandshakeReplyData
    {
        public bool Success { get; set; }
        public string Token { get; set; }
        public string SessionGUID { get; set; }
        public Version ServiceVersion { get; set; }
        public string ErrorCode { get; set; }
        public string FriendlyMessage { get; set; }
        public string DeveloperMessage { get; set; }
    }
}

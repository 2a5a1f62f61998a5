using System;

namespace BelviLix.AutoDesign.GRPC.Models
{
    /// <summary>
    /// Data of the handshake that opens a session with the routing service.
    /// </summary>
    public class HandshakeRequestData
    {
        public string App { get; set; }
        public string Key { get; set; }
        public Version APIVersion { get; set; }
        public string Culture { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// JSON of the <see cref="Common.Models.HandshakeRequestPayload"/>.
        /// </summary>
        public string PayloadJSON { get; set; }
    }
}

using System;

namespace BelviLix.AutoDesign.GRPC.Models
{
    /// <summary>
    /// A method invocation within a session: the method name (<see cref="Common.Enums.MADMethod"/>) and its JSON.
    /// </summary>
    public class MethodInvokeRequestData : ICloneable
    {
        public string App { get; set; }
        public string Key { get; set; }
        public string AuthorizationToken { get; set; }
        public string Culture { get; set; }
        public string Title { get; set; }
        public Version APIVersion { get; set; }
        public string Method { get; set; }
        public string JSON { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

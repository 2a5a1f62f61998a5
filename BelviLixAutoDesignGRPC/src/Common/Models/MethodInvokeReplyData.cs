namespace BelviLix.AutoDesign.GRPC.Common.Models
{
    /// <summary>
    /// Reply of the routing service to a method invocation: the result JSON, or the error of a failed invocation.
    /// </summary>
    public class MethodInvokeReplyData
    {
        public bool Success { get; set; }
        public string JSON { get; set; }
        public string ErrorCode { get; set; }
        public string FriendlyMessage { get; set; }
        public string DeveloperMessage { get; set; }
    }
}

using System.Runtime.Serialization;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;

namespace BelviLix.AutoDesign.Models.Data.Result
{
    /// <summary>
    /// ErrorCode and FriendlyMessage start as "N/A" only when built in code. DeveloperMessage
    /// starts null and, with EmitDefaultValue true, is written as null rather than omitted.
    /// </summary>
    [DataContract(Name = "Error", Namespace = "")]
    public class Error : IError
    {
        /// <summary>
        /// Error code/identifier
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired = true, Name = "ErrorCode")]
        public string ErrorCode { get; set; } = "N/A";

        /// <summary>
        /// Error message to be shown to the users. Should contain no technical details and can be localized by the client.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired = true, Name = "FriendlyMessage")]
        public string FriendlyMessage { get; set; } = "N/A";

        /// <summary>
        /// Error message for developers. May contain technical information and should not be presented to users directly.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired = true, Name = "DeveloperMessage")]
        public string DeveloperMessage { get; set; }
    }
}

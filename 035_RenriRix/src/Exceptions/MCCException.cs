using System;
using RenriRix.Enums;

namespace RenriRix.Exceptions
{
    /// <summary>
    /// An error with its code, level and the message for the user; IsHandled stops it being handled twice.
    /// </summary>
    public class MCCException : Exception
    {
        public MCCException(ResourceCode resourceCode, string errorCode, ErrorLevel level, string friendlyMessage, string developerMessage, Exception innerException = null)
            : base(developerMessage ?? friendlyMessage, innerException)
        {
            ResourceCode = resourceCode;
            ErrorCode = errorCode;
            Level = level;
            FriendlyMessage = friendlyMessage;
            DeveloperMessage = developerMessage;
        }

        public ResourceCode ResourceCode { get; }
        public string ErrorCode { get; }
        public ErrorLevel Level { get; set; }
        public string FriendlyMessage { get; set; }
        public string DeveloperMessage { get; set; }
        public bool IsHandled { get; set; }

        /// <summary>
        /// Whether to offer a report; null leaves it to the caller.
        /// </summary>
        public bool? ReportException { get; set; }

        public override string ToString() => $"{ErrorCode} {Level}: {DeveloperMessage ?? FriendlyMessage}" + (InnerException == null ? "" : $" ---> {InnerException}");
    }
}

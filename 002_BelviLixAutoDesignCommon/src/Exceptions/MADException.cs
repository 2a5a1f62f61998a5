/*
 * Carries an AutoDesign error as a level, an error code, a friendly text for users and a developer
 * text. Error handlers track their progress on it through four handling-step statuses and the
 * IsHandled flag, which starts false.
 */
using System;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Interfaces.Exceptions;

namespace BelviLix.AutoDesign.Common.Exceptions
{
    /// <summary>
    /// Exception of the AutoDesign modules. Every handling step starts as Ready.
    /// </summary>
    public class MADException : Exception, IMADException
    {
        public MADException(ErrorLevel level, string errorCode, string friendlyMessage, string developerMessage, Exception innerException = null)
            : base(developerMessage ?? friendlyMessage, innerException)
        {
            Level = level;
            ErrorCode = errorCode;
            FriendlyMessage = friendlyMessage;
            DeveloperMessage = developerMessage;
        }

        public bool IsHandled { get; set; }
        public HandleErrorStatus LogExceptionStatus { get; set; } = HandleErrorStatus.Ready;
        public HandleErrorStatus ShowExceptionStatus { get; set; } = HandleErrorStatus.Ready;
        public HandleErrorStatus SendTelemetryExceptionStatus { get; set; } = HandleErrorStatus.Ready;
        public HandleErrorStatus ReportExceptionStatus { get; set; } = HandleErrorStatus.Ready;
        public ErrorLevel Level { get; set; }
        public string ErrorCode { get; set; }
        public string FriendlyMessage { get; set; }
        public string DeveloperMessage { get; set; }

        public override string ToString()
        {
            // Level:G writes the level's enum name, and the inner exception's own ToString is
            // added after " INNER:" only when an inner exception exists.
            return $"{ErrorCode} ({Level:G}): {FriendlyMessage} {DeveloperMessage}" +
                (InnerException != null ? $" INNER: {InnerException}" : string.Empty);
        }
    }
}

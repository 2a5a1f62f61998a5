using BelviLix.AutoDesign.Common.Enums;

namespace BelviLix.AutoDesign.Common.Interfaces.Exceptions
{
    /// <summary>
    /// An error of the AutoDesign modules with the state of each of its handling steps.
    /// </summary>
    public interface IMADException
    {
        bool IsHandled { get; set; }
        HandleErrorStatus LogExceptionStatus { get; set; }
        HandleErrorStatus ShowExceptionStatus { get; set; }
        HandleErrorStatus SendTelemetryExceptionStatus { get; set; }
        HandleErrorStatus ReportExceptionStatus { get; set; }
        ErrorLevel Level { get; set; }
        string ErrorCode { get; set; }
        string FriendlyMessage { get; set; }
        string DeveloperMessage { get; set; }
    }
}

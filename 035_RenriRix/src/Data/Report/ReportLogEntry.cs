/*
 * One report log line: code, level, time, developer and user texts, and a tracking code.
 */
using System;
using RenriRix.Enums;

namespace RenriRix.Data.Report
{
    /// <summary>
    /// One logged message of the session.
    /// </summary>
    public class ReportLogEntry
    {
        public string ErrorCode { get; set; }
        public ErrorLevel ErrorLevel { get; set; }
        public DateTime Timestamp { get; set; }
        public string Message { get; set; }
        public string FriendlyMessage { get; set; }
        /// <summary>
        /// A Guid, unlike ReportMeta's string.
        /// </summary>
        public Guid TrackingCode { get; set; }
    }
}

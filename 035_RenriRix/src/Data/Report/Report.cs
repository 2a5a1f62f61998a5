/*
 * A support report: the sender's name, its metadata and session data, plus a data file path and an
 * encrypted form of the data. Meta and Data are get-only and created with the report, so they are
 * never null and are filled in place rather than replaced.
 */
using System;
using System.Collections.Generic;
using RenriRix.Enums;

namespace RenriRix.Data.Report
{
    /// <summary>
    /// A report to support: who sends it, what it is about, and the session data.
    /// </summary>
    public class Report
    {
        public string UserName { get; set; }
        public ReportMeta Meta { get; } = new ReportMeta();
        public ReportData Data { get; } = new ReportData();
        public string DataFilePath { get; set; }
        public string EncryptedData { get; set; }
    }

    public class ReportMeta
    {
        public ReportType Type { get; set; }
        public DateTime TimestampLocal { get; set; }
        public DateTime TimestampUtc { get; set; }
        public string TrackingCode { get; set; }
        public string Message { get; set; }
        public System.Version ControllerVersion { get; set; }
        public string PublicKeyHash { get; set; }
    }

    public class ReportData
    {
        public string BelviLixUserIdHash { get; set; }
        /// <summary>
        /// Application, BelviLix and Platform share one type, and each carries its own AppType.
        /// </summary>
        public ReportApplicationInfo Application { get; set; }
        public ReportApplicationInfo BelviLix { get; set; }
        public ReportApplicationInfo Platform { get; set; }
        public OperatingSystemInfo OperatingSystem { get; set; }
        public HardwareInfo Hardware { get; set; }
        public ReportLogEntry LastShownError { get; set; }
        public string LastShownErrorCode { get; set; }
        /// <summary>
        /// Nullable, so this may stay unset while the error code string is filled.
        /// </summary>
        public ResourceCode? LastShownErrorResCode { get; set; }
        public string LastShownTimeUtc { get; set; }
        public string LastShownTimeLocal { get; set; }
        public List<ReportLogEntry> Logs { get; set; }
    }
}

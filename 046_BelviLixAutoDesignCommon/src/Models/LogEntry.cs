using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using System;

namespace BelviLix.AutoDesign.Common.Models
{
  /// <summary>
  /// A basic application level log entry.
  /// </summary>
  public class LogEntry : ILogEntry
  {
    /// <summary>
    /// Timestamp for the log entry.
    /// </summary>
    public DateTime Timestamp { get; set; }
    /// <summary>
    /// Level for the log entry (how important the log message is)
    /// </summary>
    public ErrorLevel Level { get; set; }
    /// <summary>
    /// Log code (that can be possibly be localized, to be written in log as a human-readable string)
    /// </summary>
    public string Code { get; set; }
    /// <summary>
    /// Message for the log entry.
    /// </summary>
    public string Message { get; set; }
  }
}

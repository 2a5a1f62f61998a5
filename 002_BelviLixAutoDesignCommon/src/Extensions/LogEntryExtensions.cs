using BelviLix.AutoDesign.Common.Interfaces.Models;

namespace BelviLix.AutoDesign.Common.Extensions
{
    /// <summary>
    /// Extension methods of log entries.
    /// </summary>
    public static class LogEntryExtensions
    {
        /// <summary>
        /// One log file line: UTC time stamp, level, code and message.
        /// </summary>
        public static string ToLogString(this ILogEntry entry)
        {
            if (entry == null) return null;
            return $"{entry.Timestamp:yyyy-MM-ddTHH:mm:ss.fffZ} [{entry.Level:G}] {entry.Code}: {entry.Message}";
        }
    }
}

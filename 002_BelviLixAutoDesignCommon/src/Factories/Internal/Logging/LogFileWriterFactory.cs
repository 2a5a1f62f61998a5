using BelviLix.AutoDesign.Common.Interfaces.Services.Logging;
using BelviLix.AutoDesign.Common.Services;

namespace BelviLix.AutoDesign.Common.Factories.Internal.Logging
{
    /// <summary>
    /// Log file writers. The application sets LogFile; the primary writer of that file is created once
    /// and shared.
    /// </summary>
    public static class LogFileWriterFactory
    {
        private static readonly object lockPrimary = new object();
        private static LogFileWriter primaryWriter;

        /// <summary>
        /// Absolute path of the primary log file; no log file is written until it is set.
        /// </summary>
        public static string LogFile { get; set; }

        internal static ILogFileWriter Create(bool isPrimaryLogFile = false)
        {
            if (!isPrimaryLogFile)
                return new LogFileWriter(LogFile) { CanCreateMissingDirectories = true };

            lock (lockPrimary)
            {
                if (primaryWriter == null || primaryWriter.File != LogFile)
                    primaryWriter = new LogFileWriter(LogFile) { CanCreateMissingDirectories = true };
                return primaryWriter;
            }
        }
    }
}

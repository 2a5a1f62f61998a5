using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Services.Internal;

namespace BelviLix.AutoDesign.Common.Factories.Internal.Logging
{
    /// <summary>
    /// The new log entries go to the primary log file writer once a log file is set; before that to
    /// a handler that does nothing.
    /// </summary>
    internal static class NewLogEntryHandlerFactory
    {
        internal static INewLogEntryHandlerProvider Create()
        {
            if (string.IsNullOrEmpty(LogFileWriterFactory.LogFile))
                return new DoNothingService();

            return (INewLogEntryHandlerProvider)LogFileWriterFactory.Create(isPrimaryLogFile: true);
        }
    }
}

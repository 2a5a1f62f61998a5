using System;
using BelviLix.AutoDesign.Common.Interfaces.Models;

namespace BelviLix.AutoDesign.Common.Models.Events
{
    public delegate void NewLogEntryHandler(object sender, NewLogEntryArgs args);

    /// <summary>
    /// Arguments of a new log entry event.
    /// </summary>
    public class NewLogEntryArgs : EventArgs
    {
        public NewLogEntryArgs(ILogEntry logEntry)
        {
            LogEntry = logEntry;
        }

        public ILogEntry LogEntry { get; }
    }
}

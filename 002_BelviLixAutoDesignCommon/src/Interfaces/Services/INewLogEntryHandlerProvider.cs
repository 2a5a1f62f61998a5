using BelviLix.AutoDesign.Common.Models.Events;

namespace BelviLix.AutoDesign.Common.Interfaces.Services
{
    /// <summary>
    /// Provides a handler that receives every new log entry.
    /// </summary>
    public interface INewLogEntryHandlerProvider
    {
        NewLogEntryHandler NewLogEntryHandler { get; }
    }
}

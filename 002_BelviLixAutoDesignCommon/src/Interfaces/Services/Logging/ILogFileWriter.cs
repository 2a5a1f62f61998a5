using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.Common.Models.Events;

namespace BelviLix.AutoDesign.Common.Interfaces.Services.Logging
{
    /// <summary>
    /// Writes log entries to one log file.
    /// </summary>
    public interface ILogFileWriter
    {
        string File { get; }
        bool CanCreateMissingDirectories { get; set; }
        event BeforeWriteHandler OnBeforeWrite;
        void Write(ILogEntry entry);
    }
}

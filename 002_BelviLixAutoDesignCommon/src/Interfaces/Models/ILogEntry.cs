/*
 * Shape of one log entry; ToLogString writes Timestamp followed by a literal Z without converting
 * it.
 */
using System;
using BelviLix.AutoDesign.Common.Enums;

namespace BelviLix.AutoDesign.Common.Interfaces.Models
{
    /// <summary>
    /// One log entry.
    /// </summary>
    public interface ILogEntry
    {
        DateTime Timestamp { get; set; }
        ErrorLevel Level { get; set; }
        string Code { get; set; }
        string Message { get; set; }
    }
}

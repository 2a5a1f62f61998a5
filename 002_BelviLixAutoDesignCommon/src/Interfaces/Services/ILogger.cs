/*
 * Declares the logging calls: a message by level and code, or an exception given either as parts
 * or as an already built MAD exception.
 */
using System;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Exceptions;
using BelviLix.AutoDesign.Common.Interfaces.Exceptions;
using BelviLix.AutoDesign.Common.Models.Events;

namespace BelviLix.AutoDesign.Common.Interfaces.Services
{
    /// <summary>
    /// Application logger; each entry is handed to the OnNewLogEntry handlers.
    /// </summary>
    public interface ILogger
    {
        event NewLogEntryHandler OnNewLogEntry;

        void Log(ErrorLevel level, string code, string message);
        /// <summary>
        /// The inner exception is optional and defaults to null.
        /// </summary>
        void LogException(ErrorLevel level, string code, string message, Exception innerException = null);
        void LogException(MADException exception);
        void LogException(IMADException exception);
    }
}

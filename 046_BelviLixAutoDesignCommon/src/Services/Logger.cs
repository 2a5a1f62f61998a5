/*
 * Turns log calls into timestamped entries and hands each one to the handlers subscribed to
 * OnNewLogEntry, such as the handler of an INewLogEntryHandlerProvider given to the constructor.
 * Log returns once dispatch has started, and the handlers then run on thread-pool tasks one after
 * another in subscription order. The optional transmission monitor is told when each dispatch
 * starts and ends. With no subscribers, an entry is built and then dropped.
 */
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Exceptions;
using BelviLix.AutoDesign.Common.Extensions;
using BelviLix.AutoDesign.Common.Interfaces.Exceptions;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Models;
using BelviLix.AutoDesign.Common.Models.Events;
using System;
using System.Threading.Tasks;

namespace BelviLix.AutoDesign.Common.Services
{
    public class Logger : ILogger
    {
        public Logger()
        {
        }
        public Logger(ITransmissionMonitorService transmissions,
                      INewLogEntryHandlerProvider handler)
        {
            Transmissions = transmissions;
            // A null provider, or a provider without a handler, gives a logger with no
            // subscribers, whose entries go nowhere until one is added.
            if (handler != null && handler.NewLogEntryHandler != null)
                this.OnNewLogEntry += handler.NewLogEntryHandler;
        }

        private ITransmissionMonitorService Transmissions { get; set; }

        private NewLogEntryHandler _OnNewLogEntry;
        public event NewLogEntryHandler OnNewLogEntry
        {
            add { this._OnNewLogEntry += value; }
            remove { this._OnNewLogEntry -= value; }
        }

        /// <summary>
        /// The inner exception's full ToString text, including its stack trace, is appended to the
        /// message; without an inner exception, the message is logged as given.
        /// </summary>
        public void LogException(ErrorLevel level, string code, string message, System.Exception? innerException = null)
        {
            Log(level,
                code,
                message + (innerException != null ? $" EXCEPTION: {innerException.ToString()}" : string.Empty));
        }
        public void LogException(MADException exception)
        {
            LogException((IMADException)exception);
        }
        public void LogException(IMADException exception)
        {

            if (exception == null)
                throw new ArgumentNullException(nameof(exception));
            if (!exception.LogExceptionStatus.IsActionRequired())
                return;

            try
            {
                Log(exception.Level, exception.ErrorCode, exception.FriendlyMessage + $" EXCEPTION: {exception.ToString()}");

                // Successful means the entry was dispatched. Because Log does not wait for the
                // handlers, a handler that fails later does not change this status.
                exception.LogExceptionStatus = HandleErrorStatus.Successful;
            }
            catch (Exception)
            {
                exception.LogExceptionStatus = HandleErrorStatus.Failed;
                throw;
            }
        }

        public void Log(ErrorLevel level, string code, string message)
        {
            NewLogEntryArgs args = new NewLogEntryArgs(new LogEntry()
            {
                Timestamp = DateTime.UtcNow,
                Level = level,
                Code = code,
                Message = message
            });

            // The returned task is not awaited, so handler exceptions stay in that task and do not
            // reach the caller of Log.
            this.InvokeOnNewLogEntryAsync(args);
        }

        private async Task InvokeOnNewLogEntryAsync(NewLogEntryArgs args)
        {
            if (args == null)
                throw new ArgumentNullException(nameof(args));

            if (_OnNewLogEntry != null)
            {
                // Guid.Empty remains the id when there is no transmission monitor.
                Guid id = Guid.Empty;

                try
                {
                    id = this.Transmissions?.Start(null) ?? id;

                    foreach (NewLogEntryHandler handler in _OnNewLogEntry.GetInvocationList())
                    {
                        // Each handler is awaited before the next one starts, so subscribers
                        // receive this entry in subscription order, each on a pool thread.
                        await Task.Run(() => { handler(this, args); });
                    }
                }
                finally
                {
                    // End runs even when a handler throws, so every transmission started above is
                    // closed.
                    this.Transmissions?.End(id);
                }
            }
        }
    }
}

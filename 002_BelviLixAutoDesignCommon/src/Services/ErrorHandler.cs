/*
 * Processes an IMADException through a fixed sequence of steps: logging, dialog, telemetry, then
 * report, each in its own try method. A step acts only when its service is non-null and the
 * exception's matching status says action is required, and any exception the service throws is
 * swallowed so the later steps still run. Each step's finally block writes its status back as
 * Completed or Failed, and the exception is marked handled once all steps return.
 */
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Exceptions;
using BelviLix.AutoDesign.Common.Extensions;
using BelviLix.AutoDesign.Common.Interfaces.Exceptions;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Interfaces.Services.Dialogs;
using System;

namespace BelviLix.AutoDesign.Common.Services
{
    public class ErrorHandler : IErrorHandler
    {
        private ILogger Logger { get; }
        private ITelemetryService Telemetry { get; }
        private IDialogService Dialogs { get; }

        public ErrorHandler(ILogger logger, ITelemetryService telemetryService, IDialogService dialogs)
        {
            Logger = logger;
            Telemetry = telemetryService;
            Dialogs = dialogs;
        }

        /// <summary>
        /// Forwards to the interface overload so that both entry points share one path.
        /// </summary>
        public void HandleException(MADException madEx)
        {
            HandleException((IMADException)madEx);
        }

        public void HandleException(IMADException madEx)
        {
            TryHandleExceptionLogging(madEx);
            TryHandleExceptionDialogs(madEx);
            TryHandleExceptionTelemetry(madEx);
            TryHandleExceptionReport(madEx);

            // Set after all steps whatever their outcome, so IsHandled being true does not mean
            // any step completed; the individual statuses record that.
            madEx.IsHandled = true;
        }

        /// <summary>
        /// The finally block runs on every exit, so a missing logger or a status that needs no
        /// action also sets LogExceptionStatus to Failed rather than leaving it unchanged. Only a
        /// LogException call that returns normally gives Completed. Example: no action required
        /// leads to an early return with handled false, and the status ends as Failed.
        /// </summary>
        private bool TryHandleExceptionLogging(IMADException madEx)
        {
            bool handled = false;

            try
            {
                if (Logger == null) return handled;                                                 // logger not available
                if (!madEx.LogExceptionStatus.IsActionRequired()) return handled;                   // logging not needed


                Logger.LogException(madEx);
                handled = true;
                return handled;
            }
            catch (Exception)
            {
                return handled;
            }
            finally
            {
                madEx.LogExceptionStatus = handled ? HandleErrorStatus.Completed : HandleErrorStatus.Failed;
            }
        }

        /// <summary>
        /// Same pattern as logging, applied to ShowExceptionStatus through Dialogs.ShowDialog; it
        /// runs before telemetry, so a throwing dialog still lets telemetry proceed.
        /// </summary>
        private bool TryHandleExceptionDialogs(IMADException madEx)
        {
            bool handled = false;

            try
            {
                if (Dialogs is null) return handled;
                if (!madEx.ShowExceptionStatus.IsActionRequired()) return handled;

                Dialogs.ShowDialog(madEx);
                handled = true;
                return handled;
            }
            catch (Exception)
            {
                return handled;
            }
            finally
            {
                madEx.ShowExceptionStatus = handled ? HandleErrorStatus.Completed : HandleErrorStatus.Failed;
            }
        }

        /// <summary>
        /// Same pattern applied to SendTelemetryExceptionStatus; a throwing SendErrorTelemetry is
        /// swallowed and recorded as Failed.
        /// </summary>
        private bool TryHandleExceptionTelemetry(IMADException madEx)
        {
            bool handled = false;

            try
            {
                if (Telemetry is null) return handled;                                              // telemetry service not available
                if (!madEx.SendTelemetryExceptionStatus.IsActionRequired()) return handled;         // telemetry not needed

                Telemetry.SendErrorTelemetry(madEx);
                handled = true;
                return handled;
            }
            catch (Exception)
            {
                return handled;
            }
            finally
            {
                madEx.SendTelemetryExceptionStatus = handled ? HandleErrorStatus.Completed : HandleErrorStatus.Failed;
            }
        }

        private bool TryHandleExceptionReport(IMADException madEx)
        {
            bool handled = false;

            try
            {
                return handled;
            }
            catch (Exception)
            {
                return handled;
            }
            finally
            {
                madEx.ReportExceptionStatus = handled ? HandleErrorStatus.Completed : HandleErrorStatus.Failed;
            }
        }
    }
}

/*
 * Runs the shared exception-handling sequence: an exception is logged, shown in a dialog, sent as
 * telemetry and passed to a report step, in that order, and is then marked handled. Each step is
 * wrapped so that its failure or a missing service does not stop the later steps. Each step
 * records its own outcome in a status property on the exception, and a step is skipped when that
 * status does not call for action.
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
        public ErrorHandler(ILogger logger,
                                    ITelemetryService telemetryService,
                                    IDialogService dialogs)
        {
            Logger = logger;
            Telemetry = telemetryService;
            Dialogs = dialogs;
        }


        private ILogger Logger { get; }
        private ITelemetryService Telemetry { get; }
        private IDialogService Dialogs { get; }


        /// <summary>
        /// Exception handling process of Domain Core and all other implementing projects will be routed and funneled through this one method.
        /// The exception handling process will be:
        /// - Log the exception details to BelviLix log file.
        /// - Show Error dialog
        /// - Send telemetry about this error
        /// </summary>
        public void HandleException(MADException madEx)
        {
            // The cast selects the interface overload rather than calling this same method again.
            this.HandleException((IMADException)madEx);
        }
        public void HandleException(IMADException madEx)
        {
            // The steps run one after another in this call, and IsHandled is set after all of
            // them, whatever each step's result.
            TryHandleExceptionLogging(madEx);
            TryHandleExceptionDialogs(madEx);
            TryHandleExceptionTelemetry(madEx);
            TryHandleExceptionReport(madEx);

            madEx.IsHandled = true;
        }

        private bool TryHandleExceptionLogging(IMADException madEx)
        {
            bool succeed = false;
            try
            {
                // A null service or a status that needs no action returns false without calling
                // anything, and the finally block still runs and records Failed.
                if (Logger == null) return succeed;
                if (!madEx.LogExceptionStatus.IsActionRequired()) return succeed;

                // Logger.LogException also sets LogExceptionStatus itself; the finally below runs
                // afterwards and overwrites it with this method's outcome.
                Logger.LogException(madEx);
                succeed = true;

                return succeed;
            }
            catch (Exception)
            {
                return succeed;
            }
            finally
            {
                // This runs on every path, including after exceptions swallowed above, so after
                // this step the status holds Successful or Failed.
                madEx.LogExceptionStatus = succeed ? HandleErrorStatus.Successful : HandleErrorStatus.Failed;
            }
        }
        private bool TryHandleExceptionDialogs(IMADException madEx)
        {
            bool succeed = false;
            try
            {
                if (Dialogs == null) return succeed;
                if (!madEx.ShowExceptionStatus.IsActionRequired()) return succeed;

                // Any exception from showing the dialog is swallowed and recorded as Failed, so
                // the telemetry step still runs.
                Dialogs.ShowDialog(madEx);
                succeed = true;

                return succeed;
            }
            catch (Exception)
            {
                return succeed;
            }
            finally
            {
                madEx.ShowExceptionStatus = succeed ? HandleErrorStatus.Successful : HandleErrorStatus.Failed;
            }
        }
        private bool TryHandleExceptionTelemetry(IMADException madEx)
        {
            bool succeed = false;
            try
            {
                if (Telemetry == null) return succeed;
                if (!madEx.SendTelemetryExceptionStatus.IsActionRequired()) return succeed;

                // The same pattern applies here: a failure in sending telemetry is recorded on the
                // exception and does not prevent the report step.
                Telemetry.SendErrorTelemetry(madEx);
                succeed = true;

                return succeed;
            }
            catch (Exception)
            {
                return succeed;
            }
            finally
            {
                madEx.SendTelemetryExceptionStatus = succeed ? HandleErrorStatus.Successful : HandleErrorStatus.Failed;
            }
        }
        private bool TryHandleExceptionReport(IMADException madEx)
        {
            bool succeed = false;
            try
            {
                return succeed;
            }
            catch (Exception)
            {
                return succeed;
            }
            finally
            {
                madEx.ReportExceptionStatus = succeed ? HandleErrorStatus.Successful : HandleErrorStatus.Failed;
            }
        }
    }
}

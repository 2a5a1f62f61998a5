/*
 * Routes errors to the log, the user and telemetry. Every HandleError overload reduces its input
 * to an error code, display text, log text, level, report flag and view method, and ends in the
 * string overload. That overload traces the message into a bounded session log, shows it through
 * the browser info bar or a message box, and sends an error metric. Static state is shared across
 * all calls: the session log, the last error shown (used by reports) and a flag that limits the
 * ERROR-level report prompt to once. FATAL errors always open a dialog and always prompt for a
 * report when reporting is enabled. Legacy overloads translate their boolean flags into a
 * MessageViewMethod through GetViewMethod.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using RenriRix.Data.Report;
using RenriRix.Enums;
using RenriRix.Exceptions;
using RenriRix.Extensions;
using RenriRix.Factories;

namespace RenriRix.Handlers
{
    /// <summary>
    /// A class to handle error messages in Dalnenex controllers
    /// </summary>
    public static class ErrorHandler
    {
        private static int SpamMessageCounter { get; set; } = 0;
        /// <summary>
        /// Cleared after the first ERROR-level report prompt, so later ERROR prompts are skipped
        /// for the rest of the process.
        /// </summary>
        private static bool FirstError = true;
        /// <summary>
        /// Upper bound on SessionLogs; older entries are dropped first.
        /// </summary>
        private static int SessionLogsMaxCount = 200;
        /// <summary>
        /// Read from configuration on each access, so a changed dialog title is picked up.
        /// </summary>
        private static string Title => ConfigManager.DialogTitle;
        private static DateTime SpamCheckTimestamp { get; set; } = DateTime.UtcNow;
        private static TimeSpan SpamCheckInterval { get; set; } = TimeSpan.FromSeconds(1);
        private static int SpamMessageMaxCount { get; set; } = 100;
        /// <summary>
        /// Receives an entry for every traced message, whether or not trace output is enabled.
        /// </summary>
        internal static List<ReportLogEntry> SessionLogs { get; } = new List<ReportLogEntry>();
        /// <summary>
        /// Points at a SessionLogs entry when one matches; otherwise it may be a standalone entry
        /// created for a config load error.
        /// </summary>
        internal static ReportLogEntry LastShownError { get; private set; }


        /// <summary>
        /// When nothing has been shown yet or configuration is not online, a config load error that
        /// was never displayed becomes the last shown error, so reports still carry it. A matching
        /// session log entry is reused when one exists.
        /// </summary>
        internal static void AssignLastErrorShownValueIfInOfflineModeAndHiddenConfigLoadErrorExists()
        {
            if (LastShownError == null  || ConfigManager.ConfigLoadStatus != ConfigLoadStatus.Online)
            {
                if (ConfigManager.Loader.LastConfigLoadMCCError != null)
                {
                    var error = ConfigManager.Loader.LastConfigLoadMCCError;

                    if (!TryUpdateLastShownError(error.ErrorCode, error.FriendlyMessage))
                    {
                        // This fallback entry is not added to SessionLogs.
                        LastShownError = new ReportLogEntry()
                        {
                            ErrorCode = error.ErrorCode,
                            ErrorLevel = error.Level,
                            Timestamp = DateTime.UtcNow,
                            Message = error.FriendlyMessage,
                            TrackingCode = Guid.NewGuid()
                        };
                    }
                }
            }
        }

        internal static void AddToSessionLogs(ReportLogEntry entry)
        {
            SessionLogs.Add(entry);
            // Entries are removed from the front, so the oldest go first and the count settles at
            // SessionLogsMaxCount.
            while (SessionLogs.Count > SessionLogsMaxCount)
            {
                SessionLogs.RemoveAt(0);
            }
        }

        private static bool TryUpdateLastShownError(string errorCode, string friendlyMessage)
        {
            try
            {
                // Takes the newest entry above INFO with the same code; entries logged at INFO
                // never qualify.
                var entry = SessionLogs.LastOrDefault(e => e.ErrorLevel > ErrorLevel.INFO && e.ErrorCode == errorCode);
                if (entry != null)
                {
                    LastShownError = entry;
                    // The entry is the same object held in SessionLogs, so the session log entry
                    // also gets the friendly message.
                    LastShownError.FriendlyMessage = friendlyMessage;
                    return true;
                }
            }
            catch (Exception e)
            {
                // Lookup failures are only logged, and the method reports false.
                LogError(e);
            }
            
            return false;
        }

        internal static void ShowInfoBar(ResourceCode resCode, bool reportError = true)
        {
            // ForceInfoBar has no dialog fallback, so nothing is shown when the browser is
            // unavailable.
            HandleError(ResourceHandler.GetErrorCode(resCode),
                ResourceHandler.GetTextResourceUI(resCode, true),
                ResourceHandler.GetTextResourceLog(resCode),
                resCode.GetErrorLevel(),
                reportError,
                MessageViewMethod.ForceInfoBar);
        }

        #region Legacy methods for backwards compatibility

        /// <summary>
        /// Legacy method for backwards compatibility. Consider using the new overloaded methods.
        /// </summary>
        [Obsolete]
        public static void HandleError(Exception exception, bool reportError, bool forceShow)
        {
            MCCException ex = EnsureEncapsulation(exception);
            // IsHandled stops the same exception from being shown or reported twice.
            if (ex.IsHandled) return;
            // A report preference stored on the exception overrides the caller's argument.
            reportError = ex.ReportException ?? reportError;
            ex.IsHandled = true;

            HandleError(ex.ErrorCode, ex.FriendlyMessage, ex.ToString(), ex.Level, reportError, forceShow, false, false);
        }

        /// <summary>
        /// Legacy method for backwards compatibility. Consider using the new overloaded methods.
        /// </summary>
        [Obsolete]
        internal static void HandleError(ResourceCode resCode, bool reportError, bool forceShow)
        {
            HandleError(ResourceHandler.GetErrorCode(resCode), ResourceHandler.GetTextResourceUI(resCode, true), ResourceHandler.GetTextResourceLog(resCode), resCode.GetErrorLevel(), reportError, forceShow, forceSeparateDialog: false, forceBar: false);
        }

        /// <summary>
        /// Legacy method for backwards compatibility. Consider using the new overloaded methods.
        /// </summary>
        [Obsolete]
        public static void HandleError(string errorCode, string message, ErrorLevel level, bool reportError, bool forceShow, bool forceSeparateDialog, bool forceBar)
        {
            HandleError(errorCode, message, message, level, reportError, forceShow, forceSeparateDialog, forceBar);
        }

        /// <summary>
        /// Legacy method for backwards compatibility. Consider using the new overloaded methods.
        /// </summary>
        [Obsolete]
        public static void HandleError(
            string errorCode,
            string displayMessage,
            string logMessage,
            ErrorLevel level,
            bool reportError,
            bool forceShow,
            bool forceSeparateDialog,
            bool forceBar)
        {
            var method = GetViewMethod(level, forceShow, forceSeparateDialog, forceBar);
            HandleError(errorCode, displayMessage, logMessage, level, reportError, method);
        }

        /// <summary>
        /// Helper method to convert legacy method parameters to new method. Must be public when marked as legacy.
        /// </summary>
        public static MessageViewMethod GetViewMethod(ErrorLevel level, bool forceShow  = false, bool forceSeparateDialog = false, bool forceBar = false)
        {
            // INFO and lower are hidden unless forceShow is set.
            var viewMethod = (!forceShow && level <= ErrorLevel.INFO) 
                ? MessageViewMethod.DoNotShow 
                : MessageViewMethod.DefaultForLevel;
            
            // The force flags only apply below ERROR. For example, WARNING with forceBar gives
            // ForceInfoBar, while ERROR with forceSeparateDialog stays DefaultForLevel.
            if (viewMethod != MessageViewMethod.DoNotShow && level < ErrorLevel.ERROR)
            {
                if (forceSeparateDialog)
                {
                    viewMethod = MessageViewMethod.ForceDialog;
                }
                else if (forceBar)
                {
                    viewMethod = MessageViewMethod.ForceInfoBar;
                }
            }

            return viewMethod;
        }


        #endregion Legacy methods for backwards compatibility



        /// <summary>
        /// Show an message related to a specific error to the user.
        /// </summary>
        public static void HandleError(Exception exception,
            bool reportError = true,
            MessageViewMethod method = MessageViewMethod.DefaultForLevel)
        {
            MCCException ex = EnsureEncapsulation(exception);
            // IsHandled stops the same exception from being shown or reported twice.
            if (ex.IsHandled) return;
            // A report preference stored on the exception overrides the caller's argument.
            reportError = ex.ReportException ?? reportError;
            ex.IsHandled = true;

            // The log text is the exception's full ToString, while the user only sees the friendly
            // message.
            HandleError(ex.ErrorCode, ex.FriendlyMessage, ex.ToString(), ex.Level, reportError, method);
        }

        /// <summary>
        /// Show an message related to a specific error to the user.
        /// </summary>
        internal static void HandleError(ResourceCode resCode, bool reportError = true, MessageViewMethod method = MessageViewMethod.DefaultForLevel)
        {
            HandleError(ResourceHandler.GetErrorCode(resCode), ResourceHandler.GetTextResourceUI(resCode, true), ResourceHandler.GetTextResourceLog(resCode), resCode.GetErrorLevel(), reportError, method);
        }

        /// <summary>
        /// Show an message related to a specific error to the user.
        /// </summary>
        internal static void HandleError(ResourceCode resCode, string additionalLogInfo, bool reportError = true, MessageViewMethod method = MessageViewMethod.DefaultForLevel)
        {
            // Additional info goes only into the log text, after a space; the displayed text is
            // unchanged.
            HandleError(ResourceHandler.GetErrorCode(resCode), ResourceHandler.GetTextResourceUI(resCode, true), ResourceHandler.GetTextResourceLog(resCode) + (string.IsNullOrEmpty(additionalLogInfo) ? "" : " " + additionalLogInfo), resCode.GetErrorLevel(), reportError, method);
        }

        /// <summary>
        /// Show an message related to a specific error to the user.
        /// </summary>
        internal static void HandleError(ResourceCode resCode, Exception innerException, string additionalLogInfo, bool reportError = true, MessageViewMethod method = MessageViewMethod.DefaultForLevel)
        {
            // The exception is wrapped first and then routed through the exception overload, so it
            // is marked handled.
            HandleError(Encapsulate(resCode, innerException, additionalLogInfo), reportError, method);
        }

        /// <summary>
        /// Show an message related to a specific error to the user.
        /// </summary>
        public static void HandleError(string errorCode, string message, ErrorLevel level, bool reportError, MessageViewMethod method = MessageViewMethod.DefaultForLevel)
        {
            HandleError(errorCode, message, message, level, reportError, method);
        }

        /// <summary>
        /// Show an message related to a specific error to the user.
        /// </summary>
        public static void HandleError(string errorCode, string displayMessage, string logMessage, ErrorLevel level, bool reportError, MessageViewMethod method = MessageViewMethod.DefaultForLevel)
        {
            // Logging happens before display, so the entry exists even if showing the message
            // throws.
            LogError(errorCode, logMessage, level);
            bool displayedToUser = ShowError(errorCode, displayMessage, level, reportError, method);

            // A message box blocks, so this timestamp is taken after any dialog has been closed.
            var errorTime = DateTime.UtcNow;
            // Telemetry is told whether the user actually saw the message.
            TelemetryHandler.TrySendErrorMetric(level, errorCode, displayMessage, logMessage, errorTime, displayedToUser, false);
        }

        private static bool ShowError(string errorCode, string displayMessage, ErrorLevel level, bool reportError, MessageViewMethod method = MessageViewMethod.DefaultForLevel)
        {
            // FATAL ignores DoNotShow and is always displayed.
            if (level != ErrorLevel.FATAL && method == MessageViewMethod.DoNotShow) return false;

            // Just in case it was not set properly from the caller
            if (level < ErrorLevel.ERROR)
                reportError = false;

            switch (level)
            {
                case ErrorLevel.FATAL:
                    ShowErrorDialog(errorCode, displayMessage, level, reportError);
                    return true;
                
                case ErrorLevel.ERROR:
                case ErrorLevel.WARNING:
                case ErrorLevel.INFO:

                    if (method == MessageViewMethod.DefaultForLevel)
                    {
                        // Resolves to PreferDialog for ERROR and PreferInfoBar for WARNING and
                        // INFO.
                        method = GetDefaultViewMethod(level);
                    }

                    switch (method)
                    {
                        case MessageViewMethod.PreferInfoBar:
                            // When the info bar cannot be shown, a dialog is used instead, so this
                            // branch always reports that the message was displayed.
                            if (!ShowErrorBar(errorCode, displayMessage, level, reportError))
                            {
                                ShowErrorDialog(errorCode, displayMessage, level, reportError);
                            }
                            return true;
                        case MessageViewMethod.ForceInfoBar:
                            // No fallback: the result is whatever the info bar reported.
                            return ShowErrorBar(errorCode, displayMessage, level, reportError);
                        
                        case MessageViewMethod.PreferDialog:
                        case MessageViewMethod.ForceDialog:
                            ShowErrorDialog(errorCode, displayMessage, level, reportError);
                            return true;
                        
                        case MessageViewMethod.DoNotShow:
                        case MessageViewMethod.DefaultForLevel:
                        default:
                            return false;
                    }
            }
            // Reached only for level values outside the four handled cases.
            throw new ArgumentOutOfRangeException(nameof(level), $"Unknown error level {level}");
        }

        private static MessageViewMethod GetDefaultViewMethod(ErrorLevel level)
        {
            switch (level)
            {
                case ErrorLevel.FATAL:  
                    return MessageViewMethod.ForceDialog;
                case ErrorLevel.ERROR:  
                    return MessageViewMethod.PreferDialog;
                case ErrorLevel.INFO:
                case ErrorLevel.WARNING:    
                    return MessageViewMethod.PreferInfoBar;
                default:
                    // No default view method exists for any other level value.
                    throw new ArgumentOutOfRangeException(nameof(level), level, null);
            }
        }
        
        /// <summary>
        /// Watch out to not log spam from this method.
        /// </summary>
        public static void LogError(ResourceCode resCode)
        {
            // The LogError overloads only trace; they neither display anything nor send telemetry.
            TraceMessage(EnumExtensions.GetErrorCode(resCode), ResourceHandler.GetTextResourceLog(resCode), resCode.GetErrorLevel());
        }

        /// <summary>
        /// Watch out to not log spam from this method.
        /// </summary>
        public static void LogError(Exception exception)
        {
            var ex = EnsureEncapsulation(exception);
            // Non-MCC exceptions are first wrapped, so the trace carries a code and level.
            TraceMessage(ex.ErrorCode, ex.ToString(), ex.Level);
        }

        /// <summary>
        /// Watch out to not log spam from this method.
        /// </summary>
        public static void LogError(ResourceCode resCode, string message)
        {
            // The resource log text and the message are joined with ". ".
            TraceMessage(EnumExtensions.GetErrorCode(resCode), ResourceHandler.GetTextResourceLog(resCode) + ". " + message, resCode.GetErrorLevel());
        }

        /// <summary>
        /// Watch out to not log spam from this method.
        /// </summary>
        public static void LogError(ResourceCode resCode, Exception innerException)
        {
            // Wrapping gives the inner exception the resource code and level before tracing.
            var ex = Encapsulate(resCode, innerException);
            TraceMessage(ex.ErrorCode, ex.ToString(), ex.Level);
        }

        /// <summary>
        /// Watch out to not log spam from this method.
        /// </summary>
        public static void LogError(string message, ErrorLevel level = ErrorLevel.INFO)
        {
            // The code is taken from the default resource code of the given level.
            LogError(EnumExtensions.GetErrorCode(level.GetDefaultResourceCode()), message, level);
        }

        /// <summary>
        /// Watch out to not log spam from this method.
        /// </summary>
        public static void LogError(string errorCode, string message, ErrorLevel level = ErrorLevel.INFO)
        {
            TraceMessage(errorCode, message, level);
        }

        private static void TraceMessage(string errorCode, string msg, ErrorLevel level)
        {
            DateTime time = DateTime.UtcNow;

            // The entry is recorded before the trace check, so the session log is filled even when
            // trace output is off.
            AddToSessionLogs(new ReportLogEntry()
            {
                ErrorCode = errorCode,
                ErrorLevel = level,
                Timestamp = time,
                Message = msg,
                TrackingCode= Guid.NewGuid()
            });

            // Line format: UTC time with four fractional digits, "MCC" or "MCCTRL" depending on
            // IsConnect, the level, then the message.
            msg = $"{time.ToString("yyyy-MM-dd HH:mm:ss.ffff")} {(ConfigManager.Runtime.IsConnect ? "MCC" : "MCCTRL")} {level.ToString()}: {msg}";
            if (!ConfigManager.Debug.EnableTrace) return;
            Trace.WriteLine(msg);
        }

        private static void CheckBlockLogSpamCondition()
        {
            SpamMessageCounter++;

            if (DateTime.UtcNow - SpamCheckTimestamp > SpamCheckInterval)
            {
                if (SpamMessageCounter > SpamMessageMaxCount)
                {
                    throw
                        MCCExceptionFactory.CreateMCCException(
                            ResourceCode.ErrorDefault, "(LOG SPAMMING DETECTED)",
                            "Log spamming detected!");
                }
                else
                {
                    SpamCheckTimestamp = DateTime.UtcNow;
                    SpamMessageCounter = 0;
                }
            }
        }

        /// <summary>
        /// Show a message to the user as a info bar through BrowserManager. Returns false if it failed (e.g. the WebView is not loaded yet).
        /// </summary>
        internal static bool ShowErrorBar(string errorCode, string message, ErrorLevel level = ErrorLevel.INFO, bool reportError = false)
        {
            // Returning false here lets PreferInfoBar fall back to a dialog.
            if (!BrowserManager.HasInstance)
                return false;
            
            var isDisplayed = BrowserManager.Instance.ShowMessage(message, level);
            // Only displayed messages above INFO update the last shown error and may prompt for a
            // report.
            if (isDisplayed && level > ErrorLevel.INFO)
            {
                TryUpdateLastShownError(errorCode, message);

                if (reportError)
                    CheckAndShowReportErrorDialog(level);
            }

            return isDisplayed;
        }

        /// <summary>
        /// Shows a message box with the specified parameters.
        /// </summary>
        internal static void ShowErrorDialog(string errorCode, string message, ErrorLevel level = ErrorLevel.INFO, bool reportError = false)
        { 
            switch (level)
            {
                case ErrorLevel.FATAL:
                    // FATAL prompts for a report regardless of reportError.
                    System.Windows.MessageBox.Show(message, Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    TryUpdateLastShownError(errorCode, message);
                    CheckAndShowReportErrorDialog(level);
                    return;

                case ErrorLevel.ERROR:
                    System.Windows.MessageBox.Show(message, Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    TryUpdateLastShownError(errorCode, message);
                    
                    if (reportError)
                        CheckAndShowReportErrorDialog(level);
                    return;

                // WARNING and INFO dialogs neither update the last shown error nor prompt.
                case ErrorLevel.WARNING:
                    System.Windows.MessageBox.Show(message, Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    return;

                case ErrorLevel.INFO:
                    System.Windows.MessageBox.Show(message, Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    return;

                default:
                    // Reached only for level values outside the four handled cases.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static void CheckAndShowReportErrorDialog(ErrorLevel level)
        {
            try
            {
                switch (level)
                {
                    case ErrorLevel.FATAL:
                        ShowReportErrorDialogIfEnabled();
                        return;

                    case ErrorLevel.ERROR:
                        // Only the first ERROR in the process prompts; later ones return without
                        // asking.
                        if (FirstError)
                        {
                            FirstError = false;
                            ShowReportErrorDialogIfEnabled();
                        }
                        return;

                    case ErrorLevel.WARNING:
                        return;

                    case ErrorLevel.INFO:
                        return;

                    default:
                        return;
                }
            }
            catch (Exception e)
            {
                LogError(e);
            }
        }

        private static void ShowReportErrorDialogIfEnabled()
        {
            if (ConfigManager.Report.IsErrorReportingEnabled)
            {
                // "???" appears when no error has been shown yet.
                LogError($"Asking user to report the last error shown ({LastShownError?.ErrorCode ?? "???"}).", ErrorLevel.INFO);
                ShowReportErrorDialog();
            }
            else
            {
                LogError("Error reporting is disabled.", ErrorLevel.INFO);
            }
        }

        private static void ShowReportErrorDialog()
        {
            var message = $"{ResourceHandler.GetTextResource(ResourceCode.InfoSendReportAfterError, true)}\n\n{ResourceHandler.GetTextResource(ResourceCode.InfoAskSendReportNow, true)}";

            // Only an explicit Yes creates an Issue report and sends it by email; any other answer
            // is just logged.
            if (System.Windows.MessageBox.Show(message, Title, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
            {
                LogError("User agreed to report the error.", ErrorLevel.INFO);
                var report = ReportHandler.CreateReport(ReportType.Issue);
                ReportHandler.SendReportViaEmail(report, true);
            }
            else
            {
                LogError("User doesn't want to report the error.", ErrorLevel.INFO);
            }
        }

        private static MCCException EnsureEncapsulation(Exception exception)
        {
            // Exceptions that are not MCCException are wrapped under ErrorDefault with a note in
            // the log text; MCCException instances are returned as they are.
            return exception as MCCException ?? Encapsulate(ResourceCode.ErrorDefault, exception, "An error which wasn't encapsulated in MCCException occurred!");
        }

        private static MCCException Encapsulate(ResourceCode code, Exception innerException, string additionalLogInfo = null)
        {
            return MCCExceptionFactory.CreateMCCException(code, innerException, additionalLogInfo);
        }
    }
}

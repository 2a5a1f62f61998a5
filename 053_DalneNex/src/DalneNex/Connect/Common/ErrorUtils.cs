/*
 * Routes Connect errors and messages to the controller's ErrorHandler, giving each a code string
 * built from the enum value and a level narrowed to four ErrorLevel values. Logging goes to
 * ErrorHandler.LogError, and showing goes to ErrorHandler.HandleError through ShowMessage. An
 * MCConnectException passed to LogError supplies its own code, level and messages. Other
 * exceptions fall back to Error level and GeneralFailure.
 */
using System;
using DalneNex.Connect.Common.Enums;
using DalneNex.Connect.Common.Exceptions;
using RenriRix.Enums;
using RenriRix.Handlers;

namespace DalneNex.Connect.Common
{
    /// <summary>
    /// Logging and showing of Connect errors through the controller's error handler.
    /// </summary>
    public static class ErrorUtils
    {
        /// <summary>
        /// Narrows seven levels to four. Caution joins Warning, and High joins Error. Critical,
        /// Fatal and any undefined value fall to FATAL. ERROR has the same value as Error, so it
        /// takes that case.
        /// </summary>
        private static ErrorLevel ToErrorLevel(ConnectErrorLevel level)
        {
            switch (level)
            {
                case ConnectErrorLevel.INFO:
                    return ErrorLevel.INFO;
                case ConnectErrorLevel.Warning:
                case ConnectErrorLevel.Caution:
                    return ErrorLevel.WARNING;
                case ConnectErrorLevel.Error:
                case ConnectErrorLevel.High:
                    return ErrorLevel.ERROR;
                default:
                    return ErrorLevel.FATAL;
            }
        }

        /// <summary>
        /// Example: ConnectionFailed is 4, because BELVILIX_NOT_LOADED reuses 3 and numbering
        /// continues from there. Its code is therefore "C0004". D4 pads to four digits; larger
        /// values just widen the string.
        /// </summary>
        private static string Code(ConnectErrorCode code) => "C" + ((int)code).ToString("D4");

        public static void LogMessage(string message, ConnectErrorLevel level = ConnectErrorLevel.INFO, ConnectErrorCode code = ConnectErrorCode.GeneralFailure) =>
            ErrorHandler.LogError(Code(code), message, ToErrorLevel(level));

        public static void LogError(string message, Exception exception, ConnectErrorLevel level, ConnectErrorCode code) =>
            ErrorHandler.LogError(Code(code), $"{message} {exception}", ToErrorLevel(level));

        public static void LogError(MCConnectException exception, bool showMessageBox)
        {
            // The log gets the developer message and the inner exception, while the dialog gets
            // only the friendly message.
            ErrorHandler.LogError(Code(exception.Code), $"{exception.DeveloperMessage} {exception.InnerException}", ToErrorLevel(exception.Level));
            if (showMessageBox)
                ShowMessage(exception.FriendlyMessage, exception.Level, exception.Code);
        }

        public static void LogError(Exception exception, bool showMessageBox)
        {
            if (exception is MCConnectException connectException)
            {
                LogError(connectException, showMessageBox);
                return;
            }
            // Other exceptions are logged as they are, and the dialog shows their Message at Error
            // level.
            ErrorHandler.LogError(exception);
            if (showMessageBox)
                ShowMessage(exception.Message, ConnectErrorLevel.Error, ConnectErrorCode.GeneralFailure);
        }

        /// <summary>
        /// Logs the exception and shows it to the user at its level.
        /// </summary>
        public static void HandleError(this Exception exception, ConnectErrorLevel level, ConnectErrorCode code, bool logError = true)
        {
            if (logError)
                LogError(exception.Message, exception, level, code);
            // The dialog appears even when logError is false. An MCConnectException shows its
            // friendly message, but the level and code shown are the ones passed in, not the
            // exception's own.
            ShowMessage(exception is MCConnectException c ? c.FriendlyMessage : exception.Message, level, code);
        }

        public static void HandleError(this Exception exception) => HandleError(exception, ConnectErrorLevel.Error, ConnectErrorCode.GeneralFailure, true);
        public static void HandleError(this Exception exception, bool logError) => HandleError(exception, ConnectErrorLevel.Error, ConnectErrorCode.GeneralFailure, logError);
        public static void HandleError(this Exception exception, ConnectErrorCode code) => HandleError(exception, ConnectErrorLevel.Error, code, true);
        public static void HandleError(this Exception exception, ConnectErrorLevel level, bool logError) => HandleError(exception, level, ConnectErrorCode.GeneralFailure, logError);

        public static void ShowErrorMessage(string message, ConnectErrorCode code = ConnectErrorCode.GeneralFailure) =>
            ShowMessage(message, ConnectErrorLevel.Error, code);

        public static void ShowInfoMessage(string message) => ShowMessage(message, ConnectErrorLevel.INFO, ConnectErrorCode.GeneralFailure);

        /// <summary>
        /// Every shown message passes through here, asking ErrorHandler for the ForceDialog view.
        /// </summary>
        private static void ShowMessage(string message, ConnectErrorLevel level, ConnectErrorCode code) =>
            ErrorHandler.HandleError(Code(code), message, ToErrorLevel(level), false, MessageViewMethod.ForceDialog);
    }
}

/*
 * Every overload ends in the (code, inner exception, developer message) overload. That overload
 * takes the user and log texts from ResourceHandler, and the error code and level from the code.
 * Overloads with a friendly addition append it after one space and trim, so a null or empty
 * addition leaves the user text unchanged.
 */
using System;
using System.Net;
using RenriRix.Enums;
using RenriRix.Exceptions;
using RenriRix.Extensions;
using RenriRix.Handlers;

namespace RenriRix.Factories
{
    /// <summary>
    /// Builds MCCExceptions from resource codes: the code gives the error code, the level and the user's text.
    /// </summary>
    public static class MCCExceptionFactory
    {
        /// <summary>
        /// The (Exception)null casts pick the exception overload; a bare null would be ambiguous
        /// between the string and Exception overloads.
        /// </summary>
        public static MCCException CreateMCCException(ResourceCode code) => CreateMCCException(code, (Exception)null, null);

        public static MCCException CreateMCCException(ResourceCode code, string developerMessage) => CreateMCCException(code, (Exception)null, developerMessage);

        public static MCCException CreateMCCException(ResourceCode code, Exception innerException) => CreateMCCException(code, innerException, null);

        public static MCCException CreateMCCException(ResourceCode code, string friendlyAddition, string developerMessage)
        {
            var ex = CreateMCCException(code, (Exception)null, developerMessage);
            ex.FriendlyMessage = $"{ex.FriendlyMessage} {friendlyAddition}".Trim();
            return ex;
        }

        public static MCCException CreateMCCException(ResourceCode code, string friendlyAddition, Exception innerException) =>
            CreateMCCException(code, friendlyAddition, innerException, null);

        /// <summary> The code's exception with an addition to its user message (e.g. "(HTTP 404)") and a developer message. </summary>
        public static MCCException CreateMCCException(ResourceCode code, string friendlyAddition, Exception innerException, string developerMessage)
        {
            var ex = CreateMCCException(code, innerException, developerMessage);
            ex.FriendlyMessage = $"{ex.FriendlyMessage} {friendlyAddition}".Trim();
            return ex;
        }

        /// <summary>
        /// The status becomes the developer message, e.g. "Web status: Timeout".
        /// </summary>
        public static MCCException CreateMCCException(ResourceCode code, WebExceptionStatus status, Exception innerException) =>
            CreateMCCException(code, innerException, $"Web status: {status}");

        public static MCCException CreateMCCException(ResourceCode code, Exception innerException, string developerMessage)
        {
            // The developer message is the log text, followed by ". " and the caller's message
            // when one is given. For example, "Download failed" and "timeout" give "Download
            // failed. timeout".
            string log = ResourceHandler.GetTextResourceLog(code);
            return new MCCException(code, code.GetErrorCode(), code.GetErrorLevel(), ResourceHandler.GetTextResourceUI(code, true),
                string.IsNullOrEmpty(developerMessage) ? log : $"{log}. {developerMessage}", innerException);
        }
    }
}

/*
 * Turns an exception into a JSON error result by string concatenation rather than a serializer.
 * The result has empty Solutions and ValidationErrors, MetaData fixed to the RadiatorHeating
 * domain, and the exception message as both the friendly and the developer message.
 */
using System;

namespace BelviLix.AutoDesign.API.Internal.Extensions
{
    internal static class ExceptionExtensions
    {
        /// <summary>
        /// The overload is chosen by static type: a TypeLoadException held in an Exception variable
        /// gets the unhandled-fatal code, not this one.
        /// </summary>
        internal static string ToJsonSerializedMADResult(this TypeLoadException ex)
        {
            return "{ " +
                "\"Solutions\": { }, " +
                "\"Error\": " +
                $"{{ \"ErrorCode\": \"E-MA-API-TYPE_LOAD_FAILED\", \"FriendlyMessage\": \"{EscapeJson(ex.Message)}\", \"DeveloperMessage\": \"{EscapeJson(ex.Message)}\" }}, " +
                "\"ValidationErrors\":  { },\"MetaData\": { \"DesignDomain\": \"RadiatorHeating\" }}";
        }

        internal static string ToJsonSerializedMADResult(this Exception ex)
        {
            return "{ " +
                   "\"Solutions\": { }, " +
                   "\"Error\": " +
                   $"{{ \"ErrorCode\": \"E-MA-API-UNHANDLED_FATAL_ERROR\", \"FriendlyMessage\": \"{EscapeJson(ex.Message)}\", \"DeveloperMessage\": \"{EscapeJson(ex.Message)}\" }}, " +
                   "\"ValidationErrors\":  { } ,\"MetaData\": { \"DesignDomain\": \"RadiatorHeating\" }}";
        }

        /// <summary>
        /// Backslashes are doubled first so the backslashes added for quotes and control characters
        /// are not doubled again; a"b becomes a\"b. A null or empty value comes back unchanged, and
        /// a null interpolates as nothing.
        /// </summary>
        private static string EscapeJson(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            return value.Replace("\\", "\\\\").Replace("\"", "\\\"")
                .Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
        }
    }
}

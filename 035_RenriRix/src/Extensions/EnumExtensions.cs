using System;
using RenriRix.Enums;

namespace RenriRix.Extensions
{
    /// <summary>
    /// Error codes and levels of resource codes.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// First letter of the code's name and its number, e.g. "E5001".
        /// </summary>
        public static string GetErrorCode(this ResourceCode code) => $"{code.ToString()[0]}{(int)code:D4}";

        /// <summary>
        /// The level named by the code's prefix.
        /// </summary>
        public static ErrorLevel GetErrorLevel(this ResourceCode code)
        {
            string name = code.ToString();
            if (name.StartsWith("Fatal", StringComparison.Ordinal)) return ErrorLevel.FATAL;
            if (name.StartsWith("Error", StringComparison.Ordinal)) return ErrorLevel.ERROR;
            if (name.StartsWith("Warning", StringComparison.Ordinal)) return ErrorLevel.WARNING;
            return ErrorLevel.INFO;
        }

        /// <summary>
        /// The general code of a level, used for messages that have no code of their own.
        /// </summary>
        public static ResourceCode GetDefaultResourceCode(this ErrorLevel level)
        {
            switch (level)
            {
                case ErrorLevel.FATAL:
                    return ResourceCode.FatalErrorDefault;
                case ErrorLevel.ERROR:
                    return ResourceCode.ErrorDefault;
                case ErrorLevel.WARNING:
                    return ResourceCode.WarningDefault;
                default:
                    return ResourceCode.InfoDefault;
            }
        }
    }
}

/*
 * Joins the parts without checking them. A null or empty module or code leaves an empty segment,
 * as in "E__X", while an unlisted level throws.
 */
using System;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Interfaces.Factories;
using BelviLix.AutoDesign.Common.Interfaces.Services;

namespace BelviLix.AutoDesign.Common.Factories
{
    /// <summary>
    /// Error codes read "&lt;level letter&gt;_&lt;module&gt;_&lt;code&gt;", e.g. "E_LOGIC_ROUTING_FAILED".
    /// </summary>
    public class MADErrorCodeFactory : IMADErrorCodeFactory
    {
        public MADErrorCodeFactory(IRuntimeService runtime)
        {
            Runtime = runtime;
        }

        private IRuntimeService Runtime { get; }

        public string Create(ErrorLevel level, string moduleAbbreviation, string code)
        {
            // For example, (WARNING, "COMMON", "INITIALIZING") gives "W_COMMON_INITIALIZING".
            return $"{GetLevelLetter(level)}_{moduleAbbreviation}_{code}";
        }

        private static string GetLevelLetter(ErrorLevel level)
        {
            switch (level)
            {
                case ErrorLevel.INFO:
                    return "I";
                case ErrorLevel.WARNING:
                    return "W";
                case ErrorLevel.ERROR:
                    return "E";
                case ErrorLevel.FATAL:
                    return "F";
                default:
                    // WARN and Error share their values with WARNING and ERROR, so they map to W
                    // and E; only values outside 0 to 3 reach here.
                    throw new ArgumentOutOfRangeException(nameof(level), level, null);
            }
        }
    }
}

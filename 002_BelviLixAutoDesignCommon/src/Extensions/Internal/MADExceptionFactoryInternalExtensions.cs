/*
 * Builds common-module exceptions from an ErrorCode. The code's name is the resource key for both
 * texts, the code string comes from the error code factory with the COMMON abbreviation, and the
 * passed factory creates the exception. Services are resolved from DIContainer on first use, so
 * IAppServices must be registered there before the first call.
 */
using System;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Enums.Internal;
using BelviLix.AutoDesign.Common.Exceptions;
using BelviLix.AutoDesign.Common.Interfaces.Factories;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Services;

namespace BelviLix.AutoDesign.Common.Extensions.Internal
{
    /// <summary>
    /// Creates exceptions with the error codes of the common module; the friendly message is the
    /// registered text of the code.
    /// </summary>
    internal static class MADExceptionFactoryInternalExtensions
    {
        internal static MADException Create(this IMADExceptionFactory factory, ErrorLevel level, ErrorCode code, Exception innerException = null)
        {
            // Passes no developer message, so the developer text is only the registered one.
            return Create(factory, level, code, (string)null, innerException);
        }

        internal static MADException Create(this IMADExceptionFactory factory, ErrorLevel level, ErrorCode code, string developerMessage, Exception innerException = null)
        {
            string friendly = Services.Resources.GetTextResource(code.ToString("G"));
            // Reads the same key again with the flag false; this result becomes the developer
            // text.
            string developer = Services.Resources.GetTextResource(code.ToString("G"), false);
            // With registered developer text "X" and message "Y" the result is "X Y"; a null or
            // empty message leaves "X".
            if (!string.IsNullOrEmpty(developerMessage))
                developer = $"{developer} {developerMessage}";

            // The level goes into both the exception and its code, so an ERROR exception's code
            // starts with that level's letter.
            return factory.Create(level,
                                  Services.ErrorCodeFactory.Create(level, LoggerInternalExtensions.ModuleAbbreviation, code.ToString("G")),
                                  friendly, developer, innerException);
        }

        /// <summary>
        /// Lazy resolves IAppServices once, on first access, and reuses it after that.
        /// </summary>
        private static Lazy<IAppServices> _Services { get; } = new Lazy<IAppServices>(() => DIContainer.Instance.Resolve<IAppServices>());
        private static IAppServices Services => _Services.Value;
    }
}

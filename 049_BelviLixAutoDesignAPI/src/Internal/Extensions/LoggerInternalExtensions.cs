/*
 * Logs through ILogger with an error-code string built from the level and an API error code. It
 * uses the IAppServices resolved once, when this class is first used.
 */
using System;
using BelviLix.AutoDesign.API.Internal.Enum;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Services;

namespace BelviLix.AutoDesign.API.Internal.Extensions
{
    internal static class LoggerInternalExtensions
    {
        private static IAppServices ModuleServices { get; } = DIContainer.Instance.Resolve<IAppServices>();

        internal static void LogMessage(this ILogger logger, string message, ErrorLevel level = ErrorLevel.INFO)
        {
            // Calls EnumInternalExtensions by name because EnumExtensions declares an identical
            // GetDefaultErrorCode extension in the same namespace.
            logger.Log(level, ModuleServices.ErrorCodeFactory.Create(level, EnumInternalExtensions.GetDefaultErrorCode(level)), message);
        }

        internal static void LogException(this ILogger logger, ErrorLevel level, ErrorCode code, string message, Exception innerException = null)
        {
            logger.LogException(level, ModuleServices.ErrorCodeFactory.Create(level, code), message, innerException);
        }
    }
}

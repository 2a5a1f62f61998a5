/*
 * Maps each error level to its default error code, with the same four-way mapping as
 * EnumExtensions.GetDefaultErrorCode. Both classes declare this extension in one namespace, so
 * callers name this class explicitly to avoid an ambiguous call.
 */
using System;
using BelviLix.AutoDesign.API.Internal.Enum;
using BelviLix.AutoDesign.API.Internal.Factories;
using BelviLix.AutoDesign.Common.Enums;

namespace BelviLix.AutoDesign.API.Internal.Extensions
{
    internal static class EnumInternalExtensions
    {
        internal static ErrorCode GetDefaultErrorCode(this ErrorLevel level)
        {
            switch (level)
            {
                case ErrorLevel.FATAL:
                    return ErrorCode.UNSPECIFIED_FATAL_ERROR;
                case ErrorLevel.ERROR:
                    return ErrorCode.UNSPECIFIED_ERROR;
                case ErrorLevel.WARN:
                    return ErrorCode.UNSPECIFIED_WARNING;
                case ErrorLevel.INFO:
                    return ErrorCode.GENERIC_INFO;
                default:
                    throw new ArgumentOutOfRangeException(nameof(level), level, null);
            }
        }
    }
}

/*
 * Maps an error level to the generic error code used when a message is logged without a specific
 * code, as LoggerInternalExtensions does for plain-string messages.
 */
using System;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Logic.Enums.Internal;

namespace BelviLix.AutoDesign.Logic.Extensions.Internal;

/// <summary>
///  Internal extension tools for several enums.
/// </summary>
internal static class EnumInternalExtensions
{
    internal static ErrorCode GetDefaultErrorCode(this ErrorLevel level)
    {
        // Levels outside the four listed throw instead of getting a code.
        return level switch
        {
            ErrorLevel.FATAL => ErrorCode.UNSPECIFIED_FATAL_ERROR,
            ErrorLevel.ERROR => ErrorCode.UNSPECIFIED_ERROR,
            ErrorLevel.WARNING => ErrorCode.UNSPECIFIED_WARNING,
            ErrorLevel.INFO => ErrorCode.GENERIC_INFO,
            _ => throw new ArgumentOutOfRangeException(nameof(level), level, null)
        };
    }
}

/*
 * Picks the generic error code used when a message is logged with only a severity level. For
 * example, WARNING gives UNSPECIFIED_WARNING.
 */
using System;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Engine.Adapter.Enums.Internal;

namespace BelviLix.AutoDesign.Engine.Adapter.Extensions.Internal
{
  internal static class EnumInternalExtensions
  {
    internal static ErrorCode GetDefaultErrorCode(this ErrorLevel level)
    {
      switch (level)
      {
        case ErrorLevel.FATAL: return ErrorCode.UNSPECIFIED_FATAL_ERROR;
        case ErrorLevel.ERROR: return ErrorCode.UNSPECIFIED_ERROR;
        case ErrorLevel.WARNING: return ErrorCode.UNSPECIFIED_WARNING;
        case ErrorLevel.INFO: return ErrorCode.GENERIC_INFO;
        // Any level outside the four listed throws instead of getting a code.
        default: throw new ArgumentOutOfRangeException(nameof(level), level, null);
      }
    }
  }
}

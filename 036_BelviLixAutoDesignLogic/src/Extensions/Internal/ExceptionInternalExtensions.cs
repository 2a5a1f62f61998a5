using System;
using System.Text.Json;

namespace BelviLix.AutoDesign.Logic.Extensions.Internal;

/// <summary>
///  Concrete class for extension methods on Exceptions.
/// </summary>
internal static class ExceptionInternalExtensions
{
    /// <summary>
    ///  Converts a TypeLoadException into a meaningful and informative serialized MADResult.
    /// </summary>
    /// <param name="ex">The exception that should be converted.</param>
    /// <returns>Returns the serialized MADResult.</returns>
    internal static string ToJsonSerializedMADResult(this TypeLoadException ex)
    {
        // Hand-built JSON, so the exception message is inserted unescaped. A message containing a
        // quote or a backslash yields JSON that cannot be parsed.
        return "{ \"Solutions\": { }, " +
               "\"Error\": { \"ErrorCode\": \"E-MA-API-TYPE_LOAD_FAILED\", " +
               $"\"FriendlyMessage\": \"{ex.Message}\", " +
               $"\"DeveloperMessage\": \"{ex.Message}\" }}, " +
               "\"ValidationErrors\":  { } }";
    }
    
    /// <summary>
    ///  Converts any exception into a meaningful and informative serialized MADResult.
    /// </summary>
    /// <param name="ex">The exception that should be converted.</param>
    /// <returns>Returns the serialized MADResult.</returns>
    internal static string ToJsonSerializedMADResult(this Exception ex)
    {
        // Same shape as the TypeLoadException overload but with an unhandled fatal error code. C#
        // overload resolution picks the TypeLoadException version when the static type is
        // TypeLoadException.
        return "{ \"Solutions\": { }, " +
               "\"Error\": { \"ErrorCode\": \"E-MA-API-UNHANDLED_FATAL_ERROR\", " +
               $"\"FriendlyMessage\": \"{JsonEncodedText.Encode(ex.Message)}\", " +
               $"\"DeveloperMessage\": \"{JsonEncodedText.Encode(ex.Message)}\" }}, " +
               "\"ValidationErrors\":  { } }";
    }
}

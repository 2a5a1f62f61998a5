/*
 * Copies an IMADException's error code, friendly message and developer message into a new result
 * Error object.
 */
using BelviLix.AutoDesign.Common.Interfaces.Exceptions;
using BelviLix.AutoDesign.Models.Data.Result;

namespace BelviLix.AutoDesign.Engine.Adapter.Extensions.Internal
{
  public static class MADExceptionExtensions
  {
    public static Error ToError(this IMADException madEx)
    {
      return new Error()
      {
        ErrorCode = madEx.ErrorCode,
        FriendlyMessage = madEx.FriendlyMessage,
        DeveloperMessage = madEx.DeveloperMessage
      };
    }
  }
}

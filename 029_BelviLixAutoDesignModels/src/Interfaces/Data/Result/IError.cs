/*
 * Error of a result, with a code plus a friendly message and a developer message.
 */
namespace BelviLix.AutoDesign.Models.Interfaces.Data.Result
{
    public interface IError
    {
        string ErrorCode { get; }

        string FriendlyMessage { get; }

        string DeveloperMessage { get; }
    }
}

/*
 * Outcome of a routing run, split by success or failure and by warning or error; NONE is 0.
 */
namespace BelviLix.AutoDesign.Models.Enums
{
    public enum ResultCode
    {
        NONE = 0,
        Success,
        SuccessWithWarn,
        FailureWithWarn,
        FailureWithError,
        FailureWithoutError
    }
}

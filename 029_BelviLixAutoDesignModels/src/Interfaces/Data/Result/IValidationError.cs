/*
 * A validation finding with its context, a description and a severity.
 */
using BelviLix.AutoDesign.Models.Enums;

namespace BelviLix.AutoDesign.Models.Interfaces.Data.Result
{
    public interface IValidationError
    {
        string Context { get; }

        string Description { get; }

        ValidationErrorSeverity Severity { get; }
    }
}

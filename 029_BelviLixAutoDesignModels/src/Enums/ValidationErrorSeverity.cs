/*
 * Severity of an IValidationError, ordered from INFO (0) to ERROR (2).
 */
namespace BelviLix.AutoDesign.Models.Enums
{
    public enum ValidationErrorSeverity
    {
        INFO,
        WARNING,
        ERROR
    }
}

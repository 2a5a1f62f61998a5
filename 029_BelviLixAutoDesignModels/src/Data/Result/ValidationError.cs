/*
 * A validation finding with a context, a description and a severity. The severity is serialized as
 * its enum name, and the debugger display shows all three on one line.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;

namespace BelviLix.AutoDesign.Models.Data.Result
{
    [DebuggerDisplay("{SeverityStr} '{Description}' at {Context}")]
    [DataContract(Name = "ValidationError", Namespace = "")]
    public class ValidationError : IValidationError
    {
        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "Context")]
        public string Context { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "Description")]
        public string Description { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "Severity")]
        public string SeverityStr
        {
            get => Severity.ToString("G"); // "G" = general
            // The parse is case-insensitive. Text that does not match falls back to the enum's
            // default value, so an unknown severity is accepted rather than rejected.
            set => Severity = Enum.TryParse(value, true, out ValidationErrorSeverity vp) ? vp : default(ValidationErrorSeverity);
        }
        [IgnoreDataMember]
        public ValidationErrorSeverity Severity { get; set; }
    }
}

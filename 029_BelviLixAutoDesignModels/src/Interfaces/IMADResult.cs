/*
 * Routing result: metadata, the list of solutions, an error object and the validation errors
 * found.
 */
using System.Collections.Generic;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;

namespace BelviLix.AutoDesign.Models.Interfaces
{
    public interface IMADResult
    {
        IResultMetaData MetaData { get; }

        IEnumerable<IRoutingSolution> Solutions { get; }

        IError Error { get; }

        IEnumerable<IValidationError> ValidationErrors { get; }
    }
}

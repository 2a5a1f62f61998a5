/*
 * One solution within a result: its metadata and its routes.
 */
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Models.Interfaces.Data.Result
{
    public interface IRoutingSolution
    {
        IRoutingSolutionMetaData MetaData { get; }

        IEnumerable<IRoute> Routes { get; }
    }
}

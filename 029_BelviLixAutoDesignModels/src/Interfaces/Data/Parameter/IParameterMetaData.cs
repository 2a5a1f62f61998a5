/*
 * Identity and timing of a request; each of the three times may be null.
 */
using System;

namespace BelviLix.AutoDesign.Models.Interfaces.Data.Parameter
{
    public interface IParameterMetaData
    {
        string Id { get; }

        DateTime? RequestTime { get; }

        DateTime? StartTime { get; }

        DateTime? EndTime { get; }
    }
}

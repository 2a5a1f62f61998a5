/*
 * Scoring of a solution: group, score, coverage, preferred maximum route length, ML switch and
 * confidence, control value arrays and named cost components.
 */
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Models.Interfaces.Data.Result
{
    public interface IRoutingSolutionMetaData
    {
        string Group { get; }

        float Score { get; }

        float Coverage { get; }

        double PreferredMaxRouteLength { get; }

        bool MLEnabled { get; }

        float MLConfidenceLevel { get; }

        List<float[]> ControlValues { get; }

        KeyValuePair<string, float>[] CostComponents { get; }
    }
}

/*
 * Routing result listed by ISolverService.Solve: a path of double-precision 3D vectors plus
 * metadata with a relative score and search method.
 */
using System.Collections.Generic;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.Enums;
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Engine.Interfaces.Models.Result
{
    /// <summary>
    /// Model for a routing result.
    /// </summary>
    public interface IRoutingResult
    {
        IRoutingResultMeta Meta { get; }
        List<IVector3<double>> Path { get; }
    }

    /// <summary>
    /// IRoutingResultMPCMeta extends this with MPC-specific data.
    /// </summary>
    public interface IRoutingResultMeta
    {
        float RelativeScore { get; }
        SearchMethod SearchMethod { get; }
    }
}

using System.Collections.Generic;
using BelviLix.AutoDesign.Engine.Interfaces.Models.Result;

namespace BelviLix.AutoDesign.Engine.Interfaces
{
    /// <summary>
    /// Solver service doing the routing.
    /// </summary>
    public interface ISolverService
    {
        /// <summary>
        /// Solves a routing with the provided configuration.
        /// </summary>
        List<IRoutingResult> Solve(ISolverConfiguration conf);
    }
}

/*
 * Total time per invoked method, as pairs of name and long value.
 */
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Models.Interfaces.Data.Result
{
    public interface IRoutingPerformanceMetrics
    {
        List<(string, long)> MethodInvocationTotalTimes { get; }
    }
}

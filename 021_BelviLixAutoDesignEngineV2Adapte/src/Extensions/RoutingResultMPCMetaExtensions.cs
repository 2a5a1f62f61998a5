using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Engine.Interfaces.Models.Result.MPC;

namespace BelviLix.AutoDesign.Engine.V2.Adapter.Extensions
{
    internal static class RoutingResultMPCMetaExtensions
    {
        /// <summary>
        /// The cost terms of the result's last state as name/value pairs; empty without cost data.
        /// </summary>
        public static KeyValuePair<string, float>[] CostComponentsArray(this IRoutingResultMPCMeta meta)
        {
            return meta?.CostData?.CostComponents?
                       .Select(cc => new KeyValuePair<string, float>(cc.Name, cc.CostValue))
                       .ToArray()
                   ?? new KeyValuePair<string, float>[0];
        }
    }
}

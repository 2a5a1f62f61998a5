using System.Collections.Generic;
using BelviLix.AutoDesign.Engine.Interfaces.Models.Result.MPC;

namespace BelviLix.AutoDesign.Engine.V1.Models.MPC
{
    /// <summary>
    /// How an MPC result was found: its goal, its score relative to the other results, the ML
    /// confidence, its cost terms and the controls that produced it.
    /// </summary>
    public class RoutingResultMPCMeta : IRoutingResultMPCMeta
    {
        public SearchMethod SearchMethod => SearchMethod.MPC;

        public string Goal { get; set; }

        public float RelativeScore { get; set; }

        public float SeenConfidence { get; set; }

        public IEnvironmentStateCost CostData { get; set; }

        public List<float[]> ControlValues { get; set; }
    }
}

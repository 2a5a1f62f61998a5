using System.Collections.Generic;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Models.Result.MPC;

namespace BelviLix.AutoDesign.Engine.Common.Models.MPC
{
  /// <summary>
  /// How an MPC result was found (both engine majors): its goal, its score relative to the other results, the ML
  /// confidence, its cost terms and the controls that produced it.
  /// </summary>
  public class RoutingResultMPCMeta : IRoutingResultMPCMeta
  {
    public SearchMethod SearchMethod => SearchMethod.Mpc;

    public string Goal { get; set; }

    public float RelativeScore { get; set; }

    public float SeenConfidence { get; set; }

    public IEnvironmentStateCost CostData { get; set; }

    public List<float[]> ControlValues { get; set; }
  }
}

/*
 * MPC routing metadata adding goal, seen confidence, control values and cost data to the base
 * score and method.
 */
using System.Collections.Generic;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Engine.Interfaces.Models.Result.MPC
{
    public interface IRoutingResultMPCMeta : IRoutingResultMeta
    {
        string Goal { get;}
        float SeenConfidence { get; }
        List<float[]> ControlValues { get; }
        IEnvironmentStateCost CostData { get; }
    }
}

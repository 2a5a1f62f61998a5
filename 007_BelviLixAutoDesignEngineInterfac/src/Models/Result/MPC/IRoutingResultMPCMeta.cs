using System.Collections.Generic;

namespace BelviLix.AutoDesign.Engine.Interfaces.Models.Result.MPC
{
    /// <summary>
    /// ControlValues holds one control vector for each step of the chosen trajectory.
    /// </summary>
    public interface IRoutingResultMPCMeta : IRoutingResultMeta
    {
        string Goal { get;}
        float SeenConfidence { get; }
        List<float[]> ControlValues { get; }
    }
}

using System.Collections.Generic;
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// One result of the MPC solver: route, control, samples and cost.
    /// </summary>
    public interface IMPCSolverResult
    {
        int OrderNumber { get; set; }
        string Method { get; set; }
        string Goal { get; set; }
        List<IVector3<double>> RoutePoints { get; set; }
        IEnvironmentControl Control { get; set; }
        IEnvironmentControl NormalizedControl { get; set; }
        IEnvironmentSamples Samples { get; set; }
        IEnvironmentControlCost Cost { get; set; }
    }
}

/*
 * Holds one solver result as mutable properties: an order number, method and goal labels, route
 * points, raw and normalized control, samples and cost. MPCResultKeep groups these results by Goal
 * and ranks them by Cost.LastStateCost.
 */
using BelviLix.AutoDesign.Engine.Interfaces.Models;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Engine.Common.Models.MPC
{
  public class MpcSolverResult : IMPCSolverResult, ISolverResult
  {
    public int OrderNumber { get; set; }
    public string Method { get; set; }
    public string Goal { get; set; }
    public List<IVector3<double>> RoutePoints { get; set; }
    public IEnvironmentControl Control { get; set; }
    public IEnvironmentControl NormalizedControl { get; set; }
    public IEnvironmentSamples Samples { get; set; }
    public IEnvironmentControlCost Cost { get; set; }
  }
}

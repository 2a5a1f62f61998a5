using System.Collections.Generic;
using BelviLix.AutoDesign.Engine.Interfaces.Models.Result;
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Engine.Common.Models
{
  /// <summary>
  /// One routed solution of an engine (both engine majors): the route's points and how it was found.
  /// </summary>
  public class RoutingResult : IRoutingResult
  {
    public List<IVector3<double>> Path { get; set; }

    public IRoutingResultMeta Meta { get; set; }
  }
}

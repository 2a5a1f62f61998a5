/*
 * A polygon in space, described only by its sequence of three-dimensional double vertices.
 */
using System.Collections.Generic;
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Math.Interfaces.Geometry
{
  public interface IPolygon3
  {
    IEnumerable<IVector3<double>> Vertices { get; }
  }
}

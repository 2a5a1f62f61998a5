/*
 * A polygon in the plane, described only by its sequence of two-dimensional double vertices.
 */
using System.Collections.Generic;
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Math.Interfaces.Geometry
{
  public interface IPolygon2
  {
    IEnumerable<IVector2<double>> Vertices { get; }
  }
}

/*
 * A straight segment in space, given by its double-valued start and end points.
 */
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Math.Interfaces.Geometry
{
  public interface ILine
  {
    IVector3<double> StartPoint { get; }

    IVector3<double> EndPoint { get; }
  }
}

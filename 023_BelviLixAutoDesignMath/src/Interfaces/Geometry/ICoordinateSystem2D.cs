/*
 * A two-dimensional coordinate system described only by its X and Y axis vectors, with no origin.
 */
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Math.Interfaces.Geometry
{
  public interface ICoordinateSystem2D
  {
    IVector2<double> XAxis { get; }

    IVector2<double> YAxis { get; }
  }
}

/*
 * A three-dimensional box described by two double-valued corner vectors, Min and Max.
 */
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Math.Interfaces.Geometry
{
  public interface IBoundingBox3
  {
    IVector3<double> Min { get; }

    IVector3<double> Max { get; }
  }
}

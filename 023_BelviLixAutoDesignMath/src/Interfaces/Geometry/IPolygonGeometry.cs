/*
 * A geometry whose shape is a single three-dimensional polygon, reached through Polygon.
 */
namespace BelviLix.AutoDesign.Math.Interfaces.Geometry
{
  public interface IPolygonGeometry
  {
    IPolygon3 Polygon { get; }
  }
}

/*
 * Returns the point on a polygon's edges nearest a given point, keeping the earliest edge on ties.
 * First throws when the polygon has no edges.
 */
using System.Linq;
using MathNet.Spatial.Euclidean;

namespace BelviLix.AutoDesign.Math.Extensions.MathNet
{
	public static class Polygon2DExtensions
	{
		public static Point2D GetClosestPointOnPolygon(this Polygon2D polygon, Point2D tP)
		{
			return (from edge in polygon.Edges
					orderby edge.ClosestPointTo(tP).DistanceTo(tP)
					select edge.ClosestPointTo(tP)).First();
		}
	}
}

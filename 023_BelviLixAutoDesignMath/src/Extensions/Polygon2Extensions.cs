/*
 * Builds a MathNet Polygon2D from an IPolygon2, converting each vertex with ToPoint2D and keeping
 * vertex order.
 */
using System.Linq;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using MathNet.Spatial.Euclidean;

namespace BelviLix.AutoDesign.Math.Extensions
{
	public static class Polygon2Extensions
	{
		public static Polygon2D ToPolygon2D(this IPolygon2 p)
		{
			return new Polygon2D(p.Vertices.Select(v => v.ToPoint2D()));
		}
	}
}

using System.Linq;
using MathNet.Spatial.Euclidean;

namespace BelviLix.AutoDesign.ML.RadiatorConnections.Score.Extensions.MathNet
{
    /// <summary>
    /// Small helpers over the MathNet.Spatial types the route measurements use.
    /// </summary>
    public static class MathNetExtensions
    {
        private const double Tolerance = 1e-6;

        public static Line2D ToLine2D(this LineSegment2D segment)
        {
            return new Line2D(segment.StartPoint, segment.EndPoint);
        }

        /// <summary>
        /// Area by the shoelace formula, without checking that the polygon is simple.
        /// </summary>
        public static double GetAreaQuickAndDirty(this Polygon2D polygon)
        {
            var vertices = polygon.Vertices.ToList();
            double doubleArea = 0;
            for (int i = 0; i < vertices.Count; i++)
            {
                var current = vertices[i];
                var next = vertices[(i + 1) % vertices.Count];
                doubleArea += current.X * next.Y - next.X * current.Y;
            }
            return System.Math.Abs(doubleArea) / 2;
        }

        public static bool AlmostEqual(this Point2D point, Point2D other)
        {
            return point.Equals(other, Tolerance);
        }
    }
}

/*
 * Extension methods for 2D segments and infinite lines: distances, closest and projected points,
 * intersections, parallelism, end offsets, polygon assembly, and equality that ignores direction.
 * Segment intersection first intersects the two infinite lines, then keeps the crossing only if
 * IsOnSegment accepts it for both segments. Several methods rebuild the infinite line with
 * Start.LineToPoint(End) before doing any work. LineSegmentComparer hands equality and hashing to
 * AreEqual and GetCombinedHashCode, which agree with each other, so a segment and its reverse are
 * treated as the same key. The tolerances are different in each method.
 */
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Models.Data.Numerics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Models.Extensions.Data.Numerics
{
    public static class LineSegment2Extensions
    {
        /// <summary>
        /// Finds the foot of the perpendicular from the point to the segment's line and snaps it to
        /// the nearer endpoint when it falls outside the segment. For example, with segment
        /// (0,0)-(2,0) and point (3,1), the foot is (3,0). The vectors to it from Start and End,
        /// (3,0) and (1,0), share the unit direction (1,0), so the nearer endpoint End is used and
        /// the distance is about 1.414.
        /// </summary>
        public static double GetDistance(this LineSegment2 segment, Vector2 point, out Vector2? closestPoint)
        {
            closestPoint = null;
            if (!segment.Start.Equals(segment.End))
            {
                Line2 line = segment.Start.LineToPoint(segment.End);
                // This turns the direction by a quarter turn, giving a direction perpendicular to
                // the segment, so the line through the point meets the segment's line at the foot.
                Vector2 orthoLinePoint = new Vector2(line.Direction.Y, -line.Direction.X);

                Line2 orthoLine = point.LineToPoint(point + orthoLinePoint);
                Vector2 intersection = line.IntersectWith(orthoLine).Value;
                if (!intersection.Equals(segment.Start) && !intersection.Equals(segment.End))
                {
                    Vector2 dir1 = intersection - segment.Start;
                    Vector2 dir2 = intersection - segment.End;

                    Vector2 unitDir1 = dir1.Normalize();
                    Vector2 unitDir2 = dir2.Normalize();
                    // A foot between the endpoints gives opposite unit vectors from Start and End.
                    // Equal unit vectors mean both endpoints lie on the same side of the foot, so
                    // the foot is off the segment.
                    if (unitDir1.Equals(unitDir2))
                    {
                        if (dir1.Length < dir2.Length)
                        {
                            intersection = segment.Start;
                        }
                        else
                        {
                            intersection = segment.End;
                        }
                    }
                }
                closestPoint = intersection;
                return (closestPoint.Value - point).Length;
            }

            // A zero-length segment reports its Start and the distance from the point to it.
            closestPoint = segment.Start;
            return (segment.Start - point).Length;
        }

        public static Vector2? IntersectWith(this LineSegment2 segment, LineSegment2 other)
        {
            Line2 line = segment.Start.LineToPoint(segment.End);
            Line2 otherLine = other.Start.LineToPoint(other.End);

            Vector2? result = line.IntersectWith(otherLine);

            // A crossing of the infinite lines counts only if it lies on both segments.
            if (result != null && IsOnSegment(segment, result.Value) && IsOnSegment(other, result.Value))
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Rewrites each line in slope/constant form and solves for the crossing. A vertical line
        /// has a slope of ±infinity and keeps its x in the constant. Any other line keeps its
        /// y-intercept, and for a horizontal line that is its y. Identical direction vectors return
        /// null at once.
        /// </summary>
        public static Vector2? IntersectWith(this Line2 line, Line2 other)
        {
            Vector2 p0 = line.Point;
            Vector2 op0 = other.Point;

            Vector2 e0 = line.Direction;
            Vector2 oe0 = other.Direction;

            if (e0.Equals(oe0))
            {
                return null;
            }

            double slope = DoubleExtensions.IsAlmostEqual(e0.X, 0, 1e-6)
                ? (DoubleExtensions.IsAlmostEqual(e0.Y, 0, 1e-6) ? 0d : e0.Y > 0 ? double.PositiveInfinity : double.NegativeInfinity)
                : e0.Y / e0.X;
            double constant = double.IsInfinity(slope) ? p0.X : DoubleExtensions.IsAlmostEqual(slope, 0, 1e-6) ? p0.Y : p0.Y - slope * p0.X;

            double oSlope = oe0.X == 0
                ? (DoubleExtensions.IsAlmostEqual(oe0.Y, 0, 1e-6) ? 0d : oe0.Y > 0 ? double.PositiveInfinity : double.NegativeInfinity)
                : oe0.Y / oe0.X;
            double oConstant = double.IsInfinity(oSlope) ? op0.X : DoubleExtensions.IsAlmostEqual(oSlope, 0, 1e-6) ? op0.Y : op0.Y - oSlope * op0.X;

            // Slopes within 1e-6 mean the lines are parallel. If the constants are exactly equal
            // the lines coincide, and the line's own point is returned as a representative
            // crossing. Otherwise there is no crossing.
            if (DoubleExtensions.IsAlmostEqual(slope, oSlope, 1e-6))
            {
                if (constant == oConstant)
                {
                    return p0;
                }
                return null;
            }

            // A vertical line fixes x at its constant, and the other line's equation then gives y.
            if (double.IsInfinity(slope))
            {
                return new Vector2(constant, oSlope * constant + oConstant);
            }
            else if (double.IsInfinity(oSlope))
            {
                return new Vector2 (oConstant, slope * oConstant + constant);
            }
            else
            {
                // For example, y = x (constant 0) and y = -x + 2 (constant 2) give crossX = (2 -
                // 0) / (1 - (-1)) = 1 and crossY = 1.
                double crossX = (oConstant - constant) / (slope - oSlope);
                double crossY = slope * crossX + constant;
                return new Vector2 (crossX, crossY);
            }
        }

        public static bool AreParallel(this Line2 line, Line2 other)
        {
            return line.Direction.IsParallelTo(other.Direction);
        }

        /// <summary>
        /// Projects the point onto the infinite line.
        /// </summary>
        public static Vector2 NearestPointOnLine(this Line2 line, Vector2 pnt)
        {
            var dir = line.Direction.Normalize();
            var len = (pnt - line.Point).DotProduct(dir);

            return line.Point + dir * len;
        }

        /// <summary>
        /// A point within the tolerance of either endpoint counts as on the segment. Otherwise the
        /// unit vectors from Start and End to the point must cancel. For segment (0,0)-(4,0), the
        /// point (1,0) gives (1,0) + (-1,0) = 0 and passes. The point (5,0) gives (1,0) + (1,0), of
        /// length 2, and fails. The same tolerance is used for endpoint closeness and for the
        /// length of the sum.
        /// </summary>
        public static bool IsOnSegment(this LineSegment2 segment, Vector2 point, double tolerance = 0.001)
        {
            if (segment.Start.IsAlmostEqual(point, tolerance) || segment.End.IsAlmostEqual(point, tolerance))
            {
                return true;
            }

            Vector2 dir1 = (point - segment.Start).UnitVector();
            Vector2 dir2 = (point - segment.End).UnitVector();

            Vector2 dir3 = dir1 + dir2;
            return DoubleExtensions.IsAlmostEqual(dir3.Length, 0, tolerance);
        }

        /// <summary>
        /// Projects onto the infinite line through the segment. The result is not clamped, so it
        /// may lie beyond Start or End.
        /// </summary>
        public static Vector2 NearestPointOnLine(this LineSegment2 segment, Vector2 pnt)
        {
            var dir = segment.Direction.Normalize();

            var vec = pnt.Subtract(segment.Start);
            var len = vec.DotProduct(dir);

            return segment.Start.Add(dir.Multiply(len));
        }

        public static IVector2<double> NearestPointOnLine(this LineSegment2 segment, IVector2<double> pnt)
        {
            var dir = segment.Direction.Normalize();

            IVector2<double> vec = pnt.Subtract(segment.Start);
            double len = vec.DotProduct(dir);

            return segment.Start.Add(dir.Multiply(len));
        }

        /// <summary>
        /// Vertical segments return Start.X and horizontal ones return Start.Y. Any other segment
        /// returns slope*x - y, the negative of its y-intercept. For example, Start (1,3) with
        /// direction (1,1) gives 1 - 3 = -2, while the intercept is 2.
        /// </summary>
        public static double GetConstant(this LineSegment2 ls2)
        {
            var direction = ls2.Direction;
            if (direction.X == 0)
                return ls2.Start.X;
            if (direction.Y == 0)
                return ls2.Start.Y;

            var slope = GetSlope(direction);
            return slope * ls2.Start.X - ls2.Start.Y;
        }

        /// <summary>
        /// A zero vector has no slope and gets 0. A vertical direction gets an infinity whose sign
        /// follows Y.
        /// </summary>
        private static double GetSlope(Vector2 dir)
        {
            if (dir.X != 0)
                return dir.Y / dir.X;
            if (dir.Y != 0)
                return dir.Y > 0 ? double.PositiveInfinity : double.NegativeInfinity;
            //point
            return 0;
        }

        /// <summary>
        /// Moves Start forward and End backward along Direction by offset times Direction. It
        /// returns false, leaving both outputs at their defaults, when offset exceeds half the
        /// Length. Only that upper bound is checked, so a negative offset moves the points outward.
        /// </summary>
        public static bool GetOffsettedPoints(this LineSegment2 ls2, double offset, out Vector2 start, out Vector2 end)
        {
            start = default;
            end = default;

            if (offset > ls2.Length / 2)
                return false;

            var offsetDir = Vector2.Multiply(ls2.Direction, offset);
            var reverseDir = Vector2.Multiply(offsetDir, -1);

            start = Vector2.Sum(ls2.Start, offsetDir);
            end = Vector2.Sum(ls2.End, reverseDir);
            return true;
        }

        public static double ClosestDistanceTo(this LineSegment2 ls2, Vector2 point)
        {
            Vector2 closestPoint;
            return ClosestDistanceTo(ls2, point, out closestPoint);
        }

        public static double ClosestDistanceTo(this LineSegment2 ls2, Vector2 point, out Vector2 closestPoint)
        {
            closestPoint = ClosestPointTo(ls2, point, true);
            return (closestPoint - point).Length;
        }

        /// <summary>
        /// Takes the scalar projection of the point onto Direction. When mustBeOnSegment is set it
        /// clamps that value to [0, Length], which matches distance along the segment when
        /// Direction has unit length. For example, segment (0,0)-(4,0) with Direction (1,0) and
        /// point (6,2) gives 6, clamped to 4, so the result is (4,0).
        /// </summary>
        public static Vector2 ClosestPointTo(this LineSegment2 ls2, Vector2 point, bool mustBeOnSegment)
        {
            double dot = (point - ls2.Start).DotProduct(ls2.Direction);

            if (mustBeOnSegment)
            {
                if (dot < 0)
                    dot = 0;
                else if (dot > ls2.Length)
                    dot = ls2.Length;
            }

            Vector2 extDir = dot * ls2.Direction;

            return ls2.Start + extDir;
        }

        /// <summary>
        /// Retrieves infinite line from line segment.
        /// </summary>
        /// <returns></returns>
        public static Line2 ToLine(this LineSegment2 ls2)
        {
            return ls2.Start.LineToPoint(ls2.End);
        }

        /// <summary>
        /// Tolerance is in degrees. Angles near 0 or near 180 both count, so segments pointing
        /// opposite ways are still parallel.
        /// </summary>
        public static bool IsParallelTo(this LineSegment2 ls2, LineSegment2 other, double tolerance = 0.000001)
        {
            var angleBetween = ls2.Direction.AngleBetween(other.Direction);
            var valueInDegrees = angleBetween.ValueInDegrees;
            return valueInDegrees <= tolerance || valueInDegrees >= 180 - tolerance;
        }

        /// <summary>
        /// Only angles near 0 count, so opposite directions fail here, unlike IsParallelTo.
        /// </summary>
        public static bool IsSameDirectionTo(this LineSegment2 ls2, LineSegment2 other, double tolerance = 0.000001)
        {
            return ls2.Direction.AngleBetween(other.Direction).ValueInDegrees <= tolerance;
        }

        /// <summary>
        /// A zero-length segment returns Start unchanged.
        /// </summary>
        public static Vector2 GetMidPoint(this LineSegment2 segment)
        {
            if (!segment.Start.Equals(segment.End))
            {
                return new Vector2 { X = (segment.Start.X + segment.End.X) / 2, Y = (segment.Start.Y + segment.End.Y) / 2 };
            }

            return segment.Start;
        }

        /// <summary>   
        /// Get Euclidian distance between the point and line segment.   
        /// </summary>   
        /// <param name="segment">The line segment.</param>   
        /// <param name="point">The point to check distance.</param>   
        /// <returns>The Euclidian distance</returns>   
        public static double GetEuclidianDistance(this LineSegment2 segment, Vector2 point)
        {
            // dot and dox first hold the segment's x and y extent. Later they hold the offset from
            // the point to the closest point.
            var dot = segment.End.X - segment.Start.X;
            var dox = segment.End.Y - segment.Start.Y;

            // A zero-length segment would make the projection's divisor zero, so it goes straight
            // to the point-to-Start distance.
            if (!segment.Start.Equals(segment.End))
            {
                // The projection parameter is 0 at Start and 1 at End. For example, segment
                // (0,0)-(4,0) and point (2,3) give 8/16 = 0.5, closest point (2,0) and distance 3.
                var uvx = ((point.X - segment.Start.X) * dot + (point.Y - segment.Start.Y) * dox) / (dot * dot + dox * dox);

                // Values outside [0,1] mean the projection lies past an endpoint, so that endpoint
                // is the closest point.
                if (uvx < 0)
                {
                    dot = point.X - segment.Start.X;
                    dox = point.Y - segment.Start.Y;
                }
                else if (uvx > 1)
                {
                    dot = point.X - segment.End.X;
                    dox = point.Y - segment.End.Y;
                }
                else
                {
                    var closestPoint = new Vector2(segment.Start.X + uvx * dot, segment.Start.Y + uvx * dox);
                    dot = point.X - closestPoint.X;
                    dox = point.Y - closestPoint.Y;
                }

                return System.Math.Sqrt(dot * dot + dox * dox);
            }
            else
            {
                dot = point.X - segment.Start.X;
                dox = point.Y - segment.Start.Y;
                return System.Math.Sqrt(dot * dot + dox * dox);
            }
        }

        /// <summary>
        /// Converts line segments to polygon.
        /// </summary>
        /// <param name="lineSegments"></param>
        /// <returns></returns>
        public static Polygon2 ToPolygon(this IEnumerable<LineSegment2> lineSegments)
        {
            // Each segment's Start becomes a polygon vertex in input order, and its End is used
            // only to check that the chain connects.
            var starts = new List<Vector2>();
            var ends = new List<Vector2>();
            foreach (var ls in lineSegments)
            {
                starts.Add(ls.Start);
                ends.Add(ls.End);
            }

            var polygon = new Polygon2();
            if (starts.Count != ends.Count) return polygon;

            // Each End must match the next segment's Start within 1e-6, and the modulo wraps the
            // last segment back to the first so the ring is closed. Any gap returns a polygon with
            // no vertices assigned. Empty input assigns an empty vertex list.
            for (var i = 0; i < ends.Count; i++)
            {
                if (!ends[i].IsAlmostEqual(starts[(i + 1) % starts.Count], 1.0E-6))
                {
                    return polygon;
                }
            }

            polygon.Vertices = starts;
            return polygon;
        }

        public static List<LineSegment2> GetTopNLongest(this IEnumerable<LineSegment2> lineSegments, int n)
        {
            if (lineSegments == null)
            {
                throw new ArgumentNullException(nameof(lineSegments));
            }

            // OrderByDescending is stable, so equal lengths keep input order. An n larger than the
            // count returns all segments, and an n of zero or less returns an empty list.
            return lineSegments.OrderByDescending(segment => segment.Length).Take(n).ToList();
        }

        /// <summary>
        /// Checks if two line segment objects are the same.
        /// </summary>
        /// <param name="segment1"></param>
        /// <param name="segment2"></param>
        /// <returns></returns>
        public static bool AreEqual(this LineSegment2 segment1, LineSegment2 segment2)
        {
            // Endpoints are compared with exact Equals, in either orientation, so a reversed
            // segment is equal to the original.
            return ((segment1.Start.Equals(segment2.Start)) && (segment1.End.Equals(segment2.End))) ||
                    ((segment1.Start.Equals(segment2.End)) && (segment1.End.Equals(segment2.Start)));
        }

        /// <summary>
        /// Get the combined hashcode of the start and end points.
        /// </summary>
        /// <param name="segment"></param>
        /// <returns></returns>
        public static int GetCombinedHashCode(this LineSegment2 segment)
        {
            // XOR is symmetric, so a reversed segment hashes the same, which matches AreEqual. A
            // segment whose Start equals End hashes to 0.
            return segment.Start.GetHashCode() ^ segment.End.GetHashCode();
        }

        /// <summary>
        /// Generates a random point that is on line
        /// </summary>
        /// <param name="segment"></param>
        /// <returns></returns>
        public static Vector2 GetRandomPointOnLine(this LineSegment2 segment)
        {
            Random random = new Random();

            // NextDouble lies in [0,1), so the interpolated point runs from Start toward End.
            double t = random.NextDouble();

            double x = segment.Start.X + t * (segment.End.X - segment.Start.X);
            double y = segment.Start.Y + t * (segment.End.Y - segment.Start.Y);

            return new Vector2(x, y);
        }
    }

    /// <summary>
    /// Comparer class to create hash map.
    /// </summary>
    public class LineSegmentComparer : IEqualityComparer<LineSegment2>
    {
        public bool Equals(LineSegment2 segment1, LineSegment2 segment2)
        {
            return segment1.AreEqual(segment2);
        }

        public int GetHashCode(LineSegment2 segment)
        {
            return segment.GetCombinedHashCode();
        }
    }
}

/*
 * Geometry helpers for a Boundary whose CornerPoints form a closed outline: side i runs from
 * corner i to corner i + 1, and the last side runs back to corner 0. IsValid, GetSideLines and
 * GetLongestEdgeLength work only with exactly four corners. The perimeter and closest-edge
 * searches work with any number of corners. FindNearestDistancePoint projects a point onto the
 * outline through FindClosestPoint, which uses FindClosestEdge. It then uses FindClosestPointIndex
 * and CalculateTotalEdgeDistance to score candidate corners by the distance walked along the
 * outline. GetWorldPoints maps the closed corner loop through an inverted transformation.
 */
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Domain.Common.Models;
using BelviLix.AutoDesign.Engine.Interact.Enums;
using BelviLix.AutoDesign.Math.Models;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Models.Extensions;

namespace BelviLix.AutoDesign.Domain.UFH.Extensions
{
    public static class BoundaryExtensions
    {
        /// <summary>
        /// Returns Count + 1 points: the corners in order with corner 0 repeated at the end so the
        /// loop is closed. Each point is mapped by objectCs after Invert is called on it. Four
        /// corners give five points, and at least one corner is needed for the index on corner 0.
        /// </summary>
        public static List<Vector3> GetWorldPoints(this Boundary boundary, RigidTransformation3 objectCs)
        {
            // Do not modify the input.
            objectCs.Invert();
            List<Vector3> worldPoints = boundary.CornerPoints.ToList();
            worldPoints.Add(boundary.CornerPoints[0]);
            List<Vector3> transformedPoints = new List<Vector3>() { Capacity = worldPoints.Capacity };
            Vector3 copy = new Vector3(); // To reduce overhead
            for (int i = 0; i < worldPoints.Count; i ++)
            {
                Vector3 p = worldPoints[i];
                // TransformPoint writes its result into copy, which is reused as the output for
                // every point.
                objectCs.TransformPoint(ref p, ref copy);
                transformedPoints.Add(copy);
            }

            return transformedPoints;
        }
        
        /// <summary>
        /// True only for exactly four corners where each pair of neighbours, corner 3 and corner 0
        /// included, lies at least 1e-5 apart. Corners that are not neighbours are not compared, so
        /// corners 0 and 2 may coincide.
        /// </summary>
        public static bool IsValid(this Boundary boundary)
        {
            // It should always consist of 4 points
            if (boundary.CornerPoints.Count != 4) return false;

            // Check if any two adjacent points are the same
            if (boundary.CornerPoints[0].DistanceTo(boundary.CornerPoints[1]) < 1.0e-5) return false;
            if (boundary.CornerPoints[1].DistanceTo(boundary.CornerPoints[2]) < 1.0e-5) return false;
            if (boundary.CornerPoints[2].DistanceTo(boundary.CornerPoints[3]) < 1.0e-5) return false;
            if (boundary.CornerPoints[3].DistanceTo(boundary.CornerPoints[0]) < 1.0e-5) return false;

            return true;
        }

        public static List<LineSegment3> GetSideLines(this Boundary boundary)
        {
            // A boundary that fails IsValid gives an empty list, not an exception. Otherwise the
            // sides follow corner order, with the closing side from corner 3 to corner 0 last.
            if (!boundary.IsValid()) return new List<LineSegment3>();
            
            var side1 = new LineSegment3(boundary.CornerPoints[0], boundary.CornerPoints[1]);
            var side2 = new LineSegment3(boundary.CornerPoints[1], boundary.CornerPoints[2]);
            var side3 = new LineSegment3(boundary.CornerPoints[2], boundary.CornerPoints[3]);
            var side4 = new LineSegment3(boundary.CornerPoints[3], boundary.CornerPoints[0]);
            
            return new List<LineSegment3>(){side1, side2, side3, side4};
        }
        
        /// <summary>
        /// Only the count is checked, unlike IsValid, so zero-length sides are accepted. A 3 by 4
        /// rectangle gives 4.
        /// </summary>
        public static double GetLongestEdgeLength(this Boundary boundary)
        {
            if (boundary.CornerPoints.Count != 4)
            {
                throw new System.InvalidOperationException("Boundary must have exactly four corner points.");
            }

            var length1 = boundary.CornerPoints[0].DistanceTo(boundary.CornerPoints[1]);
            var length2 = boundary.CornerPoints[1].DistanceTo(boundary.CornerPoints[2]);
            var length3 = boundary.CornerPoints[2].DistanceTo(boundary.CornerPoints[3]);
            var length4 = boundary.CornerPoints[3].DistanceTo(boundary.CornerPoints[0]);

            return System.Math.Max(System.Math.Max(System.Math.Max(length1, length2), length3), length4);
        }

        /// <summary>
        /// The enum's integer value picks the start corner, and the next corner is the end, both
        /// taken modulo the corner count so the side wraps to corner 0. A value of 3 with four
        /// corners gives corner 3 to corner 0. With no corners the modulo divides by zero and
        /// throws.
        /// </summary>
        public static LineSegment3 GetMatchingBoundaryLineByStartDirection(this Boundary boundary, Direction dir)
        {
            return new LineSegment3(boundary.CornerPoints[(int)dir % boundary.CornerPoints.Count], 
                                    boundary.CornerPoints[((int)dir + 1) % boundary.CornerPoints.Count]);
        }

        /// <summary>
        /// Sums every side, the closing side from the last corner back to corner 0 included. A
        /// square with side 2 gives 8.
        /// </summary>
        public static double CalculateTotalEdgeDistance(this Boundary boundary)
        {
            double totalEdgeDistance = 0.0;
            // Letting i reach Count makes i % Count equal 0 on the last pass, which adds the
            // closing side. No corners gives 0.
            for (int i = 1; i <= boundary.CornerPoints.Count; ++i)
            {
                var edgeDist = boundary.CornerPoints[i % boundary.CornerPoints.Count].DistanceTo(boundary.CornerPoints[i - 1]);
                totalEdgeDistance += edgeDist;
            }

            return totalEdgeDistance;
        }

        /// <summary>
        /// Every side is searched, the side from the last corner back to corner 0 included. With
        /// no corners the result is null.
        /// </summary>
        public static LineSegment3? FindClosestEdge(this Boundary boundary, Vector3 point)
        {
            double minDist = double.MaxValue;
            LineSegment3? closestEdge = null;
            // Side i runs from corner i to the wrapped next corner. The strict comparison keeps
            // the earliest side when two are equally close.
            for (int i = 0; i < boundary.CornerPoints.Count; ++i)
            {
                var edge = new LineSegment3(boundary.CornerPoints[i], boundary.CornerPoints[(i + 1) % boundary.CornerPoints.Count]);
                var currentDist = edge.DistanceTo(point);
                if (currentDist < minDist)
                {
                    minDist = currentDist;
                    closestEdge = edge;
                }
            }
            
            return closestEdge;
        }

        public static Vector3? FindClosestPoint(this Boundary boundary, Vector3 point)
        {
            // The result is the projection of point onto the nearest side, so it lies on the
            // outline. It is null only when there are no corners.
            var closestEdge = boundary.FindClosestEdge(point);
            if (!closestEdge.HasValue) return null;
            return closestEdge.Value.ClosestPoint(point);
        }
        
        /// <summary>
        /// Each candidate that matches a corner in X and Y is scored by walking the corners from
        /// the first one ahead of the projected point. The score is the shorter of that walk and
        /// the rest of CalculateTotalEdgeDistance. A candidate that matches no corner is never
        /// picked.
        /// </summary>
        public static (Vector3?, double) FindNearestDistancePoint(this Boundary boundary, Vector3 point, List<Vector3> pointsTo)
        {
            // Scores start at float.MaxValue, while an unmatched candidate keeps double.MaxValue.
            // When nothing matches, the result is a null point with distance float.MaxValue.
            double nearest = float.MaxValue;
            Vector3? nearestPoint = null;
            var closestPoint = boundary.FindClosestPoint(point);
            // With no corners there is no projection, so the result is null with double.MaxValue.
            if (!closestPoint.HasValue) return (nearestPoint, double.MaxValue);
            // The walk starts at the first corner ahead of the projected point, not at the
            // projected point itself.
            int closestIndex = boundary.FindClosestPointIndex(closestPoint.Value);
            var corners = boundary.CornerPoints;
            var edgeAhead = new LineSegment3(corners[closestIndex], corners[ListExtensions.GetSafeIndex(corners, closestIndex + 1)]);
            // closestIndex + Count - 1 is passed rather than closestIndex - 1, so the value handed
            // to GetSafeIndex is not negative at corner 0.
            var edgeBehind = new LineSegment3(corners[ListExtensions.GetSafeIndex(corners, closestIndex + corners.Count - 1)], corners[closestIndex]);
            // The projected point lies on one of the two sides meeting at the nearest corner. If
            // it lies on the side ahead, that corner is behind it and the walk starts at the next
            // corner. A point sitting on the corner ties both distances and keeps the corner.
            if (edgeAhead.DistanceTo(closestPoint.Value) < edgeBehind.DistanceTo(closestPoint.Value))
            {
                closestIndex = ListExtensions.GetSafeIndex(corners, closestIndex + 1);
            }

            foreach (var potentialPoint in pointsTo)
            {
                double potentialNearest = double.MaxValue;
                double totalDist = 0.0;
                // The first step runs from the projected point to the first corner and later steps
                // run corner to corner, so totalDist is the length walked along the outline.
                Vector3 prevPoint = closestPoint.Value;
                for (int i = 0; i < boundary.CornerPoints.Count; ++i)
                {
                    int corner = ListExtensions.GetSafeIndex(boundary.CornerPoints, closestIndex + i);
                    var dist = boundary.CornerPoints[corner].DistanceTo(prevPoint);
                    totalDist += dist;
                    // Only X and Y are compared, so a candidate's Z is ignored.
                    if (DoubleExtensions.IsAlmostEqual(boundary.CornerPoints[corner].X, potentialPoint.X) &&
                        DoubleExtensions.IsAlmostEqual(boundary.CornerPoints[corner].Y, potentialPoint.Y))
                    {
                        // totalDist is the walk forwards, and the perimeter minus it is the walk
                        // the other way round. Take a square of side 2 with the point in the
                        // middle of side 0 to 1. The walk starts at corner 1 and reaches corner 3
                        // after 5, so the score is min(8 - 5, 5) = 3.
                        potentialNearest = System.Math.Min(boundary.CalculateTotalEdgeDistance() - totalDist, totalDist);
                        break;
                    }

                    prevPoint = boundary.CornerPoints[corner];
                }

                // The strict comparison keeps the earliest candidate among equal scores.
                if (potentialNearest < nearest)
                {
                    nearest = potentialNearest;
                    nearestPoint = potentialPoint;
                }
            }
            return (nearestPoint, nearest);
        }

        /// <summary>
        /// Returns the first corner at the smallest distance, or 0 when there are no corners.
        /// </summary>
        private static int FindClosestPointIndex(this Boundary boundary, Vector3 point)
        {
            double minDist = double.MaxValue;
            int index = 0;
            for (int i = 0; i < boundary.CornerPoints.Count; ++i)
            {
                var dist = boundary.CornerPoints[i].DistanceTo(point);
                if (dist < minDist)
                {
                    minDist = dist;
                    index = i;
                }
            }

            return index;
        }
    }
}

/*
 * Geometry helpers over a Boundary's corner list, read as a closed polygon whose sides run from
 * corner i to corner i+1 and close from the last corner back to corner 0. Some methods index
 * corners 0 to 3 directly and need exactly four corners, while others loop over any count using
 * modulo wrap-around. FindNearestDistancePoint chains FindClosestPoint (which uses
 * FindClosestEdge), the private FindClosestPointIndex and CalculateTotalEdgeDistance to measure
 * distance along the outline.
 */
using BelviLix.AutoDesign.Display.Enums;
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Models.Extensions;

namespace BelviLix.AutoDesign.Domain.UFH.Extensions
{
    public static class BoundaryExtensions
    {
        /// <summary>
        /// Maps the corners through the inverse of objectCs and returns a closed polyline: four
        /// corners give five points, the last repeating corner 0. Corner 0 is read, so an empty
        /// corner list cannot be handled.
        /// </summary>
        public static List<Vector3> GetWorldPoints(this Boundary boundary, RigidTransformation3 objectCs)
        {
            // Invert is called before any point is transformed, so every point goes through the
            // inverted transformation.
            objectCs.Invert();

            var points = boundary.CornerPoints.ToList();
            points.Add(boundary.CornerPoints[0]);
            var transformedPoints = new List<Vector3>();
            transformedPoints.Capacity = points.Capacity;
            var transformedPoint = default(Vector3);
            for (var i = 0; i < points.Count; ++i)
            {
                var point = points[i];
                objectCs.TransformPoint(ref point, ref transformedPoint);
                transformedPoints.Add(transformedPoint);
            }

            return transformedPoints;
        }

        /// <summary>
        /// Only checks that there are four corners and that all four sides, including the closing
        /// side 3-0, are at least 1e-05 long; the shape of the quadrilateral is not checked.
        /// </summary>
        public static bool IsValid(this Boundary boundary)
        {
            if (boundary.CornerPoints.Count != 4) return false;
            //boundary bounds must not contain edges whose length is smaller than 1e-05
            if (boundary.CornerPoints[0].DistanceTo(boundary.CornerPoints[1]) < 1e-05) return false;
            if (boundary.CornerPoints[1].DistanceTo(boundary.CornerPoints[2]) < 1e-05) return false;
            if (boundary.CornerPoints[2].DistanceTo(boundary.CornerPoints[3]) < 1e-05) return false;
            if (boundary.CornerPoints[3].DistanceTo(boundary.CornerPoints[0]) < 1e-05) return false;

            return true;
        }
        /// <summary>
        /// An invalid boundary yields an empty list rather than an exception; otherwise the sides
        /// come in order 0-1, 1-2, 2-3, 3-0.
        /// </summary>
        public static List<LineSegment3> GetSideLines(this Boundary boundary)
        {
            if (!boundary.IsValid()) return new List<LineSegment3>();
            var line01 = new LineSegment3(boundary.CornerPoints[0], boundary.CornerPoints[1]);
            var line12 = new LineSegment3(boundary.CornerPoints[1], boundary.CornerPoints[2]);
            var line23 = new LineSegment3(boundary.CornerPoints[2], boundary.CornerPoints[3]);
            var line30 = new LineSegment3(boundary.CornerPoints[3], boundary.CornerPoints[0]);

            return new List<LineSegment3>(){line01, line12, line23, line30};
        }
        /// <summary>
        /// Unlike GetSideLines, a wrong corner count throws, and short sides are not rejected.
        /// Example: corners (0,0), (4,0), (4,3), (0,3) give sides 4, 3, 4, 3, so the result is 4.
        /// </summary>
        public static double GetLongestEdgeLength(this Boundary boundary)
        {
            if (boundary.CornerPoints.Count != 4)
            {
                throw new InvalidOperationException("Boundary must have exactly four corner points.");
            }

            // Calculate the distances between each pair of adjacent points
            var distance01 = boundary.CornerPoints[0].DistanceTo(boundary.CornerPoints[1]);
            var distance12 = boundary.CornerPoints[1].DistanceTo(boundary.CornerPoints[2]);
            var distance23 = boundary.CornerPoints[2].DistanceTo(boundary.CornerPoints[3]);
            var distance30 = boundary.CornerPoints[3].DistanceTo(boundary.CornerPoints[0]);

            // Return the maximum distance
            return System.Math.Max(System.Math.Max(System.Math.Max(distance01, distance12), distance23), distance30);
        }
        /// <summary>
        /// The enum's integer value picks the start corner, and the next value the end corner, both
        /// reduced modulo the corner count. For example, a value of 3 with four corners gives the
        /// side from corner 3 to corner 0. An empty corner list makes the modulo divide by zero.
        /// </summary>
        public static LineSegment3 GetMatchingBoundaryLineByStartDirection(this Boundary boundary, Direction dir)
        {
            return new LineSegment3(
                boundary.CornerPoints[(int)dir % boundary.CornerPoints.Count],
                boundary.CornerPoints[(int)(dir + 1) % boundary.CornerPoints.Count]);
        }
        /// <summary>
        /// Perimeter. i runs from 1 to Count, and i % Count turns the last step into the closing
        /// side back to corner 0. Example: a 4 by 3 rectangle gives 4+3+4+3 = 14. No corners gives
        /// 0.
        /// </summary>
        public static double CalculateTotalEdgeDistance(this Boundary boundary)
        {
            double totalDistance = 0;

            // Calculate the distance for each edge, including the closing edge back to the first corner
            for (int i = 1; i <= boundary.CornerPoints.Count; i++)
            {
                var edgeDistance = boundary.CornerPoints[i % boundary.CornerPoints.Count].DistanceTo(boundary.CornerPoints[i - 1]);
                totalDistance += edgeDistance;
            }

            return totalDistance;
        }
        /// <summary>
        /// Returns null only when there are no corners. The strict &lt; means that on a tie the
        /// earlier side wins.
        /// </summary>
        public static LineSegment3? FindClosestEdge(this Boundary boundary, Vector3 point)
        {
            double minDistance = double.MaxValue;
            LineSegment3? closestEdge = null;

            // Iterate through each edge, including the last one which connects to the first
            for (int i = 0; i < boundary.CornerPoints.Count; i++)
            {
                var edge = new LineSegment3(boundary.CornerPoints[i], boundary.CornerPoints[(i + 1) % boundary.CornerPoints.Count]);
                double distance = edge.DistanceTo(point);

                if (distance < minDistance)
                {
                    minDistance = distance;
                    closestEdge = edge;
                }
            }

            return closestEdge;
        }
        /// <summary>
        /// Projects the point onto the nearest side found by FindClosestEdge, so the result lies on
        /// the outline.
        /// </summary>
        public static Vector3? FindClosestPoint(this Boundary boundary, Vector3 point)
        {
            var edge = boundary.FindClosestEdge(point);

            if (edge is null)
            {
                return null;
            }

            return edge.Value.ClosestPoint(point);

        }
        /// <summary>
        /// Example: square (0,0), (10,0), (10,10), (0,10), with the point projecting to (5,0). The
        /// walk starts at corner 1 and adds 5, 10 and 10, reaching 25 at target (0,10). Since 40-25
        /// = 15 is less than 25, the distance is 15.
        /// </summary>
        public static (Vector3? nearestPoint, double distance) FindNearestDistancePoint(this Boundary boundary, Vector3 point, List<Vector3> pointsTo)
        {
            // Starts at float.MaxValue, so when no target matches a corner the result is (null,
            // float.MaxValue) rather than double.MaxValue.
            double minDistance = float.MaxValue;
            Vector3? nearestPointTo = null;

            var closestPoint = boundary.FindClosestPoint(point);

            if (closestPoint is null)
            {
                return (nearestPointTo, double.MaxValue);
            }

            // The walk starts at the first corner ahead of the projected point, not at the projected
            // point itself.
            int startIndex = boundary.FindClosestPointIndex((Vector3)closestPoint);
            var corners = boundary.CornerPoints;
            var edgeAhead = new LineSegment3(corners[startIndex], corners[corners.GetSafeIndex(startIndex + 1)]);
            // The + Count - 1 form reaches the previous corner while keeping the argument
            // non-negative.
            var edgeBehind = new LineSegment3(corners[corners.GetSafeIndex(startIndex + corners.Count - 1)], corners[startIndex]);
            // If the projected point lies on the side leading away from the nearest corner, that
            // corner is behind it, so the walk starts one corner further on. When both distances
            // are equal, as at a corner itself, the start stays put.
            if (edgeAhead.DistanceTo((Vector3)closestPoint) < edgeBehind.DistanceTo((Vector3)closestPoint))
            {
                startIndex = corners.GetSafeIndex(startIndex + 1);
            }

            foreach (var pointTo in pointsTo)
            {
                // Stays double.MaxValue when the target is not a corner, so such a target never
                // wins the comparison below.
                double distanceToPointFromBoundaryClosestPoint = double.MaxValue;

                double distanceFromClosestPointOfBoundary = 0;
                var previous = (Vector3)closestPoint;

                // Navigate forward through the list to find the target point
                for (int offset = 0; offset < boundary.CornerPoints.Count; offset++)
                {
                    int currentIndex = boundary.CornerPoints.GetSafeIndex(startIndex + offset); // Ensure index is within bounds
                    double distance = boundary.CornerPoints[currentIndex].DistanceTo(previous);
                    distanceFromClosestPointOfBoundary += distance;

                    // Targets are matched to corners by X and Y only; Z is ignored.
                    if (boundary.CornerPoints[currentIndex].X.IsAlmostEqual(pointTo.X) &&
                        boundary.CornerPoints[currentIndex].Y.IsAlmostEqual(pointTo.Y))
                    {
                        // Take the shorter way around the boundary
                        distanceToPointFromBoundaryClosestPoint = System.Math.Min(boundary.CalculateTotalEdgeDistance() - distanceFromClosestPointOfBoundary, distanceFromClosestPointOfBoundary);
                        break; // Exit the loop once the target index is found
                    }
                    previous = boundary.CornerPoints[currentIndex];
                }

                // The strict < keeps the earliest target in pointsTo when two are equally near.
                if (distanceToPointFromBoundaryClosestPoint < minDistance)
                {
                    minDistance = distanceToPointFromBoundaryClosestPoint;
                    nearestPointTo = pointTo;
                }
            }

            return (nearestPointTo, minDistance);
        }

        /// <summary>
        /// Returns 0 for an empty corner list. On ties the lowest index wins, because only a
        /// strictly smaller distance replaces it.
        /// </summary>
        private static int FindClosestPointIndex(this Boundary boundary, Vector3 point)
        {
            double minDistance = double.MaxValue;
            int index = 0;

            // Iterate through each point in the boundary
            for (int i = 0; i < boundary.CornerPoints.Count; i++)
            {
                double distance = boundary.CornerPoints[i].DistanceTo(point);

                if (distance < minDistance)
                {
                    minDistance = distance;
                    index = i;
                }
            }

            return index;
        }

    }
}

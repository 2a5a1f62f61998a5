/*
 * Represents a 3D polyline as an ordered list of segments and derives geometry from it: area in
 * the XY plane, planarity, bounding box, point-in-polygon tests, intersections, nearest points and
 * arc-length positions. Most queries loop over Edges and hand the per-segment work to
 * LineSegment3, keeping either the nearest or the first hit. IsClosed gates AreaXY and
 * IsInsidePolygon. IsInsidePolygon builds on getBoundingBox and the counting Intersects overload.
 * MergeTwoClosedPolylines combines ClosestPoint, ClosestPointAndEdge and
 * FindClosestParametricPoints2 to splice two closed loops into one through a pair of bridge edges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Math.Models
{
    /// <summary>
    /// Edges is public and mutable, and every query reads it as it is at the time of the call. Only
    /// the point-list constructor chains each edge's start to the previous edge's end; IsClosed and
    /// IsSimple are the places that compare those endpoints.
    /// </summary>
    public class PolyLine3
    {
        public List<LineSegment3> Edges = new List<LineSegment3>();

        public PolyLine3()
        {
            this.Edges = new List<LineSegment3>();
        }

        /// <summary>
        /// Keeps the caller's list object itself rather than a copy, so later changes to that list
        /// show up in this polyline and the other way round.
        /// </summary>
        public PolyLine3(List<LineSegment3> edges)
        {
            this.Edges = edges;
        }
        /// <summary>
        /// Appends one point for each edge the segment test reports as hit, in edge order, without
        /// clearing retPoints first. A single scratch point is reused for every test.
        /// </summary>
        public void IntersectWithLine(LineSegment3 lineSegment, ref List<Vector3> retPoints, bool includeEndPoints)
        {
            Vector3 retPoint = new Vector3();

            foreach (LineSegment3 edge in Edges)
            {
                if(LineSegment3.LineIntersectWithLine(lineSegment, edge, ref retPoint, includeEndPoints) == true)
                {
                    retPoints.Add(retPoint);
                }
            }
        }

        /// <summary>
        /// Treats points as a closed ring: edge i runs from points[i] to points[(i+1) % Count], so
        /// four points give edges 0-1, 1-2, 2-3 and 3-0. Each hit appends the crossing point and
        /// the index i of the edge's first vertex, so hPoints and hIndices stay parallel; neither
        /// list is cleared. An empty list yields no edges, and a single point yields one edge from
        /// that point to itself.
        /// </summary>
        public static void IntersectWithListOfPoints(LineSegment3 line, List<Vector3> points,
            ref List<Vector3> hPoints, ref List<int> hIndices, bool includeEndPoints = false)
        {
            for (int i = 0; i < points.Count; ++i)
            {
                var edge = new LineSegment3(points[i], points[(i + 1) % points.Count]);
                var tempPoint = new Vector3();
                if (LineSegment3.LineIntersectWithLine(line, edge, ref tempPoint, includeEndPoints) == true)
                {
                    hPoints.Add(tempPoint);
                    hIndices.Add(i);
                }
            }
        }

        /// <summary>
        /// Builds n-1 edges from n points by joining each point to the next. If closed is set, it
        /// adds one more edge from the last point back to the first, so three points with closed
        /// set give three edges. Fewer than two points give an empty polyline whatever closed is.
        /// </summary>
        public PolyLine3(List<Vector3> points, bool closed)
        {
            Edges = new List<LineSegment3>();
            if (points.Count > 1)
            {
                // A capacity of n covers the n-1 open edges plus the closing one.
                Edges.Capacity = points.Count;                
                for (int i = 1; i < points.Count; i++)
                {
                    Edges.Add(new LineSegment3(points[i-1], points[i]));
                }

                if (closed == true)
                {
                    Edges.Add(new LineSegment3(Edges[Edges.Count - 1].EndPoint, Edges[0].StartPoint));
                }
            }
        }

        /// <summary>
        /// Averages the start and end point of every edge, so each shared vertex counts twice. For
        /// a closed loop this equals the plain average of its vertices.
        /// </summary>
        public Vector3 Midpoint()
        {
            Vector3 sum = new Vector3();
            foreach(var line in Edges)
            {
                sum += line.StartPoint;
                sum += line.EndPoint;
            }
            return sum * (1.0 / (Edges.Count * 2.0));
        }

        /// <summary>
        /// Uses the shoelace formula on the XY projection and ignores Z. It returns the absolute
        /// value, so vertex winding does not matter, and open polylines give 0. For the square
        /// (0,0),(2,0),(2,2),(0,2), the cross terms are 0, 4, 4 and 0, which sum to 8; half of that
        /// is 4.
        /// </summary>
        public double AreaXY()
        {
            if (this.IsClosed())
            {
                double area = 0;
                for (int i = 0; i < Edges.Count; i++)
                {
                    area += Edges[i].StartPoint.X * Edges[i].EndPoint.Y - Edges[i].EndPoint.X * Edges[i].StartPoint.Y;
                }
                area *= .5;
                return System.Math.Abs(area);
            }
            else
                return 0;
        }

        /// <summary>
        /// Takes the cross product of the first two edge directions as a normal. Each later edge
        /// direction must be perpendicular to that normal within 1e-7. Polylines with two or fewer
        /// edges count as planar.
        /// </summary>
        public bool IsPlanar()
        {
            if (Edges.Count > 2)
            {
                var baseDir = Edges[0].Direction().CrossProduct(Edges[1].Direction());
                for (int i = 2; i < Edges.Count; i++)
                {
                    if(System.Math.Abs(Edges[i].Direction().DotProduct(baseDir)) > 1e-7)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Scans both endpoints of each edge on each axis. Because min starts at double.MaxValue
        /// and max at double.MinValue, an empty polyline returns a min that lies above its max.
        /// </summary>
        public (Vector3, Vector3) getBoundingBox()
        {
            Vector3 ptMin = new Vector3(double.MaxValue, double.MaxValue, double.MaxValue);
            Vector3 ptMax = new Vector3(double.MinValue, double.MinValue, double.MinValue);

            foreach (var edge in Edges)
            {
                if (edge.StartPoint.X < ptMin.X) ptMin.X = edge.StartPoint.X;
                if (edge.EndPoint.X < ptMin.X) ptMin.X = edge.EndPoint.X;

                if (edge.StartPoint.Y < ptMin.Y) ptMin.Y = edge.StartPoint.Y;
                if (edge.EndPoint.Y < ptMin.Y) ptMin.Y = edge.EndPoint.Y;

                if (edge.StartPoint.Z < ptMin.Z) ptMin.Z = edge.StartPoint.Z;
                if (edge.EndPoint.Z < ptMin.Z) ptMin.Z = edge.EndPoint.Z;

                if (edge.StartPoint.X > ptMax.X) ptMax.X = edge.StartPoint.X;
                if (edge.EndPoint.X > ptMax.X) ptMax.X = edge.EndPoint.X;

                if (edge.StartPoint.Y > ptMax.Y) ptMax.Y = edge.StartPoint.Y;
                if (edge.EndPoint.Y > ptMax.Y) ptMax.Y = edge.EndPoint.Y;

                if (edge.StartPoint.Z > ptMax.Z) ptMax.Z = edge.StartPoint.Z;
                if (edge.EndPoint.Z > ptMax.Z) ptMax.Z = edge.EndPoint.Z;
            }

            return (ptMin, ptMax);
        }

        /// <summary>
        /// Settles the boundary case first, then rejects points off the plane of the first two
        /// edges. It then casts a segment from the point through the midpoint of an edge to beyond
        /// the bounding box, and applies the even-odd rule to the number of edges crossed. Open
        /// polylines are never inside. Example: take the unit square starting with edge (0,0)-(1,0)
        /// and the point (0.5,0.5). The ray runs down through (0.5,0) for (√2+0.5)×1.01 ≈ 1.93
        /// units and crosses one edge; 1 is odd, so the point is inside.
        /// </summary>
        public Boolean IsInsidePolygon(Vector3 point, bool includeBoundary = true)
        {
            if (this.IsClosed() == false)
            {
                return false;
            }

            var bbox = getBoundingBox();

            // A point lying on any edge skips the ray test, and includeBoundary alone decides the
            // answer.
            if (Intersects(point) == true)
            {
                if (includeBoundary == true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            // Vector from the point to the midpoint of the first edge. It serves both as the
            // plane-test vector and as the ray direction.
            Vector3 plusYOffset = (Edges[0].StartPoint + Edges[0].EndPoint) * 0.5 - point;
            Vector3 normal = Edges[0].Direction().CrossProduct(Edges[1].Direction());
            // A component along the normal of the first two edges means the point is off the
            // polygon's plane, so it cannot be inside.
            if(System.Math.Abs(plusYOffset.DotProduct(normal)) > 1e-7)
            {
                return false;
            }

            // The ray length is the box diagonal plus the distance to the aimed midpoint, raised
            // by 1%. This puts the ray's far end outside the polygon whatever its direction.
            Vector3 diagonal = bbox.Item2 - bbox.Item1;
            double length = diagonal.Norm() + plusYOffset.Norm();
            length *= 1.01;
            plusYOffset.Normalize();
            plusYOffset *= length;

            LineSegment3 ray = new LineSegment3(point, point + plusYOffset);
            // If the ray lies within 0.001 of parallel to the first edge, it would run along that
            // edge instead of crossing it at one point. The ray is then re-aimed at the midpoint
            // of the second edge, using the same length rule.
            if(System.Math.Abs(System.Math.Abs(ray.Direction().DotProduct(Edges[0].Direction())) - 1.0) < 0.001)
            {
                plusYOffset = (Edges[1].StartPoint + Edges[1].EndPoint) * 0.5 - point;
                diagonal = bbox.Item2 - bbox.Item1;
                length = diagonal.Norm() + plusYOffset.Norm();
                length *= 1.01;
                plusYOffset.Normalize();
                plusYOffset *= length;

                ray = new LineSegment3(point, point + plusYOffset);
            }

            // An odd count means inside; an even count means outside.
            int intersections = Intersects(ray);

            if (intersections % 2 != 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Compares every pair of edges once, so cost grows with the square of the edge count. A
        /// hit is allowed only where consecutive edges meet, at edge i's end and edge j's start.
        /// Any other crossing makes the polyline non-simple.
        /// </summary>
        public bool IsSimple()
        {
            Vector3 intersectionPoint = new Vector3();
            for (int i = 0; i < Edges.Count; i++)
            {
                for (int j = i + 1; j < Edges.Count; j++)
                {
                    var edge1 = Edges[i];
                    var edge2 = Edges[j];
                    if (edge1.Intersects(edge2, ref intersectionPoint))
                    {
                        // Take into account the last, adjacent edge that shares continuous segment.
                        if (j == (Edges.Count - 1) && i == 0)
                        {
                            // For the first and last edges, the allowed meeting point is the
                            // closing vertex: edge 0's start and the last edge's end.
                            if (!intersectionPoint.ApproximatelyEquals(Edges[i].StartPoint, 1e-7) || !intersectionPoint.ApproximatelyEquals(Edges[j].EndPoint, 1e-7))
                            {
                                return false;
                            }
                        }
                        else if (!intersectionPoint.ApproximatelyEquals(Edges[i].EndPoint, 1e-7) || !intersectionPoint.ApproximatelyEquals(Edges[j].StartPoint, 1e-7))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Needs at least three edges, plus the first start matching the last end within 1e-12. A
        /// two-edge out-and-back path therefore is never closed, even though its ends coincide.
        /// </summary>
        public Boolean IsClosed()
        {
            if(Edges.Count > 2)
            {                
                var firstEdge = Edges[0];
                if (firstEdge.StartPoint.ApproximatelyEquals(Edges.Last().EndPoint, 1e-12))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true as soon as any edge reports the point lying on it.
        /// </summary>
        public Boolean Intersects(Vector3 point)
        {
            foreach(var edge in Edges)
            {
                if (edge.Intersects(point) == true)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tests every edge and keeps the hit nearest to the segment's StartPoint, not the first
        /// one found; on ties the earlier edge wins. With no hit, intersectionPoint becomes a newly
        /// constructed Vector3 and the method returns false.
        /// </summary>
        public Boolean Intersects(LineSegment3 lineSegment, ref Vector3 intersectionPoint)
        {
            Vector3 tempIntersectionPoint = new Vector3();
            double ray_length = double.MaxValue;
            bool intersected = false;
            foreach (var edge in Edges)
            {
                Vector3 pointOfIntersection = new Vector3();
                if(edge.Intersects(lineSegment, ref pointOfIntersection) == true)
                {
                    Vector3 newray_seg = lineSegment.StartPoint - pointOfIntersection;
                    double len = newray_seg.Norm();
                    if (len < ray_length)
                    {
                        tempIntersectionPoint = pointOfIntersection;
                        ray_length = len;
                        intersected = true;
                    }
                }
            }
            intersectionPoint = tempIntersectionPoint;
            return intersected;
        }

        /// <summary>
        /// Counts the edges that report a hit without checking where. IsInsidePolygon relies on the
        /// parity of this count.
        /// </summary>
        public int Intersects(LineSegment3 lineSegment)
        {
            int intersections = 0;
            Vector3 intersectionPoint = new Vector3();
            foreach (var edge in Edges)
            {
                if(edge.Intersects(lineSegment, ref intersectionPoint) == true)
                {
                    intersections++;
                }
            }
            return intersections;
        }

        /// <summary>
        /// Uses the same nearest-hit selection as the segment overload, measured from point, and
        /// passes asRay through to the edge test. intersectionPoint serves as scratch output for
        /// each edge test. At the end it is overwritten with the best hit, or with a new Vector3
        /// when nothing was hit.
        /// </summary>
        public Boolean Intersects(Vector3 point, Vector3 direction, bool asRay, ref Vector3 intersectionPoint)
        {
            Vector3 tempIntersectionPoint = new Vector3();
            double ray_length = double.MaxValue;
            bool intersected = false;
            foreach (var edge in Edges)
            {
                if (edge.Intersects(point, direction, asRay, ref intersectionPoint) == true)
                {
                    var vect = point - intersectionPoint;
                    double len = vect.Norm();
                    if (len < ray_length)
                    {
                        tempIntersectionPoint = intersectionPoint;
                        ray_length = len;
                        intersected = true;
                    }
                }
            }

            intersectionPoint = tempIntersectionPoint;

            return intersected;
        }
        /// <summary>
        /// Returns at the first hitting pair in edge order, which need not be the nearest crossing;
        /// intersectionPoint holds that pair's point.
        /// </summary>
        public Boolean Intersects(PolyLine3 other, ref Vector3 intersectionPoint)
        {
            foreach (var edge in Edges)
            {
                foreach (var otherEdge in other.Edges)
                {
                    if (edge.Intersects(otherEdge, ref intersectionPoint) == true)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Collects one point for each hitting edge pair, so a point where several pairs meet
        /// appears once per pair.
        /// </summary>
        public List<Vector3> Intersects(PolyLine3 other)
        {
            Vector3 intersectionPoint = new Vector3();
            List<Vector3> intersectionPoints = new List<Vector3>();
            foreach (var edge in Edges)
            {
                foreach (var otherEdge in other.Edges)
                {
                    if (edge.Intersects(otherEdge, ref intersectionPoint) == true)
                    {
                        intersectionPoints.Add(intersectionPoint);
                    }
                }
            }
            return intersectionPoints;
        }

        /// <summary>
        /// Projects the point onto each edge and keeps the nearest projection. On equal distances
        /// the earlier edge wins, and an empty polyline returns a new Vector3.
        /// </summary>
        public Vector3 ClosestPoint(Vector3 point)
        {
            double closestDistance = double.MaxValue;
            Vector3 closestPointOnPolyline = new Vector3();
            foreach (var edge in Edges)
            {
                Vector3 tempClosestPoint = edge.ClosestPoint(point);
                double distance = (tempClosestPoint - point).Norm();
                if(distance < closestDistance)
                {
                    closestDistance = distance;
                    closestPointOnPolyline = tempClosestPoint;
                }
            }
            return closestPointOnPolyline;
        }
        /// <summary>
        /// Runs the same search as ClosestPoint but also returns the edge index. int.MinValue is
        /// left in place only when there are no edges to examine.
        /// </summary>
        public (Vector3, int) ClosestPointAndEdge(Vector3 point)
        {
            double closestDistance = double.MaxValue;
            Vector3 closestPointOnPolyline = new Vector3();
            int closestEdge = int.MinValue;
            for(int i=0;i<Edges.Count;i++)
            {
                Vector3 tempClosestPoint = Edges[i].ClosestPoint(point);
                double distance = (tempClosestPoint - point).Norm();
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closestPointOnPolyline = tempClosestPoint;
                    closestEdge = i;
                }
            }
            return (closestPointOnPolyline, closestEdge);
        }

        /// <summary>
        /// For each input point, finds the nearest point on the polyline, the edge it lies on and
        /// its arc length from the start of edge 0; it also returns the polyline's total length.
        /// The outer loop walks the edges in order while distanceAlongEdge adds up their lengths.
        /// Each candidate's arc length is therefore the length of all earlier edges plus its
        /// distance from its own edge's start. Example: with edges of length 3 and 4, a point
        /// nearest to 1 unit into the second edge gets arc length 3 + 1 = 4, and the total is 7.
        /// </summary>
        public (List<Vector3> closestPoints, List<double> distances, double totalDistance, List<LineSegment3> segments) ClosestPointsAndDistancesAlongEdges(List<Vector3> points)
        {
            List<Vector3> closestPointsOnPolyline = new List<Vector3>();
            List<double> distancesAlongPolyline = new List<double>();
            List<double> closestDistances = new List<double>();
            List<LineSegment3> lineSegments = new List<LineSegment3>();


            // Seeds one slot per input point so the lists stay parallel to points; the MaxValue
            // seed is replaced by any finite distance.
            for (int i = 0; i < points.Count; i++)
            {
                distancesAlongPolyline.Add(0);
                closestDistances.Add(double.MaxValue);
                closestPointsOnPolyline.Add(new Vector3());
                lineSegments.Add(new LineSegment3());
            }

            double distanceAlongEdge = 0;
            for (int i = 0; i < Edges.Count; i++)
            {
                for(int j=0;j< points.Count;j++)
                {
                    var edge = Edges[i];
                    Vector3 tempClosestPoint = edge.ClosestPoint(points[j]);
                    double distance = tempClosestPoint.DistanceTo(points[j]);
                    if (distance < closestDistances[j])
                    {                        
                        closestDistances[j] = distance;
                        closestPointsOnPolyline[j] = tempClosestPoint;
                        distancesAlongPolyline[j] = distanceAlongEdge + Edges[i].StartPoint.DistanceTo(tempClosestPoint);
                        lineSegments[j] = Edges[i];
                    }
                }
                // Added after the inner loop so that points on this edge are measured from the
                // running total of the edges before it.
                double thisLength = Edges[i].Length();
                distanceAlongEdge = distanceAlongEdge + thisLength;
            }
            return (closestPointsOnPolyline, distancesAlongPolyline, distanceAlongEdge, lineSegments);
        }

        /// <summary>
        /// Finds the nearest point on the polyline and centres a window of total width spacing on
        /// it. The result is (start edge, end edge, parameter on start edge, parameter on end
        /// edge), with parameters as fractions of edge length. Edge indices wrap, treating the
        /// polyline as closed, and any spill off the nearest edge is carried onto the neighbouring
        /// edge. Example: nearest edge length 10, point at t 0.1, spacing 4 gives a half-width of
        /// 0.2 and a min of -0.1. On a previous edge of length 5, the 1 unit of excess becomes min
        /// 0.8 on that edge, with max 0.3 on the nearest edge.
        /// </summary>
        private (int, int, double, double) FindClosestParametricPoints(Vector3 connectionPoint, double spacing)
        {
            (Vector3 closestPoint, int closestEdge) = this.ClosestPointAndEdge(connectionPoint);
            int edgePrev = closestEdge - 1;
            int edgeNext = closestEdge + 1;
            int edgeStart = closestEdge;
            int edgeEnd = closestEdge;

            if (edgePrev < 0)
            {
                edgePrev = this.Edges.Count - 1;
            }
            if (edgeNext > (this.Edges.Count - 1))
            {
                edgeNext = 0;
            }

            var closestPrevEdge = Edges[edgePrev];
            var closestNextEdge = Edges[edgeNext];
            var closestEdgeActual = Edges[closestEdge];
            var lengthClosestEdge = closestEdgeActual.Length();
            // Parameter t in [0,1] of the nearest point along the nearest edge, taken from its
            // distance to the edge start.
            var closestPointParameterClosestEdge = (closestPoint - closestEdgeActual.StartPoint).Norm() / lengthClosestEdge;
            var offsetHalfClosestEdgeParameter = 0.5 * (spacing / lengthClosestEdge);


            var minParameter = closestPointParameterClosestEdge - offsetHalfClosestEdgeParameter;
            var maxParameter = closestPointParameterClosestEdge + offsetHalfClosestEdgeParameter;
            // Only one spill side is handled per call; both parameters are clamped to [0,1]
            // afterwards.
            if (minParameter < 0)
            {
                var tempDist = System.Math.Abs(minParameter) * lengthClosestEdge;
                // The excess length, |min| × edge length, is re-expressed as a fraction of the
                // previous edge, measured back from that edge's end.
                minParameter = 1.0 - (tempDist / closestPrevEdge.Length());
                edgeStart = edgePrev;
                edgeEnd = closestEdge;
            }
            else if (maxParameter > 1)
            {
                // The excess past parameter 1 becomes a fraction of the next edge, measured from
                // that edge's start.
                maxParameter = System.Math.Abs(maxParameter - 1) * lengthClosestEdge;
                maxParameter /= closestNextEdge.Length();
                edgeEnd = edgeNext;
                edgeStart = closestEdge;
            }

            if (minParameter < 0)
            {
                minParameter = 0;
            }
            if (maxParameter > 1)
            {
                maxParameter = 1;
            }

            return (edgeStart, edgeEnd, minParameter, maxParameter);
        }

        /// <summary>
        /// Performs the same window search as FindClosestParametricPoints, with a different rule
        /// when the window spills off the nearest edge: instead of carrying the excess, it puts a
        /// full spacing on each side of the shared vertex. Example: nearest edge length 10,
        /// previous edge length 5, spacing 4 and t 0.1. Min spills, so the result is 1 - 4/5 = 0.2
        /// on the previous edge and 4/10 = 0.4 on the nearest edge, a window 8 units long around
        /// the vertex. With no spill, both indices are the nearest edge.
        /// </summary>
        public (int, int, double, double) FindClosestParametricPoints2(Vector3 connectionPoint, double spacing)
        {
            (Vector3 closestPoint, int closestEdge) = this.ClosestPointAndEdge(connectionPoint);
            int edgePrev = closestEdge - 1;
            int edgeNext = closestEdge + 1;
            int edgeStart = closestEdge;
            int edgeEnd = closestEdge;

            if (edgePrev < 0)
            {
                edgePrev = this.Edges.Count - 1;
            }
            if (edgeNext > (this.Edges.Count - 1))
            {
                edgeNext = 0;
            }

            var closestPrevEdge = Edges[edgePrev];
            var closestNextEdge = Edges[edgeNext];
            var closestEdgeActual = Edges[closestEdge];
            var lengthClosestEdge = closestEdgeActual.Length();
            var closestPointParameterClosestEdge = (closestPoint - closestEdgeActual.StartPoint).Norm() / lengthClosestEdge;
            var offsetHalfClosestEdgeParameter = 0.5 * (spacing / lengthClosestEdge);


            var minParameter = closestPointParameterClosestEdge - offsetHalfClosestEdgeParameter;
            var maxParameter = closestPointParameterClosestEdge + offsetHalfClosestEdgeParameter;
            if (minParameter < 0)
            {
                minParameter = 1.0 - (spacing / closestPrevEdge.Length());
                maxParameter = (spacing / lengthClosestEdge);
                edgeStart = edgePrev;
                edgeEnd = closestEdge;
            }
            else if (maxParameter > 1)
            {
                minParameter = 1.0 - (spacing / lengthClosestEdge);
                maxParameter = (spacing / closestNextEdge.Length());
                edgeEnd = edgeNext;
                edgeStart = closestEdge;
            }

            // The clamps cover a spacing longer than an edge. For example, spacing 12 on a 10-unit
            // edge gives 1 - 1.2 = -0.2, which is clamped to 0.
            if (minParameter < 0)
            {
                minParameter = 0;
            }
            if (maxParameter > 1)
            {
                maxParameter = 1;
            }

            return (edgeStart, edgeEnd, minParameter, maxParameter);
        }

        /// <summary>
        /// Splices this closed polyline and other into one loop. A window of width spacing is cut
        /// from each near the connection point, and two bridge edges join the cut ends across the
        /// gap. Edges outside the windows are reused unchanged, and the result traverses each input
        /// in its own edge order. Returns an empty PolyLine3 if either input has fewer than four
        /// edges, or if a bridge crosses any edge of the result away from its own ends.
        /// </summary>
        public PolyLine3 MergeTwoClosedPolylines(PolyLine3 other, Vector3 connectionPointPosition, double spacing, double minDistanceToCorner = 33.0)
        {
            // The connection point is projected onto other so that the two windows are centred on
            // matching places.
            Vector3 connectionPointPositionJoiningPoly = other.ClosestPoint(connectionPointPosition);

            if (this.Edges.Count < 4 || other.Edges.Count < 4)
            {
                return new PolyLine3();
            }

            (int joiningPolySegmentCutStart, int joiningPolySegmentCutEnd, double mainPolyCutStart, double mainPolyCutEnd) = FindClosestParametricPoints2(connectionPointPosition, spacing);
            (int joiningPolySegmentAttachStart, int joiningPolySegmentAttachEnd, double mainPolyAttachStart, double mainPolyAttachEnd)
                = other.FindClosestParametricPoints2(connectionPointPositionJoiningPoly, spacing);

            // True when a window end sits exactly on parameter 0 or 1, which is what the clamps in
            // FindClosestParametricPoints2 produce.
            bool isPointCutStartAlongEdge = (mainPolyCutStart == 0 || mainPolyCutEnd == 1);
            bool isPointAttachStartAlongEdge = (mainPolyAttachStart == 0 || mainPolyAttachEnd == 1);


            // When only the cut window reaches a vertex, the attach window is recomputed around
            // the midpoint of the cut window's end points, so the two windows face each other; the
            // next branch handles the mirror case. If both windows or neither reach a vertex, the
            // first results stand.
            if (isPointCutStartAlongEdge == true && isPointAttachStartAlongEdge == false)
            {
                // The cut window's two end points, found by linear interpolation along their edges
                // at the window's parameters.
                var refPoint = Edges[joiningPolySegmentCutStart].StartPoint + (Edges[joiningPolySegmentCutStart].EndPoint - Edges[joiningPolySegmentCutStart].StartPoint) * mainPolyCutStart;
                var refPointEnd = Edges[joiningPolySegmentCutEnd].StartPoint + (Edges[joiningPolySegmentCutEnd].EndPoint - Edges[joiningPolySegmentCutEnd].StartPoint) * mainPolyCutEnd;
                connectionPointPosition = (refPoint + refPointEnd) * 0.5;

                var tempConnectionPointPositionJoiningPoly = other.ClosestPoint(connectionPointPosition);
                (joiningPolySegmentAttachStart, joiningPolySegmentAttachEnd, mainPolyAttachStart, mainPolyAttachEnd)
                     = other.FindClosestParametricPoints2(tempConnectionPointPositionJoiningPoly, spacing);
            }
            else if (isPointCutStartAlongEdge == false && isPointAttachStartAlongEdge == true)
            {
                var refPoint = other.Edges[joiningPolySegmentAttachStart].StartPoint + (other.Edges[joiningPolySegmentAttachStart].EndPoint - other.Edges[joiningPolySegmentAttachStart].StartPoint) * mainPolyAttachStart;
                var refPointEnd = other.Edges[joiningPolySegmentAttachEnd].StartPoint + (other.Edges[joiningPolySegmentAttachEnd].EndPoint - other.Edges[joiningPolySegmentAttachEnd].StartPoint) * mainPolyAttachEnd;
                connectionPointPositionJoiningPoly = (refPoint + refPointEnd) * 0.5;

                var tempConnectionPointPosition = this.ClosestPoint(connectionPointPositionJoiningPoly);
                (joiningPolySegmentCutStart, joiningPolySegmentCutEnd, mainPolyCutStart, mainPolyCutEnd)
                     = FindClosestParametricPoints2(tempConnectionPointPosition, spacing);
            }

            // Turns each window into the segments it covers. A window on a single edge becomes one
            // segment. A window spanning a vertex becomes two pieces: the tail of the start edge
            // and the head of the end edge.
            List<LineSegment3> linesCutJoiningPolygon = new List<LineSegment3>();
            List<LineSegment3> linesAttachJoiningPolygon = new List<LineSegment3>();
            if (joiningPolySegmentCutStart != joiningPolySegmentCutEnd)
            {
                linesCutJoiningPolygon.Add(new LineSegment3(Edges[joiningPolySegmentCutStart].StartPoint + (Edges[joiningPolySegmentCutStart].EndPoint - Edges[joiningPolySegmentCutStart].StartPoint) * mainPolyCutStart, Edges[joiningPolySegmentCutStart].EndPoint));
                linesCutJoiningPolygon.Add(new LineSegment3(Edges[joiningPolySegmentCutEnd].StartPoint, Edges[joiningPolySegmentCutEnd].StartPoint + (Edges[joiningPolySegmentCutEnd].EndPoint - Edges[joiningPolySegmentCutEnd].StartPoint) * mainPolyCutEnd));
            }
            else
            {
                linesCutJoiningPolygon.Add(
                    new LineSegment3(

                        Edges[joiningPolySegmentCutStart].StartPoint +
                            (Edges[joiningPolySegmentCutStart].EndPoint - Edges[joiningPolySegmentCutStart].StartPoint) * mainPolyCutStart
                        ,

                        Edges[joiningPolySegmentCutEnd].StartPoint +
                            (Edges[joiningPolySegmentCutEnd].EndPoint - Edges[joiningPolySegmentCutEnd].StartPoint) * mainPolyCutEnd

                        ));
            }

            if (joiningPolySegmentAttachStart != joiningPolySegmentAttachEnd)
            {
                linesAttachJoiningPolygon.Add(new LineSegment3(other.Edges[joiningPolySegmentAttachStart].StartPoint + (other.Edges[joiningPolySegmentAttachStart].EndPoint - other.Edges[joiningPolySegmentAttachStart].StartPoint) * mainPolyAttachStart, other.Edges[joiningPolySegmentAttachStart].EndPoint));
                linesAttachJoiningPolygon.Add(new LineSegment3(other.Edges[joiningPolySegmentAttachEnd].StartPoint, other.Edges[joiningPolySegmentAttachEnd].StartPoint + (other.Edges[joiningPolySegmentAttachEnd].EndPoint - other.Edges[joiningPolySegmentAttachEnd].StartPoint) * mainPolyAttachEnd));
            }
            else
            {
                linesAttachJoiningPolygon.Add(new LineSegment3(other.Edges[joiningPolySegmentAttachStart].StartPoint + (other.Edges[joiningPolySegmentAttachStart].EndPoint - other.Edges[joiningPolySegmentAttachStart].StartPoint) * mainPolyAttachStart, other.Edges[joiningPolySegmentAttachEnd].StartPoint + (other.Edges[joiningPolySegmentAttachEnd].EndPoint - other.Edges[joiningPolySegmentAttachEnd].StartPoint) * mainPolyAttachEnd));
            }

            // Picks the cut piece and attach piece whose midpoints are closest. For that pair, it
            // tests whether the bridges JC.start→JA.end and JA.start→JC.end would cross. If they
            // do, the attach piece is reversed so the two bridges run side by side instead of
            // forming an X.
            LineSegment3 linesJoiningCut = linesCutJoiningPolygon[0];
            LineSegment3 linesJoiningAttach = linesAttachJoiningPolygon[0];
            double shortestDistance = double.MaxValue;

            foreach (var lineJC in linesCutJoiningPolygon)
            {
                foreach (var lineJA in linesAttachJoiningPolygon)
                {
                    Vector3 refCenterOne = (lineJC.StartPoint + lineJC.EndPoint) * 0.5 - (lineJA.StartPoint + lineJA.EndPoint) * 0.5;
                    var distance = refCenterOne.Norm();
                    if (distance < shortestDistance)
                    {
                        shortestDistance = distance;

                        var secondLineCandidate = new LineSegment3(lineJC.StartPoint, lineJA.EndPoint);
                        var thirdLineCandidate = new LineSegment3(lineJA.StartPoint, lineJC.EndPoint);
                        Vector3 bridgeCrossingPoint = new Vector3();
                        if (secondLineCandidate.Intersects(thirdLineCandidate, ref bridgeCrossingPoint) == true)
                        {
                            var swappedline = new LineSegment3(lineJA.EndPoint, lineJA.StartPoint);
                            linesJoiningCut = lineJC;
                            linesJoiningAttach = swappedline;
                        }
                        else
                        {
                            linesJoiningCut = lineJC;
                            linesJoiningAttach = lineJA;
                        }
                    }
                }
            }

            // The capacity only presizes the list for both inputs' edges plus the bridges.
            PolyLine3 polyline = new PolyLine3
            {
                Edges = { Capacity = this.Edges.Count + other.Edges.Count + 2 }
            };

            // First append all edges that do not get modified in the first polyline.
            if (joiningPolySegmentCutStart == (this.Edges.Count - 1) && joiningPolySegmentCutEnd == 0)
            {
                // When the cut window wraps from the last edge to edge 0, edge 0 is the cut's end
                // edge and is rebuilt later, so copying starts at edge 1.
                for (int i = 1; i < joiningPolySegmentCutStart; i++)
                {
                    polyline.Edges.Add(this.Edges[i]);
                }
            }
            else
            {
                for (int i = 0; i < joiningPolySegmentCutStart; i++)
                {
                    polyline.Edges.Add(this.Edges[i]);
                }
            }

            // Create line segment from edge prior to split to connection point and add to polyline
            var cutStartPoint = linesJoiningCut.StartPoint;
            // Shortened start edge, running from its original start to the cut start point.
            polyline.Edges.Add(new LineSegment3(this.Edges[joiningPolySegmentCutStart].StartPoint, cutStartPoint));

            // Create line segment that connects the two polylines and add to polyline
            var cutEndPoint = linesJoiningAttach.EndPoint;
            // Bridge 1 ends at the attach piece's EndPoint, which is its original StartPoint when
            // the pair was reversed.
            var lineConnect1 = new LineSegment3(cutStartPoint, cutEndPoint);
            polyline.Edges.Add(lineConnect1);

            // Create line segment that continues after the split in the joining polyline and add to polyline
            polyline.Edges.Add(new LineSegment3(cutEndPoint, other.Edges[joiningPolySegmentAttachEnd].EndPoint));
            // Copies other's edges after the attach end edge: up to the attach start edge when the
            // window wraps (start index above end), otherwise up to the last edge.
            for(int i= joiningPolySegmentAttachEnd + 1; i < (joiningPolySegmentAttachStart > joiningPolySegmentAttachEnd ? joiningPolySegmentAttachStart : other.Edges.Count); ++i)
            {
                polyline.Edges.Add(other.Edges[i]);
            }

            // Traverse joining poly.
            if (joiningPolySegmentAttachStart < joiningPolySegmentAttachEnd)
            {
                // Wraps round to other's edge 0 and copies up to, but not including, the attach
                // start edge.
                for (int i = 0; i < joiningPolySegmentAttachStart; i++)
                {
                    polyline.Edges.Add(other.Edges[i]);
                }
            }
            else
            {
                // Reached both when the window lies on one edge and when it wraps. With start
                // equal to end, this copies the edges before that edge; with end at 0, it copies
                // nothing.
                for (int i = 0; i < joiningPolySegmentAttachEnd; i++)
                {
                    polyline.Edges.Add(other.Edges[i]);
                }
            }

            var attachStartPoint = linesJoiningAttach.StartPoint;
            // Shortened attach start edge, then bridge 2 back to the cut piece's end point, then
            // the remaining part of the cut end edge. Together these carry the loop back onto this
            // polyline.
            polyline.Edges.Add(new LineSegment3(other.Edges[joiningPolySegmentAttachStart].StartPoint, attachStartPoint));

            var attachEndPoint = linesJoiningCut.EndPoint;
            var lineConnect2 = new LineSegment3(attachStartPoint, attachEndPoint);
            polyline.Edges.Add(lineConnect2);

            polyline.Edges.Add(new LineSegment3(attachEndPoint, this.Edges[joiningPolySegmentCutEnd].EndPoint));

            // Copies the rest of this polyline after the cut end edge. It skips this when the cut
            // wrapped, because those edges were already copied at the start.
            if (!(joiningPolySegmentCutEnd == 0 && joiningPolySegmentCutStart == (this.Edges.Count - 1)))
            {
                for (int i = (joiningPolySegmentCutEnd + 1); i < this.Edges.Count; i++)
                {
                    polyline.Edges.Add(this.Edges[i]);
                }
            }

            // Checks each bridge against every result edge. A hit more than 0.001 from both of the
            // bridge's ends means the merged loop crosses itself, so the merge returns an empty
            // PolyLine3.
            bool hasIntersections = false;
            Vector3 intersectionPoint = new Vector3();
            foreach (var edge in polyline.Edges)
            {
                if (edge.Intersects(lineConnect1, ref intersectionPoint) &&
                    !intersectionPoint.ApproximatelyEquals(lineConnect1.StartPoint, 0.001) &&
                    !intersectionPoint.ApproximatelyEquals(lineConnect1.EndPoint, 0.001))
                {
                    hasIntersections = true;
                    break;
                }
            }
            if (!hasIntersections)
            {
                foreach (var edge in polyline.Edges)
                {
                    if (edge.Intersects(lineConnect2, ref intersectionPoint) &&
                        !intersectionPoint.ApproximatelyEquals(lineConnect2.StartPoint, 0.001) &&
                        !intersectionPoint.ApproximatelyEquals(lineConnect2.EndPoint, 0.001))
                    {
                        hasIntersections = true;
                        break;
                    }
                }
            }

            if (!hasIntersections)
            {
                return polyline;
            }
            else
            {
                return new PolyLine3();
            }

        }
    }
}

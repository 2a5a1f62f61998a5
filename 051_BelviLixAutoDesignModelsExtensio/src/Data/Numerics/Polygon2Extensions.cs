/*
 * Extension and helper methods for 2D polygons stored as ordered vertex lists: bounding boxes,
 * edge lists, line and segment intersections, point containment, area, vertex average, rotation, a
 * text form, and a multi-step reduction of the outline to interior line segments. GetLineSegments,
 * built on GetLineSegmentIndexes, is the shared base: the intersection, distance, closest-point
 * and linefy code all walk the edges it returns, closing the ring from the last vertex back to the
 * first when there are more than two vertices. LinefyGeometry runs the rest in order: a length
 * limit from the shortest edge, AddExtraPoints and MergeDuplicatePoints on a copied vertex list,
 * RayCastLinesFromEndSegments (which relies on ExtendToLimits and GetIntersections),
 * MergeSegments, then RemoveShortSegments. The class has no fields, so nothing is kept between
 * calls; the list helpers rewrite the list passed to them, and UpdatePolygonPoint changes the
 * polygon's own vertices.
 */
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BelviLix.AutoDesign.Models.Extensions.Data.Numerics
{
    /// <summary>
    /// The non-extension helpers here take a List and change it in place, so a caller that needs
    /// the original must pass a copy, as LinefyGeometry does with its boundary list.
    /// </summary>
    public static class Polygon2Extensions
    {
        /// <summary>
        /// Return's the polygons boundaries. Offset can be added if needed.
        /// </summary>
        /// <param name="p2"></param>
        /// <param name="offset">when set to 0 the bounding box will fit the polygon exactly</param>
        /// <returns></returns>
        public static List<IVector2<double>> GetBoundingBox(this IPolygon2 p2, double offset = 0.0)
        {
            // The result holds two corners: [0] is the minimum X/Y corner and [1] the maximum,
            // each pushed outward by offset. For example, vertices (1,2),(4,-1),(3,5) with offset
            // 0.5 give (0.5,-1.5) and (4.5,5.5).
            List<IVector2<double>> bounds = new List<IVector2<double>>();

            // Vertices?.Any() yields null for a null collection, so the != true test covers both
            // null and empty. Both cases return the empty list, which callers that index [0] and
            // [1] have to check for.
            if (p2 == null
                || p2.Vertices?.Any() != true)
            {
                return bounds;
            }

            // Seeding the extremes from the first vertex avoids sentinel values, and it is valid
            // here because the list is known to be non-empty.
            double minX = p2.Vertices.ElementAt(0).X;
            double minY = p2.Vertices.ElementAt(0).Y;
            double maxX = minX;
            double maxY = minY;
            
            p2.Vertices.ToList().ForEach(pt =>
            {
                if (pt.X < minX) { minX = pt.X; }
                if (pt.Y < minY) { minY = pt.Y; }
                if (pt.X > maxX) { maxX = pt.X; }
                if (pt.Y > maxY) { maxY = pt.Y; }
            });

            // A negative offset shrinks the box and can leave a minimum larger than its maximum.
            minX = minX - offset;
            minY = minY - offset;
            maxX = maxX + offset;
            maxY = maxY + offset;

            bounds.Add(new Vector2(minX, minY));
            bounds.Add(new Vector2(maxX, maxY));
            
            return bounds;
        }

        /// <summary>
        /// Gets the intersections of polygon, not intersections of the infinite line. 
        /// i.e. if parameter line intersects the polygon at two places, but the line defining the polygon is outside the intersection point on the line,
        /// then the intersection points will not be within the resulting list of points
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public static List<Vector2> GetIntersections(this IPolygon2 polygon, Line2 line)
        {
            // Each edge's infinite line is intersected with the query line, and a point is kept
            // only if it lies on that edge, so hits on an edge's extension are dropped.
            var currentLineSegments = polygon.GetLineSegments();
            var intersections = new List<Vector2>();
            // Parallel edges are skipped before intersecting, so an edge lying on the query line
            // contributes no point. A line through a vertex may be reported once per edge meeting
            // there, depending on how IsOnSegment treats endpoints.
            foreach (var seg in currentLineSegments.Where(segment => !segment.ToLine().AreParallel(line)))
            {
                var pt = seg.ToLine().IntersectWith(line);

                if (pt.HasValue && seg.IsOnSegment(pt.Value))
                {
                    intersections.Add(pt.Value);
                }
            }

            return intersections;
        }

        /// <summary>
        /// Gets the intersections of polygon, not intersections of the infinite line. 
        /// i.e. if parameter line intersects the polygon at two places, but the line defining the polygon is outside the intersection point on the line,
        /// then the intersection points will not be within the resulting list of points
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="segment2"></param>
        /// <returns></returns>
        public static List<Vector2> GetIntersections(this IPolygon2 polygon, LineSegment2 segment2)
        {
            var currentLineSegments = polygon.GetLineSegments();
            var intersections = new List<Vector2>();
            // Parallelism is tested on the infinite lines of both segments, so collinear
            // overlapping edges give no point.
            foreach (var seg in currentLineSegments.Where(segment => !segment.ToLine().AreParallel(segment2.ToLine())))
            {
                // Here the edge is intersected with segment2 as a segment, and only the edge side
                // is rechecked with IsOnSegment. Whether the point must also lie within segment2
                // is therefore decided inside LineSegment2.IntersectWith.
                var pt = seg.IntersectWith(segment2);

                if (pt.HasValue && seg.IsOnSegment(pt.Value))
                {
                    intersections.Add(pt.Value);
                }
            }

            return intersections;
        }

        /// <summary>
        /// Converts a polygon to a list of line segments.
        /// By default start and end points are sorted counter-clock wise.
        /// Parameter clockwise can be passed to sort it clockwise instead.
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="clockwise"></param>
        /// <returns></returns>
        public static List<LineSegment2> GetLineSegments(this IPolygon2 polygon, bool clockwise = false)
        {
            // The method works on a copy, so reversing never changes polygon.Vertices. With
            // clockwise false the stored order is kept as it is, whatever its winding; with true,
            // the copy is reversed only when ArePointsClockWise reports it is not already
            // clockwise.
            var points = polygon.Vertices.ToList();
            if (clockwise && !points.ArePointsClockWise())
            {
                points.Reverse();
            }
            // The index pairs come from the unreversed polygon, which works because only the
            // vertex count matters to them. For example, 3 vertices give (0,1),(1,2),(2,0),
            // applied to the possibly reversed copy.
            return GetLineSegmentIndexes(polygon)
                .ConvertAll((tuple) => new LineSegment2(points[tuple.Item1], points[tuple.Item2]));
        }

        /// <summary>
        /// This will convert a polygon -which has more than or equal 4 sides- to a list of line segments.
        /// It will concatinate a continues line segment which has identical direction based on the threshold
        /// parameter. The concatination will be limited by the count of the resulting segments which should
        /// be at least 3
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="threshold"></param>
        /// <param name="clockwise"></param>
        /// <returns></returns>
        public static List<LineSegment2> GetSmoothLineSegments(this IPolygon2 polygon, double threshold, bool clockwise = false)
        {
            // Distinct drops repeated vertices before the walk, so the indices below refer to this
            // reduced list, not to polygon.Vertices. Each edge points[i] to points[(i+1)%n] is
            // visited: short edges may be absorbed as small jogs, and long edges are appended or
            // merged into the neighbour they continue.
            var points = polygon.Vertices.Distinct().ToList();
            if (clockwise && !points.ArePointsClockWise())
            {
                points.Reverse();
            }
            int n = points.Count;
            List<LineSegment2> lineSegment2s = new List<LineSegment2>();
            if (n >= 2)
            {
                // skip counts how many short jogs were absorbed in a row. It decides which earlier
                // vertex serves as prevStart, and it is reset whenever an edge is kept as it is.
                var skip = 0;
                for (int i = 0; i < n; i++)
                {
                    Vector2 start = (Vector2)points[i];
                    Vector2 end = (Vector2)points[(i + 1) % n];
                    var distance = start.DistanceTo(end);
                    // A short edge (strictly under threshold) is absorbed when the edge before it
                    // and the edge after it run the same way. Example with vertices
                    // (0,0),(5,0),(5,0.1),(10,0.1),(10,5),(0,5) and threshold 0.5: at i=1, if
                    // IsSameDirectionTo accepts (0,0)-(5,0) against (5,0)-(10,0), the first
                    // segment becomes (0,0)-(10,0.1) and the edge (5,0.1)-(10,0.1) is skipped,
                    // leaving four segments.
                    if (start.DistanceTo(end) < threshold)
                    {
                        Vector2 prevStart;
                        if (skip != 0)
                        {
                            // After an earlier absorption the walk has jumped ahead, so prevStart
                            // is taken further back: i-3 for one prior jog, and two more vertices
                            // for each extra one. Adding n before % keeps offsets down to -n
                            // non-negative.
                            prevStart = (Vector2)points[(n + (i - 3 - (skip - 1) * 2)) % n];
                        }
                        else
                        {
                            prevStart = (Vector2)points[(n + (i - 1)) % n];
                        }

                        // nextStart is nextEnd shifted back by the short edge's vector, so
                        // start-to-nextStart is the following edge (end to nextEnd) moved onto
                        // start. For example, start (5,0), end (5,0.1) and nextEnd (10,0.1) give
                        // nextStart (10,0).
                        Vector2 nextEnd = (Vector2)points[(i + 2) % n];
                        Vector2 nextStart = nextEnd + (start - end);
                        LineSegment2 prevSegment = new(prevStart, start);
                        LineSegment2 nextSegment = new(start, nextStart);

                        var both = false;
                        bool shouldContinue;
                        // special case at start 
                        if ((start.X == end.X && start.Y == end.Y))
                        {
                            // For a zero-length edge the following edge is taken one vertex
                            // further on, and both is set so that a merge skips one extra vertex.
                            nextEnd = (Vector2)points[(i + 3) % n];
                            nextStart = nextEnd + (start - end);
                            prevSegment = new(prevStart, start);
                            nextSegment = new(start, nextStart);
                            // A zero Direction has no orientation to compare, so a degenerate
                            // compare segment on either side blocks absorption here, as it does in
                            // the plain case below.
                            if ((nextSegment.Direction.X == 0 && nextSegment.Direction.Y == 0)
                                && (prevSegment.Direction.X == 0 && prevSegment.Direction.Y == 0))
                            {
                                shouldContinue = false;
                            }
                            else if (prevSegment.Direction.X == 0
                                && prevSegment.Direction.Y == 0
                                || nextSegment.Direction.X == 0
                                && nextSegment.Direction.Y == 0)
                            {
                                shouldContinue = false;
                            }
                            else
                            {
                                // IsSameDirectionTo is called with tolerance 2 here and in each of
                                // the other direction checks of this method.
                                shouldContinue = nextSegment.IsSameDirectionTo(prevSegment, 2);
                                both = true;
                            }
                        }
                        else
                        {
                            if (prevSegment.Direction.X == 0 && prevSegment.Direction.Y == 0
                                || nextSegment.Direction.X == 0 && nextSegment.Direction.Y == 0)
                            {
                                shouldContinue = false;
                            }
                            else
                            {
                                shouldContinue = nextSegment.IsSameDirectionTo(prevSegment, 2);
                            }
                        }
                        
                        if (shouldContinue)
                        {
                            // Absorbing replaces the last emitted segment: it is removed, and a
                            // new one runs to nextEnd. That new segment starts at the end of the
                            // segment that is now last, or at prevStart if nothing is left.
                            if (lineSegment2s.Count != 0)
                            {
                                lineSegment2s.RemoveAt(lineSegment2s.Count - 1);
                            }
                            if (lineSegment2s.Count != 0)
                            {
                                lineSegment2s.Add(new LineSegment2 { Start = lineSegment2s.Last().End, End = nextEnd });
                            }
                            else
                            {
                                lineSegment2s.Add(new LineSegment2 { Start = prevStart, End = nextEnd });
                            }
                            // The i++ here, together with the loop's own increment, skips the edge
                            // ending at nextEnd, which the new segment already covers.
                            skip++;
                            i++;
                            if (both)
                            {
                                i++;
                            }
                        }
                        else
                        {
                            // When it is not absorbed, the short edge is kept as a segment of its
                            // own.
                            lineSegment2s.Add(new LineSegment2 { Start = start, End = end });
                            skip = 0;
                        }
                    }
                    else
                    {
                        // A long edge extends the previous segment when it continues in the same
                        // direction, and is appended otherwise. When either direction is zero,
                        // nothing is added for this edge.
                        var lsAdd = new LineSegment2 { Start = start, End = end };
                        if (lineSegment2s.Count > 0)
                        {
                            // The closing edge (i == n-1) is compared with the first segment
                            // instead. When it continues that way, it is prepended by moving the
                            // first segment's Start back to start.
                            if (i == n - 1)
                            {
                                var first = lineSegment2s?.First();
                                if (first.Value.Direction != new Vector2(0, 0) && lsAdd.Direction != new Vector2(0, 0))
                                {
                                    if (lsAdd.IsSameDirectionTo((LineSegment2)first, 2))
                                    {
                                        lineSegment2s[0] = new LineSegment2 { Start = start, End = first.Value.End };
                                    }
                                    else
                                    {
                                        lineSegment2s.Add(lsAdd);
                                    }
                                }
                            }
                            else
                            {
                                var last = lineSegment2s?.Last();
                                if (last.Value.Direction != new Vector2(0, 0) && lsAdd.Direction != new Vector2(0, 0))
                                {
                                    if (lsAdd.IsSameDirectionTo((LineSegment2)last, 2))
                                    {
                                        lineSegment2s[lineSegment2s.Count - 1] = new LineSegment2 { Start = last.Value.Start, End = end };
                                    }
                                    else
                                    {
                                        lineSegment2s.Add(lsAdd);
                                    }
                                }
                            }
                        }
                        else
                        {
                            lineSegment2s.Add(lsAdd);
                        }
                        skip = 0;
                    }
                }
            }
            // Clean-up runs only with more than three segments. If the chain is not closed, the
            // shorter of the last and first segments is dropped, and a closing segment is added if
            // a gap still remains.
            if (lineSegment2s.Count > 3)
            {
                if (lineSegment2s.LastOrDefault().End != lineSegment2s[0].Start)
                {
                    if (lineSegment2s.LastOrDefault().Length < lineSegment2s[0].Length)
                    {
                        lineSegment2s.RemoveAt((lineSegment2s.Count) - 1);
                    }
                    else
                    {
                        lineSegment2s.RemoveAt(0);
                    }
                }
                if (lineSegment2s.LastOrDefault().End != lineSegment2s[0].Start)
                {
                    lineSegment2s.Add(new LineSegment2(lineSegment2s.LastOrDefault().End, lineSegment2s[0].Start));
                }
            }
            // Fewer than four segments falls back to the plain edges of the original, non-distinct
            // vertices. A three-vertex polygon always takes this path, because the walk never
            // yields more segments than distinct edges.
            if (lineSegment2s.Count < 4)
            {
                lineSegment2s = polygon.GetLineSegments(clockwise);
            }
            return lineSegment2s;
        }

        /// <summary>
        /// Converts a polygon to a list of line segments.
        /// Each segment will have indexes of the vertices they are defined with.
        /// For example: if polygon.Vertex[0] is the start of a segment and polygon.Vertex[1] is the end,
        /// then the segment object representing it will have Start=0 and End=1;
        /// </summary>
        /// <param name="polygon"></param>
        /// <returns></returns>
        public static List<(int Start, int End)> GetLineSegmentIndexes(this IPolygon2 polygon)
        {
            // Fewer than two vertices give an empty list, and two give the single pair (0,1) with
            // no closing pair. From three vertices on, the ring is closed with (n-1,0); for
            // example, 4 vertices give (0,1),(1,2),(2,3),(3,0).
            List<(int Start, int End)> lineSegmentIndexes = new List<(int Start, int End)>();
            var vertexCount = polygon.Vertices.ToList().Count;
            if (vertexCount >= 2)
            {
                for (int i = 0; i < vertexCount - 1; i++)
                {
                    lineSegmentIndexes.Add((i, i + 1));
                }
                if (vertexCount > 2)
                {
                    lineSegmentIndexes.Add((vertexCount - 1, 0));
                }
            }
            return lineSegmentIndexes;
        }

        /// <summary>
        /// Determines whether a given point is within the polygon
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static bool IsPointInside(this IPolygon2 polygon, IVector2<double> pt)
        {
            // This is even-odd ray casting: each edge that crosses the horizontal line through pt
            // to the left of pt toggles result, so an odd number of crossings means inside.
            bool result = false;
            var points = polygon.Vertices.ToList();
            // With no vertices the loop is skipped and false is returned.
            int sides = points.Count();
            int j = sides - 1;
            for (int i = 0; i < sides; i++)
            {
                // An edge counts only if one end is strictly below pt.Y and the other is at or
                // above it. That rules out horizontal edges, so the division by the Y difference
                // is never zero. Example: for the square (0,0),(4,0),(4,4),(0,4) and pt (1,1),
                // only edge (0,4)-(0,0) crosses left of pt, at x=0, giving true.
                if (((points[i].Y < pt.Y && points[j].Y >= pt.Y)
                    || (points[j].Y < pt.Y && points[i].Y >= pt.Y))
                    && (points[i].X + ((pt.Y - points[i].Y) / (points[j].Y - points[i].Y)) * (points[j].X - points[i].X) < pt.X))
                {
                    result = !result;
                }

                // j trails i and starts at the last vertex, so the closing edge is tested first.
                j = i;
            }
            return result;
        }

        /// <summary>
        /// Will replace a vertice of a polygon with an origin point with a new point.
        /// Returns true of the point was found and replaced and false if the point couldn't be found.
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="orgPt"></param>
        /// <param name="newPt"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool UpdatePolygonPoint(this Polygon2 polygon, Vector2 orgPt, Vector2 newPt, double tolerance = 0.001)
        {
            // Only the first vertex strictly within tolerance of orgPt is replaced. The index
            // found on the ToList copy is applied to polygon.Vertices itself, so the polygon is
            // changed in place.
            var pIndex = polygon.Vertices.ToList().FindIndex(vertex => vertex.DistanceTo(orgPt) < tolerance);
            if (pIndex != -1)
            {
                polygon.Vertices[pIndex] = newPt;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returs a list of line segemnts that linefys a polygon geometry.
        /// </summary>
        /// <param name="polygon"></param> <param name="clockwise"></param>
        /// <returns></returns>
        public static List<LineSegment2> LinefyGeometry(this Polygon2 polygon, bool clockwise = false)
        {
            // if no segment exceeds the double wall thickness, return empty list
            var wallThicknessLimit = polygon.GetShortestSegmentLength() + 0.01;
            // The limit is the shortest edge above 0.1 plus 0.01, and an empty list is returned
            // unless some edge is longer than 1.1 times that limit. For example, a shortest edge
            // of 0.2 gives a limit of 0.21, so some edge must exceed 0.231.
            var segmentsExceedDoubleWallThickness = polygon.GetLineSegments(clockwise).Any(segment => segment.Length > wallThicknessLimit * 1.1);
            if (!segmentsExceedDoubleWallThickness)
            {
                return new List<LineSegment2>();
            }

            // converting polygon to list of points
            var points = polygon.Vertices.ToList();

            // we will extend boundary to snap points into place
            List<Vector2> boundary = polygon.Vertices.ToList();
            // AddExtraPoints and MergeDuplicatePoints work only on this copy; the unmodified
            // polygon is still used as the outer limit for ray casting below.
            AddExtraPoints(boundary, wallThicknessLimit);
            MergeDuplicatePoints(boundary);

            // Each short edge of the modified boundary (under the limit) emits two perpendicular
            // rays, which are stretched to the original polygon's edges.
            var netWorkLines = RayCastLinesFromEndSegments(boundary, polygon, wallThicknessLimit);
            // Touching near-parallel rays are joined, then pieces shorter than the limit times √2
            // plus 0.01 are dropped; for a limit of 0.21 that is about 0.307.
            MergeSegments(netWorkLines);
            RemoveShortSegments(netWorkLines, wallThicknessLimit * System.Math.Sqrt(2) + 0.01);

            return netWorkLines;
        }

        /// <summary>
        /// Returns the shortes line segment if a polygon instance.
        /// </summary>
        /// <param name="polygon"></param>
        /// <returns></returns>
        public static double GetShortestSegmentLength(this Polygon2 polygon, double minLenThershold = 0.1)
        {
            // Edges of length 0.1 or less are ignored. If no edge is longer, Enumerable.Min on the
            // empty sequence throws InvalidOperationException, which LinefyGeometry passes on to
            // its caller.
            return polygon.GetLineSegments().Where(ls => ls.Length > minLenThershold).Min(ls => ls.Length);
        }

        /// <summary>
        /// Will add extra points between edge points when points are less then the provided tolerance.
        /// </summary>
        /// <param name="vertices"></param>
        /// <param name="tresholdDistance"></param>
        public static void AddExtraPoints(List<Vector2> vertices, double tresholdDistance)
        {
            // For each vertex i, every other edge j to nextIndex is tested. When vertex i runs
            // alongside that edge (one of its incident edges is parallel to it) and lies within
            // tresholdDistance, its closest point on the edge is inserted after j. For example,
            // edge (0,0)-(10,0), vertex (4,0.2) and threshold 0.3 give the inserted point (4,0) if
            // ClosestDistanceTo returns the perpendicular foot.
            for (int i = 0; i < vertices.Count; i++)
            {
                for (int j = 0; j < vertices.Count; j++)
                {
                    // nextIndex wraps to 0 for the last vertex only when i > 0; for i == 0 the
                    // closing edge is skipped with -1, since that edge touches vertex 0.
                    int nextIndex = j < vertices.Count - 1 ? j + 1 : i > 0 ? 0 : -1;
                    // An index distance above 1 from both edge ends keeps i's own edges out of the
                    // test. The differences are plain index differences, without wrap-around.
                    if (nextIndex >= 0 && System.Math.Abs(i - j) > 1 && System.Math.Abs(i - nextIndex) > 1)
                    {
                        Vector2 perpPoint = vertices[i];
                        Vector2 sourcePoint = vertices[j];
                        Vector2 targetPoint = vertices[nextIndex];
                        LineSegment2 testSegment = new LineSegment2(sourcePoint, targetPoint);
                        // Only those incident edges of i that exist without wrapping are checked:
                        // i-1 to i when i > 0, and i to i+1 when i is not last.
                        bool isTestSegmentParallelToOncomingSegments = (i > 0 && new LineSegment2(vertices[i - 1], vertices[i]).IsParallelTo(testSegment))
                            || (i < vertices.Count - 1 && new LineSegment2(vertices[i], vertices[i + 1]).IsParallelTo(testSegment));
                        if (isTestSegmentParallelToOncomingSegments)
                        {
                            // The closest point must be more than 0.1 from both ends of the edge,
                            // so nothing is inserted on top of an existing vertex.
                            if (testSegment.ClosestDistanceTo(perpPoint, out Vector2 closestPointOnSegment) < tresholdDistance
                                && closestPointOnSegment.DistanceTo(sourcePoint) > 0.1 && closestPointOnSegment.DistanceTo(targetPoint) > 0.1)
                            {
                                // Inserting grows the list during the scan. The new point is
                                // visited later as a vertex and as an edge end, and an insert at
                                // or before i shifts which vertex index i refers to.
                                vertices.Insert(j + 1, closestPointOnSegment);
                            }
                        }
                    }
                }
            }
        }

        private static void MergeDuplicatePoints(List<Vector2> vertices, double tresholdDistance = 0.01)
        {
            for (int i = 0; i < vertices.Count; i++)
            {
                var ix = i >= vertices.Count - 1 ? 0 : i + 1;
                // Each vertex is compared with the next one, and the last with the first. The
                // later point of a pair closer than tresholdDistance is removed, which is index 0
                // for the wrap pair. The loop then moves on, so the point that slid into ix is not
                // compared with i.
                if (vertices[i].DistanceTo(vertices[ix]) < tresholdDistance)
                {
                    vertices.RemoveAt(ix);
                }
            }
        }

        /// <summary>
        /// Will snap adjacent segments closer than what is defined in the shapSitance.
        /// </summary>
        /// <param name="verticies"></param>
        /// <param name="snapDistance"></param>
        public static void SnapAdjacentPointsTogether(List<Vector2> verticies, double snapDistance, IEnumerable<Vector2> validVerticies = null)
        {
            // Positions are read from verticies and midpoints written into a copy, so every pair
            // is judged on unsnapped positions. A vertex close to both neighbours keeps the later
            // pair's midpoint. The count never changes, and snapped pairs become duplicates; for
            // example, (0,0) and (0.05,0) with snapDistance 0.1 both become (0.025,0).
            var newVertices = verticies.ToList();

            for (int i = 0; i < verticies.Count; i++)
            {
                // j is the previous vertex, wrapping to the last one for i == 0, so the closing
                // pair is included.
                int j = i == 0 ? verticies.Count - 1 : i - 1;
                Vector2 w1 = (Vector2)verticies[j];
                Vector2 w2 = (Vector2)verticies[i];

                // When validVerticies is given, a pair is snapped only if both of its points are
                // found in it by Contains.
                if (validVerticies == null
                    || (validVerticies.Contains(w1) && validVerticies.Contains(w2)))
                {
                    if (Vector2Extensions.Length(w1 - w2) < snapDistance)
                    {
                        var mid = (w1 + w2) / 2;
                        newVertices[i] = mid;
                        newVertices[j] = mid;
                    }
                }
            }

            // The result is copied back into the same list, so callers holding that list see the
            // snap.
            verticies.Clear();
            verticies.AddRange(newVertices);
        }

        /// <summary>
        /// Will snap non adjacent segments closer than what is defined in the shapSitance.
        /// </summary>
        /// <param name="verticies"></param>
        /// <param name="snapDistance"></param>
        public static void SnapNonAdjacentPointsTogether(List<Vector2> verticies, double snapDistance)
        {
            // This uses the same read-original, write-copy scheme, so a vertex close to several
            // others keeps the midpoint of the last pair found.
            var newVertices = verticies.ToList();

            for (int i = 0; i < verticies.Count; i++)
            {
                for (int j = i + 2; j < verticies.Count; j++)
                {
                    // j starts at i+2 to skip direct neighbours, and the pair (0, last) is skipped
                    // because those two close the ring.
                    if (i == 0 && j == verticies.Count - 1) continue;

                    Vector2 w1 = (Vector2)verticies[i];
                    Vector2 w2 = (Vector2)verticies[j];

                    if (Vector2Extensions.Length(w1 - w2) < snapDistance)
                    {
                        var mid = (w1 + w2) / 2;
                        newVertices[i] = mid;
                        newVertices[j] = mid;
                    }
                }
            }

            verticies.Clear();
            verticies.AddRange(newVertices);
        }

        /// <summary>
        /// Will snap all segments closer than what is defined in the shapSitance.
        /// </summary>
        /// <param name="verticies"></param>
        /// <param name="snapDistance"></param>
        public static void SnapPointsTogether(List<Vector2> verticies, double snapDistance)
        {
            var newVertices = verticies.ToList();

            for (int i = 0; i < verticies.Count; i++)
            {
                // Every pair is compared, neighbours included, and later pairs overwrite earlier
                // midpoints in the copy.
                for (int j = i+1; j < verticies.Count; j++)
                {

                    Vector2 w1 = (Vector2)verticies[i];
                    Vector2 w2 = (Vector2)verticies[j];

                    if (Vector2Extensions.Length(w1 - w2) < snapDistance)
                    {
                        var mid = (w1 + w2) / 2;
                        newVertices[i] = mid;
                        newVertices[j] = mid;
                    }
                }
            }

            verticies.Clear();
            verticies.AddRange(newVertices);
        }

        /// <summary>
        /// Will attempt to merge similar line segments which are almost parallel.
        /// </summary>
        /// <param name="segments"></param>
        public static void MergeSegments(List<LineSegment2> segments)
        {
            // count is the size before this pass. Any merge lowers Count, which triggers another
            // pass, so passes repeat until one merges nothing or a single segment remains.
            var count = segments.Count();
            for (int i = 0; i < segments.Count - 1; i++)
            {
                for (int j = i + 1; j < segments.Count; j++)
                {
                    // On a merge, segments[i] grows and j is removed. j still advances, so the
                    // segment that shifted into slot j is compared only on the next pass.
                    if (TryMergeSegments(segments[i], segments[j], out var mergedSegment))
                    {
                        segments[i] = (LineSegment2)mergedSegment;
                        segments.RemoveAt(j);
                    }
                }
            }
            if (segments.Count > 1 && count > segments.Count)
            {
                MergeSegments(segments);
            }
        }

        /// <summary>
        /// Tries to merge 2 line segemnts.
        /// </summary>
        /// <param name="segment1"></param>
        /// <param name="segment2"></param>
        /// <param name="mergedSegment"></param>
        /// <returns></returns>
        private static bool TryMergeSegments(LineSegment2 segment1, LineSegment2 segment2, out LineSegment2? mergedSegment)
        {
            // Check if the line segments are similar (you can define your own criterion for similarity)
            mergedSegment = null;
            // Two checks use tolerance 0.1: the segments must be near-parallel, and at least one
            // endpoint of either must lie on the other. Collinear but separated segments therefore
            // stay apart.
            if (segment1.IsParallelTo(segment2, 0.1))
            {

                // Check if the line segments are joint (you can define your own criterion for jointness)
                if (segment2.IsOnSegment(segment1.Start, 0.1)
                    || segment2.IsOnSegment(segment1.End, 0.1) 
                    || segment1.IsOnSegment(segment2.Start, 0.1) 
                    || segment1.IsOnSegment(segment2.End, 0.1))
                {
                    // Merge the line segments
                    List<Vector2> points = new List<Vector2>() { segment1.Start, segment1.End, segment2.Start, segment2.End };
                    // The four endpoints are sorted along the axis segment1 mainly runs on, and
                    // the outermost two form the result; for example, (0,0)-(5,0) and (4,0)-(9,0)
                    // give (0,0)-(9,0). The merged segment always points towards increasing X or
                    // Y, whatever the orientation of the inputs.
                    if (System.Math.Abs(segment1.Direction.X) > System.Math.Abs(segment1.Direction.Y))
                    {
                        points = points.OrderBy(p => p.X).ToList();
                    }
                    else
                    {
                        points = points.OrderBy(p => p.Y).ToList();
                    }
                    mergedSegment = new LineSegment2(points[0], points[3]);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Return line segments casted from end segments of provided vertices.
        /// This method assumes that we won't have a notch (T like shape) wall.
        /// </summary>
        /// <param name="vertices"></param>
        /// <param name="limits"></param>
        /// <param name="segmentLengthThreshold"></param>
        /// <returns></returns>
        private static List<LineSegment2> RayCastLinesFromEndSegments(List<Vector2> vertices, Polygon2 limits, double segmentLengthThreshold)
        {
            List<LineSegment2> lines = new List<LineSegment2>();

            for (int i = 0; i < vertices.Count; i++)
            {
                // j wraps so that the closing edge of the boundary is included.
                var j = i == vertices.Count - 1 ? 0 : i + 1;
                var curr = vertices[i];
                var next = vertices[j];
                var current2NextDistance = curr.DistanceTo(next);
                // Only edges with a positive length below the threshold emit rays; zero-length
                // edges are skipped because they give no direction.
                if (current2NextDistance > 0 && current2NextDistance < segmentLengthThreshold)
                {
                    // Two unit-length segments are built from the midpoint, perpendicular to the
                    // edge, one on each side. For example, edge (0,0)-(0,0.2) gives mid (0,0.1),
                    // unit (0,1), and rays towards (1,0.1) and (-1,0.1).
                    var mid = (curr + next) / 2;
                    var unitVector = (next - curr).UnitVector();
                    var perpLeft = new Vector2(unitVector.Y, -unitVector.X);
                    var perpRight = new Vector2(-unitVector.Y, unitVector.X);

                    // Create the array of perpendicular lines
                    var leftLimit = new LineSegment2(mid, mid + perpLeft);
                    var rightLimit = new LineSegment2(mid, mid + perpRight);
                    var segments = new List<LineSegment2>();
                    segments.Add(leftLimit);
                    segments.Add(rightLimit);
                    // ExtendToLimits stretches both rays to the polygon's edges and drops any ray
                    // that finds no edge ahead of it.
                    ExtendToLimits(segments, limits);
                    lines.AddRange(segments);
                }
            }

            return lines;
        }

        /// <summary>
        /// This will remove the short segments from within a list.
        /// </summary>
        /// <param name="segments"></param>
        /// <param name="limit"></param>
        private static void RemoveShortSegments(List<LineSegment2> segments, double limit)
        {
            // Only segments strictly shorter than limit are removed; one of exactly limit length
            // stays.
            segments.RemoveAll(segment => segment.Length < limit);
        }

        /// <summary>
        /// Will extend the line segments to boundaires of a polygon.
        /// </summary>
        /// <param name="segments"></param>
        /// <param name="limits"></param>
        public static void ExtendToLimits(List<LineSegment2> segments, Polygon2 limits)
        {
            // Each segment's infinite line is intersected with the polygon's edges. Start moves to
            // the nearest hit behind it (opposite to Direction) and End to the nearest hit ahead
            // of it, so the segment spans the boundary gap it sits in.
            for (int i = 0; i < segments.Count; i++)
            {
                var segment = segments[i];
                var line = segment.ToLine();
                var limitIntersections = limits.GetIntersections(line);
                var candidates = limitIntersections.ConvertAll((intersection) =>
                    (PointOnSegment: intersection
                        , DirectionFromStart: (intersection - (Vector2)segment.Start).UnitVector()
                        , Length: (intersection - (Vector2)segment.Start).Length
                    ))
                    .Where(tuple => tuple.DirectionFromStart.IsAlmostEqual(-1 * segment.Direction));

                // Start moves only if some hit lies behind it; otherwise it keeps its position.
                if (candidates.Any())
                {
                    segment.Start = candidates.OrderBy(candicate => candicate.Length).First().PointOnSegment;
                }

                var candidates2 = limitIntersections.ConvertAll((intersection) =>
                (PointOnSegment: intersection
                    , DirectionFromEnd: (intersection - (Vector2)segment.End).UnitVector()
                    , Length: (intersection - (Vector2)segment.End).Length
                ))
                .Where(tuple => tuple.DirectionFromEnd.IsAlmostEqual(segment.Direction));

                if (candidates2.Any())
                {
                    segment.End = candidates2.OrderBy(candicate => candicate.Length).First().PointOnSegment;
                    // segment is a local copy of the list element (LineSegment2 is used as a
                    // nullable value type elsewhere here), so the new Start and End reach the list
                    // only through this write.
                    segments[i] = segment;
                }
                else
                {
                    // With no hit ahead, the segment is removed and i is stepped back, so the
                    // segment now at index i is not skipped.
                    segments.RemoveAt(i);
                    // Exclude the removed segment and continue
                    i--;
                }
            }
        }

        /// <summary>
        /// calculates the centroid of a polygon
        /// </summary>
        /// <param name="polygon"></param> <returns></returns>
        public static Vector2 GetCentroid(this IPolygon2 polygon)
        {
            // This averages the vertices rather than weighting by area; for example,
            // (0,0),(4,0),(4,2) give (8/3, 2/3). A vertex listed twice is counted twice, and an
            // empty polygon gives 0/0, which is NaN, for both coordinates.
            double sumX = 0, sumY = 0;
            foreach (var vertex in polygon.Vertices)
            {
                sumX += vertex.X;
                sumY += vertex.Y;
            }
            double centroidX = sumX / polygon.Vertices.Count();
            double centroidY = sumY / polygon.Vertices.Count();
            return new Vector2(centroidX, centroidY);
        }

        public static string ToCustomString(this Polygon2 polygon)
        {
            var vertices = polygon.Vertices;
            if (vertices == null || vertices.Count < 3)
            {
                // Null or fewer than three vertices throws before anything is built.
                throw new ArgumentException("A polygon must have at least 3 vertices.");
            }

            // This builds a WKT-style ring closed by repeating the first vertex; for example,
            // (0,0),(1,0),(1,1) give POLYGON ((0 0, 1 0, 1 1, 0 0)). String interpolation formats
            // each double with the current culture.
            var pointsBuilder = new StringBuilder("POLYGON ((");

            foreach (var vertex in vertices)
            {
                pointsBuilder.Append($"{vertex.X} {vertex.Y}, ");
            }

            pointsBuilder.Append($"{vertices[0].X} {vertices[0].Y}");
            pointsBuilder.Append("))");

            return pointsBuilder.ToString();
        }

        /// <summary>
        /// calculates the area of a polygon
        /// </summary>
        /// <param name="polygon"></param> <returns></returns>
        public static double Area(this IPolygon2 polygon, double convertScale = 1)
        {
            if (polygon.Vertices == null || polygon.Vertices.Count() < 3)
            {
                throw new ArgumentException("Invalid polygon. It should have at least 3 vertices.");
            }

            double area = 0; 

            var verts = polygon.Vertices.ToList();
            // The shoelace sum runs over each edge, with the last wrapping to the first. Its sign
            // depends on winding, so Abs makes the result independent of vertex order.
            for (int i = 0; i < verts.Count; i++)
            {
                var p1 = verts[i];
                var p2 = verts[(i + 1) % verts.Count];

                area += (p1.X * p2.Y - p2.X * p1.Y);
            }

            // Half the absolute sum is divided by convertScale squared. For example, the square
            // (0,0),(2,0),(2,2),(0,2) sums to 8, giving area 4, and with convertScale 10 the
            // method returns 0.04.
            return System.Math.Abs(area / 2) * 1 / (System.Math.Pow(convertScale, 2));
        }

        public static double ShortestDistanceTo(this IPolygon2 polygon, IPolygon2 polygon2, out List<int> closestEdges)
        {
            var lhsLinesSegments = polygon.GetLineSegments();
            var rhsLinesSegments = polygon2.GetLineSegments();

            int leftClosestEdge = 0;
            int rightClosestEdge = 0;
            double shortestDistance = double.MaxValue;

            // Only the midpoint of each left edge is measured, against every right edge with
            // GetEuclidianDistance. The strict < keeps the first pair on ties.
            for (int lhsEdge = 0; lhsEdge < lhsLinesSegments.Count; lhsEdge++)
            {
                for (int rhsEdge = 0; rhsEdge < rhsLinesSegments.Count; rhsEdge++)
                {
                    var xdistance = rhsLinesSegments[rhsEdge].GetEuclidianDistance(lhsLinesSegments[lhsEdge].GetMidPoint());
                    if (xdistance < shortestDistance)
                    {
                        shortestDistance = xdistance;
                        leftClosestEdge = lhsEdge;
                        rightClosestEdge = rhsEdge;
                    }
                }
            }

            // closestEdges is [left edge index, right edge index] into the two GetLineSegments
            // lists. If either polygon has no edges, the method returns double.MaxValue with [0,
            // 0].
            closestEdges = new List<int> { leftClosestEdge, rightClosestEdge };
            return shortestDistance;
        }

        public static Vector2 GetRandomPointInside(this Polygon2 polygon, Random rnd)
        {
            #region get a point within a normal distribution around centroid

            // An empty polygon gives an empty box, and indexing it throws
            // ArgumentOutOfRangeException.
            var boundingBox = polygon.GetBoundingBox();
            var centeroid = new Vector2((boundingBox[1].X + boundingBox[0].X) / 2, (boundingBox[1].Y + boundingBox[0].Y) / 2);
            // The radius is half the box diagonal, so the disk covers the whole box.
            double centerToBoundingBorderDistance = centeroid.DistanceTo(boundingBox[0]);

            double U1 = rnd.NextDouble();
            double U2 = rnd.NextDouble();

            // Taking the square root of U1 spreads points uniformly over the disk's area rather
            // than crowding them near the centre; theta is a uniform angle in radians.
            double r = centerToBoundingBorderDistance * System.Math.Sqrt(U1);
            double theta = U2 * 2 * System.Math.PI;

            var gaussianPoint = new Vector2(centeroid.X + r * System.Math.Cos(theta), centeroid.Y + r * System.Math.Sin(theta));

            #endregion

            // A point outside the polygon is replaced by its closest boundary point, so results
            // can lie exactly on the boundary.
            if (!polygon.IsPointInside(gaussianPoint))
            {
                gaussianPoint = polygon.ClosestPointOnBoundary(gaussianPoint);
            }

            return gaussianPoint;
        }

        public static Vector2 ClosestPointOnBoundary(this Polygon2 polygon, Vector2 pnt)
        {
            var segments = polygon.GetLineSegments();
            double shortestDistance = double.MaxValue;
            // The search starts from pnt itself, which is returned unchanged when the polygon has
            // no edges. Otherwise the closest point on the nearest edge wins, with the earliest
            // edge kept on ties.
            Vector2 result = pnt;
            foreach (var s in segments)
            {
                Vector2 cur;
                var dt = s.ClosestDistanceTo(pnt, out cur);
                if (dt < shortestDistance)
                {
                    shortestDistance = dt;
                    result = cur;
                }
            }
            return result;
        }

        public static Polygon2 Rotate(this Polygon2 polygon, Vector2 rotateOrigin, double angle)
        {
            List<Vector2> vertices = new List<Vector2>();
            foreach (var vert in polygon.Vertices)
            {
                // Each vertex is shifted to the origin, rotated by angle in radians with the
                // standard rotation formulas (counter-clockwise for a y-up axis), then shifted
                // back. For example, (1,0) rotated about (0,0) by π/2 ends at about (0,1).
                var vector = vert - rotateOrigin;
                var newVertex = new Vector2
                {
                    X = vector.X * System.Math.Cos(angle) - vector.Y * System.Math.Sin(angle)
                    ,
                    Y = vector.X * System.Math.Sin(angle) + vector.Y * System.Math.Cos(angle)
                };
                vertices.Add(newVertex + rotateOrigin);
            }
            // A new Polygon2 with the rotated vertices is returned; this method never writes to
            // the input polygon.
            return new Polygon2() { Vertices = vertices };
        }
    }
}

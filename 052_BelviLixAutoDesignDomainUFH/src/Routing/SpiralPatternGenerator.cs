using ClipperLib;
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Domain.Common.Models;
using BelviLix.AutoDesign.Domain.UFH.Routing.Interfaces;
using BelviLix.AutoDesign.Engine.Common;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Math.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Domain.UFH.Routing
{
    /// <summary>
    /// Route is represented as a double pipe rollery coaster, where the outer and inner pipe make up rolls (layers)
    /// that separate the pipe meters. A theoretical mid-line of the double pipe is calculated, and all other pipes are
    /// generated around it. The "main layout line" connects the last point of a roll to the first point of the next one
    /// and it is represented by the calculated mid-line.
    /// </summary>
    internal partial class SpiralPatternGenerator : IPatternGenerator
    {
        /// <summary>
        /// Options that will be used to generate the desired pattern
        /// </summary>
        private PatternOptions _patternOptions;
        /// <summary>
        /// Pattern director for easier pattern generation based on required params
        /// </summary>
        private SpiralPatternDirector _patternDirector;

        private List<Vector3> _returnPathPoints = new List<Vector3>(64);
        private List<Vector3> _simplifiedFilledShape = new List<Vector3>(32);
        private List<Vector3> _simplifiedObstacleShape = new List<Vector3>(32);

        /// <summary>
        /// Has this instance been prepared to generate a pattern?
        /// </summary>
        private bool prepared = false;

        public SpiralPatternGenerator(PatternOptions po) => _patternOptions = po;

        public void SetPatternDirector(IPatternDirector patternDirector)
        {
            // The cast yields null for any director that is not a SpiralPatternDirector. The
            // prepared flag is cleared so the next generation prepares again with the new
            // director.
            _patternDirector = patternDirector as SpiralPatternDirector;
            prepared = false;
        }

        /// <summary>
        /// If it is not always possible to find an intersection between two end points in horizontal direction, then
        /// backwards intersection is tried.
        ///     1. Find closest connecting point on last layer that constitutes a new connecting segment with the
        ///        current layer.
        ///     2. Check if the intersection of 1. lies on the adjecent segment of the original connecting segment.
        ///     3. If inside, then calculate new point that lines on current layer and connects to 1.
        ///     4. If outside, then calculate point that lies on the connecting segment and says inside both layers. 
        /// </summary>
        /// <param name="currentLayer"></param>
        /// <param name="currentRoute"></param>
        /// <param name="startIdx"></param>
        /// <param name="boundary"></param>
        /// <param name="lastLayer"></param>
        private void FindAlternativeLayerConnection(ref List<LineSegment3> currentLayer,
                                                            ref List<Vector3> currentRoute,
                                                            int startIdx,
                                                            PolyLine3 boundary,
                                                            PolyLine3 lastLayer)
        {
            LineSegment3 lastSeg = currentLayer.FirstOrDefault();
            Vector3 intersection = new Vector3();
            // Walks the existing route backwards from startIdx, building one route edge per step,
            // until an edge meets the first edge of the current layer at a usable point. The loop
            // stops at j == 1, so currentRoute[0] is used only as an end point.
            for (int j = startIdx; j > 0; j--)
            {
                // Search backwards
                LineSegment3 newConnectionEdge = new LineSegment3(currentRoute[j], currentRoute[j - 1]);

                bool intersect = lastSeg.LineIntersects(newConnectionEdge, ref intersection);
                double angle = lastSeg.AngleBetween(newConnectionEdge, false);

                if (intersect && boundary.IsInsidePolygon(intersection))
                {
                    // Edges within five degrees of anti-parallel to the layer edge are skipped,
                    // because their intersection would give a near-reversal in the pipe. The exact
                    // 180 degree case is also excluded by the open bounds.
                    if (!(angle > 175 && angle < 180) && !(angle > 180 && angle < 185))
                    {
                        var newConnectionSeg = new LineSegment3(currentLayer.LastOrDefault().EndPoint, intersection);
                        List<Vector3> intersections = new List<Vector3>();

                        lastLayer.IntersectWithLine(newConnectionSeg, ref intersections, false);
                        if (intersections.Count > 0)
                        {
                            // Get point on the last segment that can connect to current layer's last point
                            Vector3 target = lastLayer.Edges.FirstOrDefault().EndPoint + (currentRoute.LastOrDefault()
                                - lastLayer.Edges.FirstOrDefault().StartPoint);
                            var seg = new LineSegment3(currentRoute.LastOrDefault(), target);
                            Vector3 newIntersection;
                            // Try to find a point on the layer, and try looking back for new connection point
                            for (int i = 0; i < currentLayer.Count; i++)
                            {
                                intersection = new();
                                if (currentLayer[i].LineIntersects(seg, ref intersection)
                                    && boundary.IsInsidePolygon(intersection))
                                {
                                    currentRoute.Add(intersection);
                                    if (i != 0)
                                    {
                                        // Rotates the layer list so that edge i becomes the first
                                        // edge while keeping the cyclic order. For example, edges
                                        // [A,B,C,D] with i = 2 become [C,D,A,B].
                                        var range = currentLayer.GetRange(0, i);
                                        currentLayer.RemoveRange(0, i);
                                        currentLayer.AddRange(range);
                                    }
                                    return;
                                }
                            }
                            // Projects onto the infinite line of the first layer edge. The check
                            // below then rejects a projection that falls outside the edge itself.
                            newIntersection = lastSeg.ClosestPointTo(target, false);

                            // Waited too long so existing route turns to cut off current route
                            if (!lastSeg.IsOnSegment(newIntersection))
                            {
                                break;
                            }

                            newConnectionSeg = new LineSegment3(target, newIntersection);
                            lastLayer.IntersectWithLine(newConnectionSeg, ref intersections, false);
                            intersections = intersections.Where(p => newConnectionSeg.IsOnSegment(p)).ToList();

                            if (intersections.Count == 0)
                            {
                                // Disregard segment, since it needs to turn 90 degrees before it can be connected to
                                // current route, which is not possible due to loops not crossing on the same
                                // point on the route itself.
                                currentRoute.Add(target);
                                // The first layer edge is shortened so it starts at the projected
                                // point, matching the target just appended to the route.
                                currentLayer[0] = new LineSegment3(newIntersection, lastSeg.EndPoint);
                                return;
                            }
                            break;
                        }
                        else
                        {
                            // The route is cut back to the crossing point: the vertex at j becomes
                            // the intersection and every later vertex is dropped.
                            currentRoute[j] = intersection;
                            currentRoute.RemoveRange(j + 1, currentRoute.Count - (j + 1));
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Find an alternative intersection point between two specified segments.
        /// </summary>
        /// <param name="seg">The first segment.</param>
        /// <param name="otherSeg">The second segment.</param>
        /// <param name="edges">The list of line segments representing the edges to search for alternative
        /// intersection.</param>
        /// <param name="startIdx">The starting index for the search range.</param>
        /// <param name="endIdx">The ending index for the search range.</param>
        /// <param name="boundary">The boundary polygon.</param>
        /// <param name="reverse">Indicates whether to search in reverse order.</param>
        /// <param name="intersect">The alternative intersection point.</param>
        /// <returns>
        /// A ValueTuple containing a boolean indicating whether an alternative intersection point was found, and
        /// another boolean indicating whether the alternative intersection point lies on either segment.
        /// </returns>
        private (bool, bool) FindAlternativeSegmentConnection(LineSegment3 seg,
                                                              LineSegment3 otherSeg,
                                                              List<LineSegment3> edges,
                                                              int startIdx,
                                                              int endIdx,
                                                              Polygon boundary,
                                                              bool reverse,
                                                              ref Vector3 intersect)
        {
            int idx = startIdx;
            int inkr = 1;
            if (reverse)
            {
                inkr = -1;
            }

            Vector3 intersect2 = new Vector3();

            // Forward search stays inside [startIdx, endIdx]. Reverse search starts at startIdx
            // and keeps stepping down, with wrap-around, while the index is outside the open range
            // (startIdx, endIdx). That way it covers the complementary arc of edges.
            while (!reverse && (idx >= startIdx && idx <= endIdx) || reverse && (idx <= startIdx || idx >= endIdx))
            {
                var edgeSeg = edges[idx];

                // The same edge must cross both segments inside the boundary and on the segments
                // themselves. Only then can it bridge them.
                if (seg.LineIntersects(edgeSeg, ref intersect) &&
                    boundary.isPointInside(intersect) && seg.IsOnSegment(intersect) &&
                    otherSeg.LineIntersects(edgeSeg, ref intersect2) &&
                    boundary.isPointInside(intersect2) && otherSeg.IsOnSegment(intersect2))
                {
                    // (true, false) returns the crossing on otherSeg in intersect. (true, true)
                    // means the crossing sits on an end point of otherSeg, and intersect then
                    // keeps the crossing on seg.
                    if (!intersect2.ApproximatelyEquals(otherSeg.StartPoint) &&
                        !intersect2.ApproximatelyEquals(otherSeg.EndPoint))
                    {
                        intersect = intersect2;
                        return (true, false);
                    }
                    else
                    {
                        return (true, true);
                    }
                }
                // Adding edges.Count before the modulo keeps the index non-negative when stepping
                // backwards from 0.
                idx = (idx + inkr + edges.Count) % edges.Count;
            }
            return (false, false);
        }

        /// <summary>
        /// Returns the indices from start to end inclusive, wrapping past n - 1 to 0. For example,
        /// start 5, end 1, n 7 gives 5, 6, 0, 1. When start equals end, only that single index is
        /// returned.
        /// </summary>
        private static List<int> GetCircularIndices(int start, int end, int n)
        {
            List<int> indices = new List<int>();
            int i = start;

            do
            {
                indices.Add(i);
                // Wrap around using modulo
                i = (i + 1) % n;
            }
            while (i != (end + 1) % n);

            return indices;
        }

        private static void RemoveItemsByIndices(ref List<Vector3> list, List<int> indicesToRemove)
        {
            // Removing from the highest index down keeps the lower indices still pending valid.
            // Indices outside the list are ignored.
            indicesToRemove = indicesToRemove.OrderByDescending(index => index).ToList();
            foreach (var index in indicesToRemove)
            {
                if (index >= 0 && index < list.Count)
                {
                    list.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Smoothens out a short segment on a given layer (ref)
        /// </summary>
        /// <param name="prevIdx"></param>
        /// <param name="nextIdx"></param>
        /// <param name="shortestLength"></param>
        /// <param name="clockwise"></param>
        /// <param name="layerPoints"></param>
        private void SmoothenShortSegment(int prevIdx, int nextIdx, double shortestLength,
                                          bool clockwise, ref List<Vector3> layerPoints)
        {
            // Remove obsolete edges
            List<int> idxsToRemove = GetCircularIndices((prevIdx + 1) % layerPoints.Count, nextIdx,
                                            layerPoints.Count);
            Vector3 prev = layerPoints[prevIdx];
            Vector3 next = layerPoints[(nextIdx + 1) % layerPoints.Count];
            LineSegment3 line = new LineSegment3(prev, next);

            // Flip edges and make shorter
            Vector3 perp = line.Direction().PerpendicularClockwise();
            // The perpendicular side follows the winding, so the chord moves to the same side for
            // both orientations.
            if (!clockwise)
            {
                perp.Negate();
            }
            Vector3 move = perp * shortestLength;
            var lineMoved = new LineSegment3(prev + move, next + move);

            LineSegment3 prevLine = new LineSegment3(layerPoints[
                                        (prevIdx + layerPoints.Count - 1) % layerPoints.Count],
                                        prev);
            var intersection = new Vector3();
            // When the moved chord crosses the neighbouring edge, the corner is slid along that
            // edge so the neighbour keeps its direction. Otherwise the corner simply moves with
            // the chord.
            if (lineMoved.LineIntersects(prevLine, ref intersection) && prevLine.IsOnSegment(intersection))
            {
                layerPoints[prevIdx] = intersection;
            }
            else
            {
                layerPoints[prevIdx] = lineMoved.StartPoint;
            }

            LineSegment3 lastLine = new LineSegment3(next, layerPoints[(nextIdx + 2) % layerPoints.Count]);
            if (lineMoved.LineIntersects(lastLine, ref intersection) && lastLine.IsOnSegment(intersection))
            {
                layerPoints[(nextIdx + 1) % layerPoints.Count] = intersection;
            }
            else
            {
                layerPoints[(nextIdx + 1) % layerPoints.Count] = lineMoved.EndPoint;
            }
            // Removal runs last because the index arithmetic above relies on the original
            // positions.
            RemoveItemsByIndices(ref layerPoints, idxsToRemove);
        }
        

        /// <summary>
        /// Builds at most two nested layers per call. Each accepted layer is cleaned of short edges
        /// and narrow gaps, and the outline is then offset by distance (a Clipper integer delta
        /// whose sign sets grow or shrink). On return, outline and outlinePol describe where the
        /// next call continues. The bool is true when no further layer fits and the return path
        /// must start. endingEdge is set only when a layer ends at a last stop.
        /// </summary>
        private (bool, List<PolyLine3>) GenerateDoublePipeLayers(ref List<List<IntPoint>> outline,
                                        ref Polygon outlinePol,
                                        double conversion, long distance, bool clockwise,
                                        double shortestLength, ref int endingEdge)
        {
            List<PolyLine3> layersResult = new List<PolyLine3>();
            var outlineCurrent = outline;
            var lastGoodOutline = outline;

            bool returnPath = false;

            for (int i = 0; i < 2; i++)
            {
                if (outlineCurrent.Count > 0 && outlineCurrent[0].Count > 0)
                {
                    var target = outlineCurrent[0];
                    if (outlineCurrent.Count > 1)
                    {
                        // When the offset splits the outline into several pieces, only the piece
                        // with the largest area is followed.
                        double values = double.MinValue;
                        // Find the path with the largest area
                        foreach (var baby in outlineCurrent)
                        {
                            double val = new Polygon(ConvertToMillimeters(baby)).Area();
                            if (val > values)
                            {
                                values = val;
                                target = baby;
                            }
                        }
                    }

                    var pointsCurrent = new List<Vector3>();
                    pointsCurrent.AddRange(ConvertToMillimeters(target));
                    // Points are reversed when needed so every layer has the winding the caller
                    // asked for. The later side choices in SmoothenShortSegment depend on this.
                    if (!pointsCurrent.ArePointsClockWise() == clockwise)
                    {
                        pointsCurrent.Reverse();
                    }

                    PolyLine3 layerPL = new PolyLine3(pointsCurrent, true);
                    // Simplify the existing layerPL
                    List<LineSegment3> layerSegments = layerPL.Edges;
                    
                    // Edges shorter than shortestLength are grouped into runs of consecutive
                    // indices. Each run is then removed as one unit, because a single bend cannot
                    // follow such edges.
                    List<List<int>> indicesToRemove = GroupConsecutiveNumbers(layerSegments
                        .Select((edge, index) => new { edge, index })
                        .Where(e => e.edge.Length() < shortestLength)
                        .Select(e => e.index).ToList());

                    Vector3 intersection = new Vector3();

                    bool glueLayer = true;

                    if (layerSegments.Count < 4)
                    {
                        // Impossible to glue, since it has too few edges.
                        glueLayer = false;
                    }

                    while (indicesToRemove.Count != 0 && indicesToRemove != null && layerSegments.Count > 3)
                    {
                        var glue = indicesToRemove.FirstOrDefault();
                        // These indices point to the edge just before a run and the edge just
                        // after it. Those two edges are extended to meet, or bridged, so the run
                        // disappears.
                        int firstPrevIdx = (glue.FirstOrDefault() + layerSegments.Count - 1) % layerSegments.Count;
                        int lastPrevIdx = (glue.LastOrDefault() + 1) % layerSegments.Count;
                        var prevSegment = layerSegments[firstPrevIdx];
                        var nextSegment = layerSegments[lastPrevIdx];
                        bool intersect = prevSegment.LineIntersects(nextSegment, ref intersection);

                        double distNext = nextSegment.DistanceTo(intersection);
                        double distPrev = prevSegment.DistanceTo(intersection);

                        bool glued = false;

                        if (intersect)
                        {
                            // Edge case when the two segments intersect on one of their endings
                            if (prevSegment.IsOnSegment(intersection)
                               || distPrev < shortestLength || distNext < shortestLength
                               || nextSegment.IsOnSegment(intersection))
                            {
                                // Check if new segment gets outside of the final boundary
                                LineSegment3 newSegment;
                                newSegment = new();
                                // The neighbour that needs the shorter extension is chosen to form
                                // the new edge.
                                if (prevSegment.IsOnSegment(intersection) || distPrev < distNext)
                                {
                                    newSegment = new LineSegment3(intersection, nextSegment.StartPoint);
                                }
                                else
                                {
                                    newSegment = new LineSegment3(prevSegment.EndPoint, intersection);
                                }

                                var midPoint = newSegment.GetMidPoint();
                                // The midpoint test catches a glued corner that would leave the
                                // previous layer's area. In that case the run is widened instead
                                // of cut.
                                if (!outlinePol.isPointInside(midPoint))
                                {
                                    // In this case, it is better to make the short segment longer than allow clipped
                                    // pipes/opposites of current layer and still maintain layer validity
                                    SmoothenShortSegment(firstPrevIdx, lastPrevIdx, shortestLength,
                                            clockwise, ref pointsCurrent);
                                }
                                else
                                {
                                    pointsCurrent[(glue.FirstOrDefault())] = intersection;
                                    RemoveItemsFromCircularList(ref pointsCurrent, (glue.FirstOrDefault() + 1)
                                                                % layerSegments.Count, glue.Count);
                                }
                                glued = true;
                            }
                        }

                        if (!glued)
                        {
                            // When the edge two before the run is the same as the edge after it,
                            // the run spans almost the whole loop and no bridge can exist.
                            if ((glue.FirstOrDefault() + (layerSegments.Count - 2)) % layerSegments.Count !=
                                (glue.LastOrDefault() + 1) % layerSegments.Count)
                            {
                                // Find alternative connection point
                                int startIdx = System.Math.Min((glue.FirstOrDefault() + (layerSegments.Count - 2))
                                                        % layerSegments.Count,
                                                        (glue.LastOrDefault() + 2) % layerSegments.Count);
                                int endIdx = System.Math.Max((glue.FirstOrDefault() + (layerSegments.Count - 2))
                                                      % layerSegments.Count,
                                                      (glue.LastOrDefault() + 2) % layerSegments.Count);

                                bool reverse = false;

                                // Both candidates fall on one edge, so no further layer fits. The
                                // layer is kept only when an earlier layer exists to connect to.
                                if (startIdx == endIdx)
                                {
                                    if (layersResult.Count != 0)
                                    {
                                        // Last stop
                                        endingEdge = glue.FirstOrDefault();
                                        layerPL = new PolyLine3(pointsCurrent, true);
                                        layersResult.Add(layerPL);
                                    }
                                    glueLayer = false;
                                    break;
                                }

                                // If the run lies between startIdx and endIdx, the search has to
                                // take the other arc, so it goes in reverse.
                                if (glue.FirstOrDefault() > startIdx && glue.FirstOrDefault() < endIdx)
                                {
                                    reverse = true;
                                }

                                var (hasAlternative, onSegment) = FindAlternativeSegmentConnection(
                                    nextSegment, prevSegment, layerSegments, startIdx, endIdx, outlinePol, reverse,
                                    ref intersection);

                                // If intersect is false, then at least two edges are so close together so a connection
                                // of them above would lead to disappearing of more than one segments, leading to invalid
                                // bending radii and possibly invalid layers.
                                if (hasAlternative)
                                {
                                    if (onSegment)
                                    {
                                        pointsCurrent[((glue.FirstOrDefault() + pointsCurrent.Count - 1)
                                                       % pointsCurrent.Count)] = intersection;
                                        RemoveItemsFromCircularList(ref pointsCurrent, (glue.FirstOrDefault()),
                                                                    glue.Count + 1);
                                    }
                                    else
                                    {
                                        pointsCurrent[(glue.FirstOrDefault())] = intersection;
                                        RemoveItemsFromCircularList(ref pointsCurrent, (glue.FirstOrDefault() + 1)
                                                                    % pointsCurrent.Count, glue.Count + 1);
                                    }
                                }
                                else
                                {
                                    SmoothenShortSegment(firstPrevIdx, lastPrevIdx, shortestLength,
                                                            clockwise, ref pointsCurrent);
                                }
                            }
                            else
                            {
                                // Glue edges take up whole layer, or more, so layer is useless.
                                RemoveItemsFromCircularList(ref pointsCurrent, (glue.FirstOrDefault() + 1)
                                                            % layerSegments.Count, glue.Count - 1);
                                glueLayer = false;
                                break;
                            }
                        }

                        // Update the segments of the layer and the groups of short segments
                        layerSegments = pointsCurrent.Zip(pointsCurrent.Skip(1).Concat(pointsCurrent.Take(1)),
                                                        (start, end) => new LineSegment3(start, end))
                                                .ToList();

                        indicesToRemove = GroupConsecutiveNumbers(layerSegments
                        .Select((edge, index) => new { edge, index })
                        .Where(e => e.edge.Length() < shortestLength)
                        .Select(e => e.index).ToList());
                    }

                    if (glueLayer)
                    {
                        // Gaps narrower than shortestLength are closed before simplification, so
                        // opposite sides of a layer never come closer than a bend allows.
                        CheckSmallGap(ref pointsCurrent, shortestLength);
                        pointsCurrent = pointsCurrent.GetSimplifiedPolygon();

                        layerPL = new PolyLine3(pointsCurrent, true);

                        outline = new List<List<IntPoint>>() { ConvertToNanometers(pointsCurrent) };

                        // With fewer than four points the layer is too small to hold a loop. The
                        // previous outline is restored so the return path follows the last valid
                        // layer.
                        if (outline[0].Count < 4)
                        {
                            returnPath = true;
                            // Returns a line that is equal to the MIDDLE of the return path. Inner and outer will be on both sides of the mid-line.
                            outline = lastGoodOutline;
                            break;
                        }
                       
                        // This is recorded before offsetting, so a failed next layer can fall back
                        // to it.
                        lastGoodOutline = outline;
                        layersResult.Add(layerPL);

                        outlineCurrent = ClipperLib.Clipper.OffsetPolygons(outline,
                                                                    distance,
                                                                    ClipperLib.JoinType.jtMiter);

                        // Clipper returns no polygons when the offset consumes the whole outline.
                        // That means no further layer fits.
                        if (outlineCurrent.Count == 0)
                        {
                            returnPath = true;
                            break;
                        }

                        outline = outlineCurrent;

                        // The boundary is replaced by this layer, so the next layer's corners are
                        // tested against it.
                        outlinePol = new Polygon(pointsCurrent);
                    }
                    else
                    {
                        returnPath = true;
                        // E: Glued together edges leading to an out of bound layer --> MAXIMUM CAPACITY ERROR
                        break;
                    }
                }
                else
                {
                    returnPath = true;
                    break;
                }
            }
            return (returnPath, layersResult);
        }

        /// <summary>
        /// Clipper works on integer coordinates scaled by 1e6 against millimetres. For example, X =
        /// 2,500,000,000 becomes 2500 mm. The Z value is always 0.
        /// </summary>
        private List<Vector3> ConvertToMillimeters(List<IntPoint> points, double conversion = 1e-6)
        {
            List<Vector3> converted = new List<Vector3>();
            foreach (IntPoint p in points)
            {
                converted.Add(new Vector3(p.X * conversion, p.Y * conversion, 0));
            }
            return converted;
        }

        private List<IntPoint> ConvertToNanometers(List<Vector3> points, double conversion = 1e6f)
        {
            List<IntPoint> converted = new List<IntPoint>();
            foreach (Vector3 p in points)
            {
                // The cast truncates toward zero. For example, 1.0000004 mm times 1e6 is
                // 1000000.4, which becomes 1000000.
                converted.Add(new IntPoint((long)(p.X * conversion), (long)(p.Y * conversion)));
            }
            return converted;
        }

        /// <summary>
        /// For each vertex, this finds an edge whose interior point lies closer than threshold. The
        /// vertex is snapped onto that edge, which pinches the loop into two candidate loops, and
        /// the one with the larger area is kept. The scan restarts after every change. It returns
        /// true when at least one gap was closed.
        /// </summary>
        private bool CheckSmallGap(ref List<Vector3> layerPoints, double threshold)
        {
            // Loop through each Vector3 in the layerPoints list
            bool retVal = false;
            for (int i = 0; i < layerPoints.Count; i++)
            {
                for (int j = 0; j < layerPoints.Count; j++)
                {
                    if (j != i && j != ((i - 1) % layerPoints.Count))
                    {
                        // Create line segment from Vector3 at index j to Vector at index (index j + 1)
                        var lineSegment = new LineSegment3(layerPoints[j], layerPoints[(j + 1) % layerPoints.Count]);

                        var closestPoint = lineSegment.ClosestPointTo(layerPoints[i], true);

                        // Check if the closest point is not the start point(0) or end point(1) of the line segment
                        if (!closestPoint.ApproximatelyEquals(lineSegment.StartPoint) &&
                            !closestPoint.ApproximatelyEquals(lineSegment.EndPoint))
                        {
                            // Calculate the distance to the closest point
                            double distance = layerPoints[i].DistanceTo(closestPoint);

                            // If the distance is less than the threshold, glue the gap
                            if (distance > 0 && distance < threshold)
                            {
                                // Update
                                layerPoints[i] = closestPoint;
                                // Group removal
                                int start = (i + 1) % layerPoints.Count;
                                int end = j % layerPoints.Count;
                                int secStart = (j + 1) % layerPoints.Count;
                                int secEnd = (i - 1) % layerPoints.Count;
                                List<int> gluedGroup1 = new List<int>() { start };
                                List<int> gluedGroup2 = new List<int>() { start };

                                if (start != end)
                                {
                                    gluedGroup1 = GetCircularIndices(start, end, layerPoints.Count);
                                }
                                else
                                {
                                    gluedGroup1 = new List<int>() { start };
                                }

                                if (secStart != secEnd)
                                {
                                    gluedGroup2 = GetCircularIndices(secStart, secEnd, layerPoints.Count);
                                }
                                else
                                {
                                    gluedGroup2 = new List<int>() { secStart };
                                }

                                // Both candidates are cut from the same snapshot, so each removal
                                // uses the indices computed above.
                                List<Vector3> list1 = new List<Vector3>(layerPoints);
                                List<Vector3> list2 = new List<Vector3>(layerPoints);

                                RemoveItemsByIndices(ref list1, gluedGroup1);
                                RemoveItemsByIndices(ref list2, gluedGroup2);

                                double area1 = new PolyLine3(list1, true).AreaXY();
                                double area2 = new PolyLine3(list2, true).AreaXY();

                                layerPoints = (area1 > area2) ? list1 : list2;

                                retVal = true;
                                // The indices no longer match the shortened list, so the scan
                                // starts over from the beginning.
                                i = 0;
                                j = 0;
                            }
                        }
                    }
                }
            }
            return retVal;
        }

    }
}

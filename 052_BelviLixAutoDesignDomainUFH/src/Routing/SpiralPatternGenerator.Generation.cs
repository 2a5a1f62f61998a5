/*
 * Builds a two-pipe spiral path that fills a room outline. The outer obstacle boundary is turned
 * to the requested winding and the room entry point is snapped onto it. GenerateDoublePipeLayers
 * is then called repeatedly to produce inward offset layers. These layers are walked in order and
 * added alternately to two pipes, each rotated to start near where the other pipe ended, and
 * trimmed where it would cross the previous layer or leave a segment shorter than the minimum. The
 * last layer is closed through FinalizeLoopEnd, and the two pipes are joined into one path, the
 * second one reversed, then simplified and checked for collisions. The result is stored in
 * _simplifiedObstacleShape, _simplifiedFilledShape and _returnPathPoints with prepared set, and an
 * exception leaves all three empty.
 */
using ClipperLib;
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Domain.Common.Models;
using BelviLix.AutoDesign.Domain.UFH.Routing.Interfaces;
using BelviLix.AutoDesign.Math.Extensions;
using BelviLix.AutoDesign.Math.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Domain.UFH.Routing
{
	internal partial class SpiralPatternGenerator : IPatternGenerator
	{
        /// <summary>
        /// Computes the pattern and caches it in the three shape fields. Every exit sets prepared
        /// except the early return taken when the outline yields no points; all input comes from
        /// _patternOptions and _patternDirector.
        /// </summary>
        private void PrepareGeneration()
        {
            // Minimum segment length used throughout the layer walk: shorter segments are removed,
            // merged or rerouted, and several checks use twice this value to decide between
            // shortening and removing.
            var shortestLength = _patternOptions.MinSegmentLength;
            var obstacles = _patternDirector.PatternRouteConstrains.GetObstacles();
            PolyLine3 outerPolyLine = new PolyLine3();

            // Each obstacle flagged outer overwrites outerPolyLine, so when several are flagged
            // the last one is used; Distinct keeps a single copy of every repeated vertex.
            for (var i = 0; i < obstacles.Count; i++)
            {
                if (obstacles[i].outer)
                {
                    outerPolyLine = new PolyLine3(obstacles[i].points.Distinct().ToList(), true);
                }
            }

            // Stays empty unless one of the branches below fills it, so an unfilled pattern is
            // what gets cached.
            var pattern = new List<Vector3>();
            var clockwise = _patternDirector.PatternRouteConstrains.Options.PatternDirection == Engine.Interact.Enums.Direction.Clockwise;
            var outerEdges = outerPolyLine.Edges.ToList();
            // The vertex list is the start point of each edge, one point per edge of the closed
            // outline.
            var outerPoints = outerEdges.Select(e => e.StartPoint).ToList();
            var outerPolygon = new Polygon(outerPoints);

            // An outline with no points gives nothing to offset, so the method returns without
            // touching the cached shapes or prepared.
            if (!(outerPolyLine != null && outerPoints != null && outerPoints.Count > 0))
            {
                return;
            }

            // 1. Convert to nanometer-like integer scale for better precision
            // ClipperLib uses integer coordinates, so we scale our doubles
            var scale = 1000000.0; // 10^6 for nanometer precision
            // Passed to the layer generator to turn integer results back into doubles; for example
            // 2500000 * invScale gives 2.5.
            var invScale = 1.0 / scale;

            // Each coordinate is multiplied by scale for ClipperLib's integer arithmetic, so 1.5
            // becomes about 1500000.
            var outerPathIntPoints = ConvertToNanometers(outerPoints, scale);
            // Clipper.Orientation reports true when the path's signed area is positive.
            var outerPolygonOrientationIsCounterClockwise = ClipperLib.Clipper.Orientation(outerPathIntPoints);

            // Reversing when the requested clockwise flag equals the counter-clockwise result
            // makes the point winding match the request in both mismatched cases (clockwise asked,
            // counter-clockwise found, and the reverse). The integer path and outerPoints are
            // reversed together; outerEdges and outerPolyLine are left in their original order.
            if (clockwise == outerPolygonOrientationIsCounterClockwise)
            {
                outerPathIntPoints.Reverse();
                outerPoints.Reverse();
            }
            List<List<IntPoint>> subj2 = new List<List<IntPoint>> { outerPathIntPoints };
            // The negative delta makes each offset shrink the outline inward by one fill spacing;
            // for example FillSpacing 0.2 gives delta -200000. The long cast truncates toward
            // zero.
            var delta = -(long)(_patternOptions.FillSpacing * scale); // negative value to simulate a negative offset
            double pipeSpacing = _patternOptions.FillSpacing;

            // prev and cur receive the two finished pipes after the layer walk and are joined into
            // the pattern.
            var prev = new List<Vector3>();
            var cur = new List<Vector3>();

            try
            {
                // Collects every layer returned by GenerateDoublePipeLayers, in the order
                // returned.
                List<PolyLine3> resultPolyLines = new List<PolyLine3>();

                // subj and offsetClosedPath are passed by reference, so each call continues from
                // the outline that the previous call left behind.
                var subj = subj2;
                var offsetClosedPath = outerPolygon;

                // A fixed distance that is added to shortestLength only when the entry point has
                // to be pushed along the first edge in the start-crossing fix.
                var joinType = 50;
                var pt = _patternDirector.PatternRouteConstrains.GetRoomEntryPoint();

                // Projects the stored entry point onto the outline so that all later distance and
                // vertex tests run against a point on the boundary.
                pt = outerPolyLine.ClosestPoint(pt);
                var savedpipeSpacing = pipeSpacing;
                // The vertex-snap radius equals the fill spacing, and the same radius is reused
                // when choosing the first layer's start edge.
                var minDistanceFromVertex = savedpipeSpacing;
                // IndexOf matches only when the projected point equals a vertex exactly; -1 means
                // it lies inside an edge.
                var intersectionIndex1 = outerPoints.IndexOf(pt);

                if (intersectionIndex1 == -1)
                {
                    // ClosestPointAndEdge returns both the point and the index of the edge it lies
                    // on, and that index is used to read the edge's end points.
                    var (outerClosestPoint, outerClosestEdge) = outerPolyLine.ClosestPointAndEdge(pt);
                    pt = outerClosestPoint;
                    intersectionIndex1 = outerClosestEdge;
                    var distanceToStart = pt.DistanceTo(outerEdges[intersectionIndex1].StartPoint);
                    var distanceToEnd = pt.DistanceTo(outerEdges[intersectionIndex1].EndPoint);
                    var adjustedPoint = pt;

                    // An entry point within one fill spacing of either end of its edge is moved
                    // onto that vertex, with the start vertex taking precedence when both ends are
                    // close. For example, with spacing 0.2, a point 0.15 from the start is moved
                    // onto the start vertex.
                    if (distanceToStart <= minDistanceFromVertex || distanceToEnd <= minDistanceFromVertex)
                    {
                        if (distanceToStart <= minDistanceFromVertex)
                            adjustedPoint = outerEdges[intersectionIndex1].StartPoint;
                        else
                            adjustedPoint = outerEdges[intersectionIndex1].EndPoint;
                        pt = adjustedPoint;
                    }
                    else if (distanceToStart < savedpipeSpacing || distanceToEnd < savedpipeSpacing)
                    {
                        var entryEdge = outerEdges[intersectionIndex1];
                        if (entryEdge.Length() >= savedpipeSpacing * 2)
                        {
                            var entryDirection = entryEdge.Direction();
                            if (pt.DistanceTo(entryEdge.StartPoint) < savedpipeSpacing)
                            {
                                adjustedPoint = entryEdge.StartPoint + entryDirection * savedpipeSpacing;
                            }
                            else
                            {
                                entryDirection.Negate();
                                adjustedPoint = entryEdge.EndPoint + entryDirection * savedpipeSpacing;
                            }
                        }
                        else
                        {
                            var searchCount = outerEdges.Count - 1;
                            for (var step = 0; step < searchCount; step++)
                            {
                                var sign = step % 2 != 0 ? -1 : 1;
                                var neighbourIndex = (intersectionIndex1 + (step / 2 + 1) * sign) % outerEdges.Count;
                                if (neighbourIndex < 0)
                                    neighbourIndex += outerEdges.Count;
                                var neighbourEdge = outerEdges[neighbourIndex];
                                if (neighbourEdge.Length() >= savedpipeSpacing * 2)
                                {
                                    var neighbourDirection = neighbourEdge.Direction();
                                    if (step % 2 != 0)
                                    {
                                        neighbourDirection.Negate();
                                        adjustedPoint = neighbourEdge.EndPoint + neighbourDirection * savedpipeSpacing;
                                        break;
                                    }
                                    adjustedPoint = neighbourEdge.StartPoint + neighbourDirection * savedpipeSpacing;
                                    break;
                                }
                            }
                        }
                        pt = adjustedPoint;
                    }
                }

                // The adjusted entry point is registered with the route constraints before any
                // layer is walked.
                _patternDirector.PatternRouteConstrains.AddRoomEntryPoint(pt);

                // Makes sure the entry point is shifted at most once by the start-crossing fix in
                // the layer walk.
                var newEntryPoint = false;
                // Starts at -1 and is shared by reference with GenerateDoublePipeLayers. Layer
                // trimming overwrites it with -2 when a layer's joining segment crosses the
                // previous layer, or with the index of the last kept point. A value other than -1
                // selects the direct pipe-end closing for an odd final layer, and the value is
                // handed to FinalizeLoopEnd.
                var startIndex = -1;
                Dictionary<int, double> dictSpacing = new Dictionary<int, double>();
                var friendlyspacing = pipeSpacing;

                bool finished;
                // Layers are requested until GenerateDoublePipeLayers reports done; layers from
                // the final call are still collected before the loop exits.
                do
                {
                    var (done, layers) = GenerateDoublePipeLayers(ref subj, ref offsetClosedPath, invScale, delta, clockwise, shortestLength, ref startIndex);
                    finished = done;
                    if (layers.Count > 0)
                    {
                        if (friendlyspacing != pipeSpacing)
                        {
                            for (var k = layers.Count - 1; k >= 0; k--)
                            {
                                var candidatePoints = layers[layers.Count - (k + 1)].Edges.Select(e => e.StartPoint).ToList();
                                if (!CheckSmallGap(ref candidatePoints, shortestLength * 2))
                                {
                                    resultPolyLines.Add(layers[layers.Count - (k + 1)]);
                                    dictSpacing.Add(resultPolyLines.Count - (k + 1), friendlyspacing);
                                }
                            }
                        }
                        else
                        {
                            resultPolyLines.AddRange(layers);
                        }
                    }
                } while (!finished);

                // With at most one layer there is nothing to pair into two pipes, so the oriented
                // outline itself becomes the pattern.
                if (resultPolyLines.Count <= 1)
                {
                    pattern = outerPoints;
                    _simplifiedObstacleShape = pattern;
                    _simplifiedFilledShape = pattern;
                    _returnPathPoints = pattern;
                    prepared = true;
                }
                else
                {
                    // The first layer starts at the entry point when that point is exactly one of
                    // its vertices.
                    var layerStartIndex = resultPolyLines[0].Edges.Select(e => e.StartPoint).ToList().IndexOf(pt);

                    if (layerStartIndex == -1)
                    {
                        var (firstLayerPoint, firstLayerEdge) = resultPolyLines[0].ClosestPointAndEdge(pt);
                        var distanceToEdgeStart = firstLayerPoint.DistanceTo(resultPolyLines[0].Edges[firstLayerEdge].StartPoint);
                        var distanceToEdgeEnd = firstLayerPoint.DistanceTo(resultPolyLines[0].Edges[firstLayerEdge].EndPoint);
                        // Otherwise the first layer starts at its nearest edge when the nearest
                        // point is within one spacing of that edge's start. If only the edge's end
                        // is that close, it starts at the following edge, wrapping round; for
                        // example, edge 4 of 5 gives 0. If neither end is close, the index stays
                        // -1 and the general rule in the walk picks the start.
                        if (distanceToEdgeStart <= minDistanceFromVertex || distanceToEdgeEnd <= minDistanceFromVertex)
                        {
                            if (distanceToEdgeStart <= minDistanceFromVertex)
                                layerStartIndex = firstLayerEdge;
                            else if (distanceToEdgeEnd <= minDistanceFromVertex)
                                layerStartIndex = (firstLayerEdge + 1) % resultPolyLines[0].Edges.Count;
                        }
                    }

                    // The point each layer tries to start nearest to: first the room entry, and
                    // afterwards the end of the pipe that the next layer will extend.
                    var layerEntryPoint = pt;
                    // Holds, per pipe, the closing vertex of the latest layer appended to it; the
                    // first two layers fill slots 0 and 1 and later layers overwrite slot index %
                    // 2.
                    var connectionPoints = new List<Vector3>();
                    // Per-pipe point count taken just before each layer is appended; it is shared
                    // with ModifyLayerConnection by reference and is only updated while it is
                    // non-negative.
                    var layerCounts = new List<int> { 0, 0 };
                    // Layer 0 becomes pipes[0] and layer 1 becomes pipes[1]; every later layer is
                    // appended to pipes[index % 2], so even layers extend the first pipe and odd
                    // layers the second.
                    var pipes = new List<List<Vector3>>();
                    var lastLayer = new List<Vector3>();
                    // One entry per walked layer holding the points actually appended for it; [^1]
                    // is the previous layer and is the reference for crossing tests. Entries are
                    // rewritten when ModifyLayerConnection adds points to a pipe.
                    var check_array = new List<List<Vector3>>();

                    for (var index = 0; index < resultPolyLines.Count; index++)
                    {
                        var layerPoints = resultPolyLines[index].Edges.Select(e => e.StartPoint).ToList();

                        // Every layer after the first, and the first when no start was found
                        // above, begins at the edge nearest layerEntryPoint. For later layers, the
                        // start moves on to the following edge when the nearest point is closer to
                        // that edge's end, so the layer starts at the vertex nearest the previous
                        // pipe end.
                        if (index != 0 || layerStartIndex == -1)
                        {
                            var (layerClosestPoint, layerClosestEdge) = resultPolyLines[index].ClosestPointAndEdge(layerEntryPoint);
                            layerStartIndex = layerClosestEdge;
                            if (index != 0 && layerClosestPoint.DistanceTo(resultPolyLines[index].Edges[layerStartIndex].StartPoint) > layerClosestPoint.DistanceTo(resultPolyLines[index].Edges[layerStartIndex].EndPoint))
                            {
                                layerStartIndex = (layerStartIndex + 1) % resultPolyLines[index].Edges.Count;
                            }
                        }

                        // Rotates the closed edge list to begin at the chosen start; for example,
                        // 5 edges with start 2 give the order 2, 3, 4, 0, 1.
                        var reorderedEdges = resultPolyLines[index].Edges
                            .Skip(layerStartIndex)
                            .Concat(resultPolyLines[index].Edges.Take(layerStartIndex)).ToList();

                        // From the third layer on, the end of the pipe this layer will extend,
                        // pipes[index % 2], is fixed up before the join is made.
                        if (pipes.Count > 1)
                        {
                            var currentPipe = pipes[index % 2];
                            var lastSegment = new LineSegment3(currentPipe[^2], currentPipe.LastOrDefault());

                            if (lastSegment.Length() < shortestLength)
                            {
                                // When the pipe's last segment is under the minimum at layers 2
                                // and 3, the pipe's start is moved one spacing along its first
                                // segment, provided that segment exceeds the minimum plus one
                                // spacing. For the even pipe, a moved start that would leave the
                                // segment toward the entry point is replaced by the entry point
                                // itself. In every other case the join is reworked by
                                // FindAlternativeLayerConnection from the second-to-last pipe
                                // point.
                                if (index < 4)
                                {
                                    var firstSegment = new LineSegment3(currentPipe.FirstOrDefault(), currentPipe[1]);
                                    if (firstSegment.Length() > shortestLength + pipeSpacing)
                                    {
                                        var startDirection = firstSegment.Direction();
                                        var newStart = currentPipe[0] + startDirection * pipeSpacing;
                                        if (index % 2 == 0 && !new LineSegment3(currentPipe[0], pt).IsOnSegment(newStart, 0.001))
                                        {
                                            newStart = pt;
                                        }
                                        currentPipe[0] = newStart;
                                    }
                                    else
                                    {
                                        FindAlternativeLayerConnection(ref reorderedEdges, ref currentPipe, currentPipe.Count - 2, outerPolyLine, new PolyLine3(lastLayer, false));
                                    }
                                }
                                else
                                {
                                    FindAlternativeLayerConnection(ref reorderedEdges, ref currentPipe, currentPipe.Count - 2, outerPolyLine, new PolyLine3(lastLayer, false));
                                }
                            }

                            // The join runs from the pipe end to the layer's first vertex. When it
                            // is shorter than the minimum and its angle to the first edge lies
                            // between 175 and 185, the pipe's last point is dropped. When it is
                            // short at any other angle, the join is reworked from the pipe's last
                            // point.
                            var connection = new LineSegment3(currentPipe.LastOrDefault(), reorderedEdges[0].StartPoint);
                            var connectionAngle = connection.AngleBetween(reorderedEdges[0], false);
                            if (connection.Length() < shortestLength)
                            {
                                if (connectionAngle < 185 && connectionAngle > 175)
                                {
                                    currentPipe.RemoveAt(currentPipe.Count - 1);
                                }
                                else
                                {
                                    FindAlternativeLayerConnection(ref reorderedEdges, ref currentPipe, currentPipe.Count - 1, outerPolyLine, new PolyLine3(lastLayer, false));
                                }
                            }
                        }

                        var layerPolygon = new Polygon(layerPoints);
                        var lastEdge = reorderedEdges.LastOrDefault();
                        var firstEdge = reorderedEdges.FirstOrDefault();
                        var backDirection = lastEdge.Direction();
                        backDirection.Negate();
                        var layerPath = reorderedEdges.Select(e => e.StartPoint).ToList();
                        // The exit point lies two spacings back from the layer's closing vertex
                        // along its last edge; for example, a last edge from (0,0) to (10,0) with
                        // spacing 1 gives (8,0). This leaves room for the crossing into the next
                        // layer.
                        var layerExitPoint = lastEdge.EndPoint + backDirection * pipeSpacing * 2;

                        // The first two layers only record their closing vertex. A later layer
                        // goes through ModifyLayerConnection only if none of its edges is below
                        // the minimum, and that call can change the pipes, exit point, last edge,
                        // edges and path through its reference arguments.
                        if (connectionPoints.Count < 2)
                        {
                            connectionPoints.Add(lastEdge.EndPoint);
                        }
                        else if (!reorderedEdges.Any(e => e.Length() < shortestLength))
                        {
                            var pipeCounts = new List<int> { pipes[0].Count, pipes[1].Count };
                            ModifyLayerConnection(ref pipes, ref layerExitPoint, ref layerCounts, ref connectionPoints, ref lastEdge, ref reorderedEdges, ref layerPath, pt, index, resultPolyLines, layerPolygon, pipeSpacing, outerPolyLine, new PolyLine3(lastLayer, false));

                            // If a pipe grew during that call, the matching check_array entry is
                            // replaced by that pipe's last (old entry count + growth) points. For
                            // example, an entry of 6 points and a pipe that grew from 20 to 22
                            // points give the last 8 points of the pipe. Entry [^1] belongs to the
                            // other pipe and [^2] to this one.
                            var addedCount = 0;
                            if (check_array.Count > 1)
                            {
                                addedCount = check_array[^1].Count + pipes[(index + 1) % 2].Count - pipeCounts[(index + 1) % 2];
                                if (addedCount > 0)
                                {
                                    check_array[^1] = pipes[(index + 1) % 2].GetRange(pipes[(index + 1) % 2].Count - addedCount, addedCount);
                                }
                            }
                            if (check_array.Count > 2)
                            {
                                addedCount = check_array[^2].Count + pipes[index % 2].Count - pipeCounts[index % 2];
                                if (addedCount > 0)
                                {
                                    check_array[^2] = pipes[index % 2].GetRange(pipes[index % 2].Count - addedCount, addedCount);
                                }
                            }
                            // The latest last edge, possibly changed by ModifyLayerConnection,
                            // supplies this pipe's connection point.
                            connectionPoints[index % 2] = lastEdge.EndPoint;
                        }

                        // When the exit point is no longer on the last edge, within a tolerance of
                        // 0.001, the layer's tail is rebuilt. One such case is a last edge shorter
                        // than two spacings.
                        if (!lastEdge.IsOnSegment(layerExitPoint, 0.001))
                        {
                            if (index != resultPolyLines.Count - 1)
                            {
                                if (pipes.Count > 1)
                                {
                                    // The alternative closing is searched between the first edge
                                    // and the second-to-last edge, over edges 1 to Count-3; the
                                    // search is skipped when these bounds coincide, for example
                                    // for a 4-edge layer, where both are 1.
                                    var firstSearchEdge = reorderedEdges[0];
                                    var lastSearchEdge = reorderedEdges[^2];
                                    var searchStart = 1;
                                    var searchEnd = reorderedEdges.Count - 3;
                                    var alternativePoint = default(Vector3);

                                    if (searchStart != searchEnd)
                                    {
                                        var (connectionFound, connectsAtStart) = FindAlternativeSegmentConnection(firstSearchEdge, lastSearchEdge, reorderedEdges, searchStart, searchEnd, layerPolygon, false, ref alternativePoint);
                                        if (connectionFound)
                                        {
                                            // The found point replaces the path's first or last
                                            // vertex, and one point at the other end is removed
                                            // circularly. The exit point is then put two spacings
                                            // back from the new end toward its neighbour, and the
                                            // edges are rebuilt as a closed loop. The final path
                                            // point is dropped because the exit point is appended
                                            // again below.
                                            if (connectsAtStart)
                                            {
                                                layerPath[0] = alternativePoint;
                                                RemoveItemsFromCircularList(ref layerPath, layerPath.Count - 1, 1);
                                            }
                                            else
                                            {
                                                layerPath[^1] = alternativePoint;
                                                RemoveItemsFromCircularList(ref layerPath, 0, 1);
                                            }
                                            backDirection = new LineSegment3(layerPath.LastOrDefault(), layerPath[^2]).Direction();
                                            layerExitPoint = layerPath[^1] + backDirection * pipeSpacing * 2;
                                            reorderedEdges = layerPath.Zip(layerPath.Skip(1), (start, end) => new LineSegment3(start, end)).ToList();
                                            reorderedEdges.Add(new LineSegment3(layerPath.LastOrDefault(), layerPath.FirstOrDefault()));
                                            layerPath.RemoveAt(layerPath.Count - 1);
                                        }
                                        else if (resultPolyLines[index].IsInsidePolygon(layerExitPoint, true))
                                        {
                                            var (pathClosestPoint, pathClosestEdge) = new PolyLine3(layerPath, false).ClosestPointAndEdge(layerExitPoint);
                                            if (pathClosestEdge + 1 == layerPath.Count - 1)
                                            {
                                                var exitAngle = new LineSegment3(layerPath.LastOrDefault(), layerExitPoint).AngleBetween(new LineSegment3(layerPath.LastOrDefault(), pathClosestPoint), false);
                                                if (exitAngle < 185 && exitAngle > 175)
                                                {
                                                    layerExitPoint = pathClosestPoint;
                                                    layerPath.RemoveAt(pathClosestEdge + 1);
                                                }
                                            }
                                            else
                                            {
                                                layerPath[pathClosestEdge + 1] = pathClosestPoint;
                                                if (pathClosestEdge + 2 < layerPath.Count)
                                                {
                                                    layerPath.RemoveRange(pathClosestEdge + 2, layerPath.Count - pathClosestEdge - 2);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Otherwise the last vertex is dropped and the exit
                                            // falls back to the start of the last edge.
                                            layerPath.RemoveAt(layerPath.Count - 1);
                                            layerExitPoint = lastEdge.StartPoint;
                                        }
                                    }
                                    else
                                    {
                                        // Same fallback when the search range is empty.
                                        layerPath.RemoveAt(layerPath.Count - 1);
                                        layerExitPoint = lastEdge.StartPoint;
                                    }
                                }
                                else
                                {
                                    // Same fallback while fewer than two pipes exist.
                                    layerPath.RemoveAt(layerPath.Count - 1);
                                    layerExitPoint = lastEdge.StartPoint;
                                }
                            }
                            else
                            {
                                // On the final layer, the path's own last vertex becomes the exit
                                // point and is removed, so that appending it below leaves a single
                                // copy.
                                layerExitPoint = layerPath.LastOrDefault();
                                layerPath.RemoveAt(layerPath.Count - 1);
                            }
                        }

                        // The exit is appended unless it already lies on the path's last segment;
                        // this reads the last two points, so the path must still hold at least
                        // two.
                        if (!new LineSegment3(layerPath[^2], layerPath[^1]).IsOnSegment(layerExitPoint, 0.001))
                        {
                            layerPath.Add(layerExitPoint);
                        }

                        if (index == resultPolyLines.Count - 2 && pattern.Count > 2)
                        {
                            var startAngle = new LineSegment3(pipes[index % 2].LastOrDefault(), layerPath[0]).AngleBetween(reorderedEdges[0], false);
                            if (startAngle < 185 && startAngle > 175)
                            {
                                layerPath.RemoveAt(0);
                            }
                        }

                        // The last of more than two layers closes the spiral. For an even index
                        // the whole closing is built here and the walk stops; for an odd index the
                        // start-index check further down decides the closing.
                        if (index == resultPolyLines.Count - 1 && resultPolyLines.Count > 2)
                        {
                            // Snapshot taken before ModifyLayerConnection can change the edges;
                            // FinalizeLoopEnd receives this unchanged copy.
                            var finalEdges = reorderedEdges.ToList();
                            if (index % 2 == 0)
                            {
                                // The closing edge starts at the end of pipe 1 and runs parallel
                                // to the layer's first edge, offset by the gap between the two
                                // pipe ends. For example, pipe ends at (0,0) and (0,1) with the
                                // first edge ending at (5,0) give (0,1) to (5,1).
                                var newEdge = new LineSegment3(pipes[1].LastOrDefault(), reorderedEdges[0].EndPoint + (pipes[1].LastOrDefault() - pipes[0].LastOrDefault()));
                                var polygonIntersections = newEdge.ExtendedLineAndGetPolygonIntersection(layerPolygon);
                                var endPoint = newEdge.EndPoint;
                                // If the extended line meets the layer outline, its end is clipped
                                // to the intersection closest to the nominal end.
                                if (polygonIntersections.Count > 0)
                                {
                                    endPoint = polygonIntersections.OrderBy(p => p.DistanceTo(newEdge.EndPoint)).First();
                                    newEdge.EndPoint = endPoint;
                                }

                                // The end is pulled back one spacing toward pipe 1.
                                var inwardDirection = newEdge.Direction();
                                inwardDirection.Negate();
                                endPoint += inwardDirection * pipeSpacing;
                                var closingEdge = new LineSegment3(newEdge.StartPoint, endPoint);
                                var closingAngle = closingEdge.AngleBetween(new LineSegment3(pipes[1][^2], pipes[1].LastOrDefault()), false);
                                // If that shortened edge runs between 175 and 185 to pipe 1's last
                                // segment, the full new edge is used instead. Its end is set one
                                // minimum length back only when the edge is at least twice the
                                // minimum.
                                if (closingAngle > 175 && closingAngle < 185)
                                {
                                    closingEdge = newEdge;
                                    endPoint = newEdge.EndPoint;
                                    if (closingEdge.Length() >= shortestLength * 2)
                                    {
                                        endPoint += inwardDirection * shortestLength;
                                    }
                                }

                                var lastLayerPolyLine = new PolyLine3(lastLayer, false);
                                var lastLayerIntersections = new List<Vector3>();
                                var edgeIntersections = new List<Vector3>();
                                var crossingPoint = default(Vector3);
                                lastLayerPolyLine.IntersectWithLine(closingEdge, ref lastLayerIntersections, true);
                                // The closing edge's own start, on pipe 1, is not counted as a
                                // crossing of the previous layer.
                                lastLayerIntersections.Remove(closingEdge.StartPoint);
                                new PolyLine3(reorderedEdges).IntersectWithLine(closingEdge, ref edgeIntersections, true);
                                // Intersections on the layer's last edge are ignored because the
                                // final path ends on that edge.
                                edgeIntersections = edgeIntersections.Where(p => !reorderedEdges.LastOrDefault().IsOnSegment(p, 0.001)).ToList();

                                // A closing edge that would cross either path is not added.
                                // Instead, pipe 1's end is moved to one spacing before the point
                                // where the first edge's line meets pipe 1's last segment,
                                // provided that point is inside the previous layer. The end is
                                // removed if this leaves a segment under the minimum.
                                if (lastLayerIntersections.Count > 0 || edgeIntersections.Count > 0)
                                {
                                    var secondPipeEndSegment = new LineSegment3(pipes[1][^2], pipes[1].LastOrDefault());
                                    if (reorderedEdges[0].LineIntersects(secondPipeEndSegment, ref crossingPoint) && lastLayerPolyLine.IsInsidePolygon(crossingPoint, true))
                                    {
                                        inwardDirection = new LineSegment3(crossingPoint, pipes[1][^2]).Direction();
                                        pipes[1][^1] = crossingPoint + inwardDirection * pipeSpacing;
                                        secondPipeEndSegment = new LineSegment3(pipes[1][^2], pipes[1].LastOrDefault());
                                        if (secondPipeEndSegment.Length() < shortestLength)
                                        {
                                            pipes[1].RemoveAt(pipes[1].Count - 1);
                                        }
                                    }
                                }
                                else if (reorderedEdges[^2].Length() < reorderedEdges[^3].Length())
                                {
                                    if (closingEdge.Length() >= shortestLength)
                                    {
                                        closingAngle = new LineSegment3(pipes[1][^2], pipes[1].LastOrDefault()).AngleBetween(new LineSegment3(pipes[1].LastOrDefault(), endPoint), false);
                                        if (closingAngle > 5)
                                        {
                                            pipes[1].Add(endPoint);
                                        }
                                    }
                                    else if (newEdge.Length() >= shortestLength * 2)
                                    {
                                        endPoint += inwardDirection * shortestLength;
                                        closingAngle = new LineSegment3(pipes[1][^2], pipes[1].LastOrDefault()).AngleBetween(new LineSegment3(pipes[1].LastOrDefault(), endPoint), false);
                                        if (closingAngle > 5)
                                        {
                                            pipes[1].Add(endPoint);
                                        }
                                    }
                                }

                                // The final layer's own path is passed through
                                // ModifyLayerConnection with its last edge end as the exit.
                                var finalEdge = reorderedEdges.LastOrDefault();
                                var finalPoint = finalEdge.EndPoint;
                                var finalPath = reorderedEdges.Select(e => e.StartPoint).ToList();
                                ModifyLayerConnection(ref pipes, ref finalPoint, ref layerCounts, ref connectionPoints, ref finalEdge, ref reorderedEdges, ref finalPath, pt, index, resultPolyLines, layerPolygon, pipeSpacing, outerPolyLine, new PolyLine3(lastLayer, false));

                                // A first point reached from pipe 0 at an angle between 175 and
                                // 185 to the first edge is dropped, since the pipe already runs
                                // straight into it.
                                var startConnection = new LineSegment3(pipes[0].LastOrDefault(), finalPath[0]);
                                closingAngle = startConnection.AngleBetween(reorderedEdges[0], false);
                                if (closingAngle < 185 && closingAngle > 175)
                                {
                                    finalPath.RemoveAt(0);
                                }

                                // A last edge longer than the minimum plus one spacing gets a tail
                                // point one spacing before its end; for example, length 10 and
                                // spacing 2 put it 8 along the edge.
                                var hasLongLastEdge = reorderedEdges.LastOrDefault().Length() > shortestLength + pipeSpacing;
                                if (hasLongLastEdge)
                                {
                                    var lastEdgeStart = reorderedEdges.LastOrDefault().StartPoint;
                                    var lastEdgeDirection = reorderedEdges.LastOrDefault().Direction();
                                    var tailPoint = lastEdgeStart + lastEdgeDirection * (reorderedEdges.LastOrDefault().Length() - pipeSpacing);
                                    finalPath.Add(tailPoint);
                                }

                                // The same points are added to check_array[^2], the entry for pipe
                                // 0's previous layer, so that the list passed to FinalizeLoopEnd
                                // matches the pipe.
                                pipes[0].AddRange(finalPath);
                                check_array[^2].AddRange(finalPath);

                                // Pipe 1 is cut back if its last segment crosses the layer's
                                // second-to-last edge inside the previous layer and no tail was
                                // added. If the crossing lies on that edge, pipe 1 ends at the
                                // crossing. Otherwise its last point is removed, and the new end
                                // segment is pulled back one spacing from where it meets the start
                                // connection. Failing that, the end is set one minimum length
                                // along the segment, or the second-to-last point is removed when
                                // the segment is too short for either.
                                var crossesSecondPipe = reorderedEdges[^2].LineIntersects(new LineSegment3(pipes[1][^2], pipes[1].LastOrDefault()), ref crossingPoint);

                                if (crossesSecondPipe && resultPolyLines[index - 1].IsInsidePolygon(crossingPoint, true) && !hasLongLastEdge)
                                {
                                    if (reorderedEdges[^2].IsOnSegment(crossingPoint, 0.001))
                                    {
                                        pipes[1][^1] = crossingPoint;
                                    }
                                    else
                                    {
                                        pipes[1].RemoveAt(pipes[1].Count - 1);
                                        var shortenedEnd = new LineSegment3(pipes[1][^2], pipes[1].LastOrDefault());
                                        if (shortenedEnd.LineIntersects(startConnection, ref crossingPoint) && shortenedEnd.IsOnSegment(crossingPoint, 0.001))
                                        {
                                            inwardDirection = shortenedEnd.Direction();
                                            inwardDirection.Negate();
                                            var pulledBackPoint = crossingPoint + inwardDirection * pipeSpacing;
                                            var pulledBackSegment = new LineSegment3(pipes[1][^2], pulledBackPoint);
                                            if (pulledBackSegment.Length() > shortestLength)
                                            {
                                                pipes[1][^1] = pulledBackPoint;
                                            }
                                            else if (new LineSegment3(pipes[1][^2], crossingPoint).Length() > shortestLength * 2)
                                            {
                                                pipes[1][^1] = pipes[1][^2] + shortenedEnd.Direction() * shortestLength;
                                            }
                                            else
                                            {
                                                pipes[1].RemoveAt(pipes[1].Count - 2);
                                            }
                                        }
                                    }
                                }

                                if (dictSpacing.ContainsKey(index))
                                {
                                    pipeSpacing = dictSpacing[index];
                                }
                                // The even closing is finished with the trimming start index and
                                // the unmodified edge snapshot; the break ends the layer walk.
                                FinalizeLoopEnd(ref pipes, startIndex, finalEdges, check_array, pipeSpacing);
                                break;
                            }

                            // An odd final layer after trimming has set a start index is closed
                            // directly from the pipe ends, and the layer's own points are never
                            // appended.
                            if (startIndex != -1)
                            {
                                var firstPipeEnd = new LineSegment3(pipes[0][^2], pipes[0].LastOrDefault());
                                // When pipe 0's last segment or the first edge is under the
                                // minimum, the pipe ends are joined directly. The first choice is
                                // their crossing, if it lies on pipe 1's segment, dropping pipe
                                // 1's end. Next, pipe 0's end moves to its nearest point to pipe
                                // 1's end when that is inside the first layer. Otherwise the last
                                // two points of pipe 0 and of lastLayer are dropped and
                                // FinalizeLoopEnd runs with -2.
                                if (firstPipeEnd.Length() < shortestLength || reorderedEdges[0].Length() < shortestLength)
                                {
                                    var previousLoop = new PolyLine3(check_array[0], true);
                                    var firstPipeEndReversed = new LineSegment3(pipes[0].LastOrDefault(), pipes[0][^2]);
                                    var secondPipeEnd = new LineSegment3(pipes[1][^2], pipes[1].LastOrDefault());
                                    var pipeCrossing = default(Vector3);
                                    var crossesPipes = secondPipeEnd.LineIntersects(firstPipeEnd, ref pipeCrossing);
                                    var projectedEnd = firstPipeEndReversed.ClosestPointTo(pipes[1].LastOrDefault(), false);

                                    if (crossesPipes && secondPipeEnd.IsOnSegment(pipeCrossing, 0.001))
                                    {
                                        pipes[1].RemoveAt(pipes[1].Count - 1);
                                        pipes[0][pipes[0].Count - 1] = pipeCrossing;
                                        break;
                                    }

                                    if (previousLoop.IsInsidePolygon(projectedEnd, true))
                                    {
                                        pipes[0][^1] = projectedEnd;
                                        break;
                                    }

                                    pipes[0].RemoveRange(pipes[0].Count - 2, 2);
                                    lastLayer.RemoveRange(lastLayer.Count - 2, 2);
                                    if (dictSpacing.ContainsKey(index))
                                    {
                                        pipeSpacing = dictSpacing[index];
                                    }
                                    FinalizeLoopEnd(ref pipes, -2, reorderedEdges, check_array, pipeSpacing);
                                    break;
                                }

                                // The start index is shifted into the rotated edge order; for
                                // example, 6 edges, startIndex 1 and layerStartIndex 4 give (1 + 6
                                // - 4) % 6 = 3.
                                startIndex = (startIndex + resultPolyLines[index].Edges.Count - layerStartIndex) % resultPolyLines[index].Edges.Count;
                                if (dictSpacing.ContainsKey(index))
                                {
                                    pipeSpacing = dictSpacing[index];
                                }
                                FinalizeLoopEnd(ref pipes, startIndex, reorderedEdges, check_array, pipeSpacing);
                                break;
                            }
                        }

                        if (pipes.Count < 2)
                        {
                            pipes.Add(layerPath);
                        }
                        else
                        {
                            // At layers 2 and 3, a pipe whose first segment crosses its own last
                            // segment, with the crossing on both segments, gets its start moved
                            // one spacing along the first segment. For the even pipe, the start
                            // falls back to the entry point as above.
                            if (index < 4)
                            {
                                var checkLine = new LineSegment3(pipes[index % 2].FirstOrDefault(), pipes[index % 2][1]);
                                var nextPipeStartLine = new LineSegment3(pipes[index % 2][^1], pipes[index % 2][^2]);
                                var subPipeToPrevIntersection = default(Vector3);
                                if (checkLine.LineIntersects(nextPipeStartLine, ref subPipeToPrevIntersection) && checkLine.IsOnSegment(subPipeToPrevIntersection, 0.001) && nextPipeStartLine.IsOnSegment(subPipeToPrevIntersection, 0.001))
                                {
                                    var slopeSubPipe = checkLine.Direction();
                                    var movedStart = pipes[index % 2][0] + slopeSubPipe * pipeSpacing;
                                    if (index % 2 == 0 && !new LineSegment3(pipes[index % 2][0], pt).IsOnSegment(movedStart, 0.001))
                                    {
                                        movedStart = pt;
                                    }

                                    // If the moved start lands on the crossing, or the entry was
                                    // already shifted, the start is placed shortestLength +
                                    // joinType along the first edge from the entry point. That
                                    // point is registered as the new entry only the first time.
                                    if (movedStart.ApproximatelyEquals(subPipeToPrevIntersection) || newEntryPoint)
                                    {
                                        var shiftedEntryPoint = pt + firstEdge.Direction() * (shortestLength + joinType);
                                        movedStart = shiftedEntryPoint;
                                        if (!newEntryPoint)
                                        {
                                            pt = shiftedEntryPoint;
                                            _patternDirector.PatternRouteConstrains.AddRoomEntryPoint(pt);
                                            newEntryPoint = true;
                                        }
                                    }
                                    pipes[index % 2][0] = movedStart;
                                }
                            }

                            var pCheck = pipes[index % 2];

                            // Records the pipe's length before this layer's points are added,
                            // unless the stored count is negative.
                            if (layerCounts[index % 2] >= 0)
                            {
                                layerCounts[index % 2] = pCheck.Count;
                            }

                            // Each segment of the layer is tested against the previous layer. The
                            // path is cut after the first segment that crosses it or is under the
                            // minimum, and startIndex keeps the last index retained; for example,
                            // a crossing on segment 3 to 4 keeps points 0 to 3 and sets startIndex
                            // to 3.
                            for (int i = 1; i < layerPath.Count(); i++)
                            {
                                PolyLine3 prevPath = new PolyLine3(check_array[^1], false);

                                var segment = new LineSegment3(layerPath[i - 1], layerPath[i]);

                                List<Vector3> intersectPoints = new List<Vector3>();

                                if (i == 1)
                                {
                                    // If the join from the pipe end into this layer already
                                    // crosses the previous layer, none of the layer's points are
                                    // added and startIndex becomes -2.
                                    LineSegment3 joinSegment = new LineSegment3(pCheck.LastOrDefault(), layerPath[0]);
                                    prevPath.IntersectWithLine(joinSegment, ref intersectPoints, true);

                                    if (intersectPoints.Count > 0)
                                    {
                                        layerPath = new List<Vector3>();
                                        startIndex = -2;
                                        break;
                                    }
                                }

                                prevPath.IntersectWithLine(segment, ref intersectPoints, true);

                                if (intersectPoints.Count > 0 || segment.Length() < shortestLength)
                                {
                                    layerPath.RemoveRange(i, layerPath.Count() - i);
                                    startIndex = i - 1;
                                    break;
                                }
                            }

                            pCheck.AddRange(layerPath);
                        }

                        // The next layer extends the other pipe, so it starts nearest that pipe's
                        // end; after the first layer only the layer's own start is available.
                        if (pipes.Count < 2)
                        {
                            layerEntryPoint = layerPath.FirstOrDefault();
                        }
                        else
                        {
                            layerEntryPoint = pipes[(index + 1) % 2].LastOrDefault();
                        }

                        // This is loop end
                        if (index == resultPolyLines.Count - 1)
                        {
                            if (dictSpacing.ContainsKey(index))
                            {
                                pipeSpacing = dictSpacing[index];
                            }
                            FinalizeLoopEnd(ref pipes, startIndex, reorderedEdges, check_array, pipeSpacing);
                        }

                        // A copy is stored, so later changes to the pipes do not alter the
                        // crossing reference for the next layer.
                        lastLayer = layerPath.Select(p => p).ToList();
                        check_array.Add(lastLayer);
                    }

                    prev = pipes[0];
                    cur = pipes[1];

                    if (cur.Count > 2)
                    {
                        // Pipe 1's start is moved to the point on its first segment, as
                        // ClosestPointTo with false computes it, that is nearest pipe 0's start,
                        // so the two ends sit side by side.
                        LineSegment3 newActEdge = new LineSegment3(cur[0], cur[1]);
                        cur[0] = newActEdge.ClosestPointTo(prev[0], false);
                    }

                    // Reversing pipe 1 makes the joined pattern run out along pipe 0 and back
                    // along pipe 1 to finish beside where it began.
                    cur.Reverse();

                    pattern.AddRange(prev);
                    pattern.AddRange(cur);

                    var maxError = SimplifyShape(ref pattern);

                    // A simplified path that collides is discarded, and the empty pattern is
                    // cached in its place.
                    if (checkCollision(pattern))
                    {
                        pattern = new List<Vector3>();
                    }

                    _simplifiedObstacleShape = pattern;
                    _simplifiedFilledShape = pattern;
                    _returnPathPoints = pattern;
                    prepared = true;
                }
            }
            catch (Exception e)
            {
                pattern = new List<Vector3>();
                _simplifiedObstacleShape = pattern;
                _simplifiedFilledShape = pattern;
                _returnPathPoints = pattern;
                prepared = true;
            }
        }
	}
}

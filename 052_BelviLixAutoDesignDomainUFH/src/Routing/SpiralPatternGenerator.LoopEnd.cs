/*
 * Trims and reshapes the open ends of a forward and a backward route so that both finish close
 * together near the innermost layer without crossing earlier loops. FinalizeLoopEnd edits
 * routes[0] and routes[1] in place through a fixed sequence. It first adjusts the tails according
 * to endingEdge, then cuts whichever tail crosses the line from the layer start to the last inner
 * point, then smooths the last fragments using shortestLength and shortestDistance, and finally
 * aligns the two end points when the last fragments are nearly parallel or nearly perpendicular.
 * Every edge cut along the way goes into removedEdges so that later crossing tests ignore it.
 * Copies of both routes are taken before smoothing, and the four-edge branch restores them when a
 * new closing segment would cross lastOuterLoopList or lastLayer.
 */
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Domain.UFH.Routing.Interfaces;
using BelviLix.AutoDesign.Math.Models;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Domain.UFH.Routing
{
    partial class SpiralPatternGenerator : IPatternGenerator
    {
        /// <summary>
        /// routes is passed by ref and holds the forward route at index 0 and the backward route at
        /// index 1. The restore steps assign fresh lists back into routes, so the caller sees those
        /// lists rather than the ones it passed in. endingEdge is either an index into lastLayer or
        /// a negative marker; the code treats -1 and -2 differently. Both tails must have at least
        /// three points, and some branches read four points back, so shorter routes raise an index
        /// exception.
        /// </summary>
        private void FinalizeLoopEnd(ref List<List<Vector3>> routes, int endingEdge, List<LineSegment3> lastLayer, List<List<Vector3>> lastOuterLoopList, double shortestDistance)
        {
            // Nothing is caught for handling; any exception from the geometry calls or from
            // indexing a short route is rethrown unchanged at the end and reaches the caller with
            // its stack trace.
            try
            {
                // The last entry of lastOuterLoopList is the loop used for the nearest-edge lookup
                // and for the crossing tests on the closing segment. It is null when the list
                // itself is null or empty.
                List<Vector3> lastOuterLoopPoints = lastOuterLoopList?.LastOrDefault() ?? null;
                // shortestLength comes from the pattern options' minimum segment length. It serves
                // both as the default pad length for new end points and as the minimum spacing
                // between added points.
                double shortestLength = _patternOptions.MinSegmentLength;
                // forwardRoute and backwardRoute refer to the same list objects stored in routes,
                // so every edit below changes the caller's routes directly. This holds until a
                // restore step swaps in new lists.
                List<Vector3> forwardRoute = routes[0];
                List<Vector3> backwardRoute = routes[1];

                // Polyline over the last outer loop's points. It is used below for the
                // nearest-edge lookup and for checking whether a candidate closing segment crosses
                // that loop.
                var lastLoopPol = new PolyLine3(lastOuterLoopPoints, false);

                // The last point and last fragment of each route are cached here. Every branch
                // that edits a tail rebuilds them, because later tests read these values rather
                // than the lists.
                Vector3 lastForwardPoint = forwardRoute[forwardRoute.Count - 1];
                Vector3 lastBackwardPoint = backwardRoute[backwardRoute.Count - 1];

                var lastFragmentForward = new LineSegment3(forwardRoute[forwardRoute.Count - 2], lastForwardPoint);
                var lastFragmentBackward = new LineSegment3(backwardRoute[backwardRoute.Count - 2], lastBackwardPoint);

                // Segments cut off either tail are collected here. Crossing points that lie on any
                // of them are filtered out later, since those edges no longer exist in the route.
                List<LineSegment3> removedEdges = new List<LineSegment3>();

                //FinalizeLoopEnd case START
                if (endingEdge >= 0)
                {
                    // endingEdge is non-negative: the spiral is taken to stop on edge endingEdge
                    // of lastLayer, and that edge's start point anchors the trimming.
                    Vector3 loopEdgeBoundryPoint = lastLayer[endingEdge].StartPoint;
                    // A non-zero ending edge shortens the forward tail and walks the backward tail
                    // along the earlier layer edges. Edge 0 is handled by a single point swap in
                    // the else branch.
                    if (endingEdge != 0)
                    {
                        // Item2 of the closest point and edge result is used as an index into the
                        // last outer loop's points. It marks where along that loop the forward
                        // route should now end.
                        int newLastIndex = lastLoopPol.ClosestPointAndEdge(loopEdgeBoundryPoint).Item2;

                        // remPoints counts the loop points past that index, minus the closing
                        // pair. For example, with a loop of 10 points and newLastIndex 5,
                        // remPoints is 10 - 2 - 5 = 3, so three points come off the forward tail.
                        int remPoints = lastOuterLoopPoints.Count - 2 - newLastIndex;

                        // The forward route is trimmed only if at least three points would remain.
                        // Count greater than remPoints + 2 means Count - remPoints is at least 3,
                        // which the fragment lookups below require. If the check fails, nothing
                        // changes here.
                        if (remPoints + 2 < forwardRoute.Count)
                        {
                            // Edges are recorded from the tail backwards before removal: i = 0
                            // records the last edge, i = 1 the one before it, and so on, covering
                            // exactly the remPoints segments about to disappear.
                            for (int i = 0; i < remPoints; i++)
                            {
                                removedEdges.Add(new LineSegment3(forwardRoute[forwardRoute.Count - (i + 2)], forwardRoute[forwardRoute.Count - (i + 1)]));
                            }
                            forwardRoute.RemoveRange(forwardRoute.Count - remPoints, remPoints);
                            // The backward tail is extended along lastLayer edges 0 to endingEdge
                            // - 1, so that it follows the inner layer up to where the forward
                            // route now stops.
                            for (int i = 0; i < endingEdge; i++)
                            {
                                // On the first layer edge, the backward route's last point is not
                                // kept. It is replaced by the point on edge 0 closest to the
                                // backward route's second-to-last point, and the dropped segment
                                // is recorded.
                                if (i == 0)
                                {
                                    Vector3 candidateHole = lastLayer[i].ClosestPointTo(backwardRoute[backwardRoute.Count - 2]);

                                    removedEdges.Add(new LineSegment3(backwardRoute[backwardRoute.Count - 2], backwardRoute[backwardRoute.Count - 1]));
                                    backwardRoute.RemoveAt(backwardRoute.Count - 1);
                                    backwardRoute.Add(candidateHole);
                                }
                                else
                                {
                                    // On later edges, the start point of edge i is appended only
                                    // when it is more than shortestLength from the current
                                    // backward end. The first step that is too short ends the
                                    // walk, so the remaining edges are not added either.
                                    if (new LineSegment3(backwardRoute[backwardRoute.Count - 1], lastLayer[i].StartPoint).Length() > shortestLength)
                                    {
                                        backwardRoute.Add(lastLayer[i].StartPoint);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Ending edge 0: if the backward route's last fragment does not already
                        // pass through the start of edge 0, the forward route loses its last point
                        // (recorded) and the backward route gains that start point instead.
                        if (!lastFragmentBackward.IsOnSegment(lastLayer[endingEdge].StartPoint))
                        {

                            removedEdges.Add(new LineSegment3(forwardRoute[forwardRoute.Count - 2], forwardRoute[forwardRoute.Count - 1]));
                            forwardRoute.RemoveAt(forwardRoute.Count - 1);
                            backwardRoute.Add(lastLayer[endingEdge].StartPoint);
                        }
                    }

                }
                else if (lastLayer.Count == 4)
                {
                    // With no ending edge and a four-edge last layer, the forward end is tested
                    // against the backward route's third-to-last point. A segment between them
                    // that crosses the last outer loop exactly once, away from the forward
                    // fragment, triggers a tail correction.
                    Vector3 innerLoopPoint = backwardRoute[backwardRoute.Count - 3];
                    LineSegment3 innerOuterConnectEdge = new LineSegment3(lastForwardPoint, innerLoopPoint);
                    List<Vector3> intersectionPoints = new List<Vector3>();
                    lastLoopPol.IntersectWithLine(innerOuterConnectEdge, ref intersectionPoints, true);
                    // Only crossings that lie within the connecting segment itself are kept. The
                    // forward end point is then removed from the list, so that it does not count
                    // as a crossing with itself.
                    intersectionPoints = intersectionPoints.Where(p => innerOuterConnectEdge.IsOnSegment(p)).ToList();
                    intersectionPoints.Remove(lastForwardPoint);
                    if (intersectionPoints.Count == 1)
                    {
                        if(!lastFragmentForward.IsOnSegment(intersectionPoints[0]))
                        {
                            var interP = new Vector3();
                            // If the two last fragments meet at a point on the forward fragment,
                            // the forward route ends at that meeting point and the backward
                            // route's last point is dropped. The result is a tail that closes at a
                            // common point.
                            if (lastFragmentForward.LineIntersects(lastFragmentBackward, ref interP) && lastFragmentForward.IsOnSegment(interP))
                            {
                                forwardRoute[forwardRoute.Count - 1] = interP;
                                backwardRoute.RemoveAt(backwardRoute.Count - 1);
                            }
                            else
                            {
                                // Otherwise the forward route loses one point and the backward
                                // route loses two, pulling both tails back by a fragment. No edges
                                // are recorded in removedEdges on this path.
                                forwardRoute.RemoveAt(forwardRoute.Count - 1);
                                lastForwardPoint = forwardRoute[forwardRoute.Count - 1];
                                backwardRoute.RemoveRange(backwardRoute.Count - 2, 2);
                            }
                        }
                        
                    }
                }
                // The cached ends and last fragments are rebuilt here because the ending-edge
                // steps above may have shortened, extended or replaced either tail.
                lastForwardPoint = forwardRoute[forwardRoute.Count - 1];
                lastBackwardPoint = backwardRoute[backwardRoute.Count - 1];
                lastFragmentForward = new LineSegment3(forwardRoute[forwardRoute.Count - 2], lastForwardPoint);
                lastFragmentBackward = new LineSegment3(backwardRoute[backwardRoute.Count - 2], lastBackwardPoint);

                // The fragment before each last fragment is needed for the smoothing decisions.
                // These fragments require at least three points per route. They are not rebuilt in
                // every branch, so some later steps read them as captured here.
                var oneAheadFragmentForward = new LineSegment3(forwardRoute[forwardRoute.Count - 3], forwardRoute[forwardRoute.Count - 2]);
                var oneAheadFragmentBackward = new LineSegment3(backwardRoute[backwardRoute.Count - 3], backwardRoute[backwardRoute.Count - 2]);
                
                //FinalizeLoopEnd case END
                //FinalizeLoopEnd update last fragments per loop case START
                var intersectPoint = new Vector3();
                // intercFound reports whether the lines of the two last fragments meet. The
                // meeting point is accepted only if it also lies on the forward fragment.
                var intercFound = lastFragmentForward.LineIntersects(lastFragmentBackward, ref intersectPoint);
                // Polyline over the segments of the last layer. It is used to tell whether an end
                // point sits on the layer and to check new closing segments against it.
                var lastLayerPol = new PolyLine3(lastLayer);
                // backInner is true when the forward end lies on some edge of the last layer. It
                // decides which route is cut in the refactor step: the backward route when true,
                // the forward route when false.
                bool backInner = lastLayerPol.Edges.Any(s => s.IsOnSegment(lastForwardPoint));
                // When the forward end is on the layer and the last fragments meet on the forward
                // fragment, the backward route's last point is dropped and its fragment is
                // recorded. The backward cache is then rebuilt.
                if (intercFound && backInner && lastFragmentForward.IsOnSegment(intersectPoint))
                {
                    removedEdges.Add(lastFragmentBackward);
                    backwardRoute.RemoveAt(backwardRoute.Count - 1);

                    lastBackwardPoint = backwardRoute[backwardRoute.Count - 1];
                    lastFragmentBackward = new LineSegment3(backwardRoute[backwardRoute.Count - 2], lastBackwardPoint);

                    oneAheadFragmentBackward = new LineSegment3(backwardRoute[backwardRoute.Count - 3], backwardRoute[backwardRoute.Count - 2]);
                }

                Vector3 innerForwardPoint = new Vector3();


                if (backInner)
                {
                    // The last forward point that lies on no lastLayer edge is selected. If every
                    // point is on a layer edge, LastOrDefault returns a default vector.
                    innerForwardPoint = forwardRoute.Where(p => lastLayer.Where(e => e.IsOnSegment(p)).ToList().Count == 0).LastOrDefault();

                }
                else
                {
                    // Mirror of the previous step: the last backward point off the layer edges,
                    // used when the forward end is not on the layer.
                    innerForwardPoint = backwardRoute.Where(p => lastLayer.Where(e => e.IsOnSegment(p)).ToList().Count == 0).LastOrDefault();
                }

                // This segment runs from the first layer edge's start point to the last off-layer
                // point. Any tail edge crossing it is cut back so the tail does not run past that
                // line.
                var innerLastFragmentBackEdge = new LineSegment3(lastLayer.FirstOrDefault().StartPoint, innerForwardPoint);

                //FinalizeLoopEnd last fragment refactor START
                if (backInner)
                {
                    // The backward route is scanned from its tail toward its head. The first edge
                    // that crosses the segment and lies at an index beyond the first outer loop's
                    // point count is acted on, and the loop then breaks.
                    for (int i = backwardRoute.Count - 1; i > 0; i--)
                    {
                        LineSegment3 tempEdge = new LineSegment3(backwardRoute[i], backwardRoute[i - 1]);
                        if (innerLastFragmentBackEdge.LineIntersects(tempEdge, ref intersectPoint) && tempEdge.IsOnSegment(intersectPoint) && innerLastFragmentBackEdge.IsOnSegment(intersectPoint) && 
                            i > lastOuterLoopList.FirstOrDefault().Count)
                        {
                            // If the crossing is more than shortestLength + shortestDistance from
                            // the edge's inner point, the new end is placed shortestDistance short
                            // of the crossing. For example, with the inner point 10 away,
                            // shortestLength 3 and shortestDistance 2, 10 > 5, so the end lands 2
                            // from the crossing and 8 from the inner point.
                            if (new LineSegment3(backwardRoute[i - 1], intersectPoint).Length() > shortestLength + shortestDistance)
                            {
                                Vector3 extendDirection = new LineSegment3(intersectPoint, backwardRoute[i - 1]).Direction();
                                Vector3 tempLastPoint = intersectPoint + extendDirection * shortestDistance;

                                // The loop starts at j = 1 and records only the whole edges past
                                // the cut edge. The cut edge itself is recorded as the piece
                                // between the new end and backwardRoute[i].
                                for (int j = 1; j < backwardRoute.Count - i; j++)
                                {
                                    removedEdges.Add(new LineSegment3(backwardRoute[i - 1 + j], backwardRoute[i + j]));
                                }
                                removedEdges.Add(new LineSegment3(tempLastPoint, backwardRoute[i]));
                                backwardRoute.RemoveRange(i, backwardRoute.Count - i);
                                backwardRoute.Add(tempLastPoint);
                            }
                            else
                            {
                                // When the crossing is too close to the inner point, the whole
                                // crossing edge is recorded (j starts at 0) together with
                                // everything after it. The tail then ends at backwardRoute[i - 1]
                                // with no added point.
                                for (int j = 0; j < backwardRoute.Count - i; j++)
                                {
                                    removedEdges.Add(new LineSegment3(backwardRoute[i - 1 + j], backwardRoute[i + j]));
                                }
                                backwardRoute.RemoveRange(i, backwardRoute.Count - i);
                            }
                            // The backward caches and its before-last fragment are rebuilt after
                            // the cut, so that smoothing sees the trimmed tail.
                            lastBackwardPoint = backwardRoute[backwardRoute.Count - 1];
                            lastFragmentBackward = new LineSegment3(backwardRoute[backwardRoute.Count - 2], lastBackwardPoint);

                            oneAheadFragmentBackward = new LineSegment3(backwardRoute[backwardRoute.Count - 3], backwardRoute[backwardRoute.Count - 2]);
                            break;
                        }
                    }
                }
                else
                {
                    // Mirror of the backward scan on the forward route, used when the forward end
                    // is not on the last layer.
                    for (int i = forwardRoute.Count - 1; i > 0; i--)
                    {
                        LineSegment3 tempEdge = new LineSegment3(forwardRoute[i], forwardRoute[i - 1]);
                        if (innerLastFragmentBackEdge.LineIntersects(tempEdge, ref intersectPoint) && tempEdge.IsOnSegment(intersectPoint) && innerLastFragmentBackEdge.IsOnSegment(intersectPoint) && 
                            i > lastOuterLoopList.FirstOrDefault().Count)
                        {
                            // Same room test as on the backward side. The forward tail is cut
                            // shortestDistance before the crossing when more than shortestLength +
                            // shortestDistance remains, and otherwise at the edge's inner point.
                            if (new LineSegment3(forwardRoute[i - 1], intersectPoint).Length() > shortestLength + shortestDistance)
                            {
                                Vector3 extendDirection = new LineSegment3(intersectPoint, forwardRoute[i - 1]).Direction();
                                Vector3 tempLastPoint = intersectPoint + extendDirection * shortestDistance;

                                // Records whole forward edges past the crossing edge; the partial
                                // edge to forwardRoute[i] is recorded just below.
                                for (int j = 1; j < forwardRoute.Count - i; j++)
                                {
                                    removedEdges.Add(new LineSegment3(forwardRoute[i - 1 + j], forwardRoute[i + j]));
                                }
                                removedEdges.Add(new LineSegment3(tempLastPoint, forwardRoute[i]));
                                forwardRoute.RemoveRange(i, forwardRoute.Count - i);
                                forwardRoute.Add(tempLastPoint);
                            }
                            else
                            {
                                // Starting at j = 0 also records the crossing edge, since its far
                                // half goes as well.
                                for (int j = 0; j < forwardRoute.Count - i; j++)
                                {
                                    removedEdges.Add(new LineSegment3(forwardRoute[i - 1 + j], forwardRoute[i + j]));
                                }
                                forwardRoute.RemoveRange(i, forwardRoute.Count - i);
                            }

                            // The forward caches are rebuilt after the cut, and the loop stops at
                            // the first crossing found from the tail.
                            lastForwardPoint = forwardRoute[forwardRoute.Count - 1];
                            lastFragmentForward = new LineSegment3(forwardRoute[forwardRoute.Count - 2], lastForwardPoint);

                            oneAheadFragmentForward = new LineSegment3(forwardRoute[forwardRoute.Count - 3], forwardRoute[forwardRoute.Count - 2]);
                            break;
                        }
                    }
                }
                //FinalizeLoopEnd last fragment refactor END

                //FinalizeLoopEnd last fragment smoothing START
                List<Vector3> forwardEdgePlanned = new List<Vector3>(forwardRoute);
                List<Vector3> backwardEdgePlanned = new List<Vector3>(backwardRoute);


                // A four-edge last layer gets the full smoothing and crossing search below. Any
                // other layer size goes to the projection step further down.
                if (lastLayer.Count == 4)
                {
                    List<Vector3> interPoint = new List<Vector3>();

                    // This is the distance from the backward end to the closest point on the
                    // forward route's last fragment, that is, how close the two ends run side by
                    // side.
                    double distToFowardFromBackEdge = lastBackwardPoint.DistanceTo(lastFragmentForward.ClosestPointTo(lastBackwardPoint));
                    
                    // The ends are treated as doubled up when they are closer than 1.5 times
                    // shortestDistance and the last fragments differ by less than 5 in
                    // AngleBetween. For example, with shortestDistance 2, any gap under 3
                    // qualifies.
                    if (distToFowardFromBackEdge < shortestDistance * 1.5 && lastFragmentBackward.AngleBetween(new LineSegment3(forwardRoute[forwardRoute.Count - 2], lastForwardPoint)) < 5) 
                    {
                        // The squeeze is applied only when one of the before-last fragments is
                        // shorter than shortestDistance. Otherwise the general smoothing below
                        // handles the ends.
                        if (oneAheadFragmentForward.Length() < shortestDistance || oneAheadFragmentBackward.Length() < shortestDistance)
                        {
                            Vector3 frwClosest = lastFragmentForward.ClosestPointTo(lastBackwardPoint);

                            // When the backward end projects onto the forward fragment, the
                            // backward tail is shifted back along its own before-last fragment by
                            // distFix.
                            if (lastFragmentForward.IsOnSegment(frwClosest))
                            {
                                Vector3 extendDirection = oneAheadFragmentBackward.Direction();
                                extendDirection.Negate();

                                // distFix = L - (L + d) / 2 = (L - d) / 2, half the gap between
                                // the before-last fragment's length and the end distance. For
                                // example, with L = 4 and d = 2, distFix = 1.
                                double distFix = oneAheadFragmentBackward.Length() - (oneAheadFragmentBackward.Length() + distToFowardFromBackEdge) * 0.5;

                                // The before-last backward point is moved in the list. The end
                                // point is moved only in lastBackwardPoint, and the list entry is
                                // overwritten at the end of this squeeze.
                                backwardRoute[backwardRoute.Count - 2] = backwardRoute[backwardRoute.Count - 2] + extendDirection * distFix;
                                lastBackwardPoint = backwardRoute[backwardRoute.Count - 1] + extendDirection * distFix;
                                lastFragmentBackward = new LineSegment3(backwardRoute[backwardRoute.Count - 2], lastBackwardPoint);
                            }
                            else
                            {
                                // The projection falls outside the forward fragment, so the
                                // forward tail is shifted back along its before-last fragment by
                                // the same half-gap formula.
                                Vector3 extendDirection = oneAheadFragmentForward.Direction();
                                extendDirection.Negate();

                                double distFix = oneAheadFragmentForward.Length() - (oneAheadFragmentForward.Length() + distToFowardFromBackEdge) * 0.5;

                                // Only forwardRoute's before-last point is written here. The
                                // shifted end exists only in lastForwardPoint until the trimming
                                // step decides what becomes of it.
                                forwardRoute[forwardRoute.Count - 2] = forwardRoute[forwardRoute.Count - 2] + extendDirection * distFix;
                                lastForwardPoint = forwardRoute[forwardRoute.Count - 1] + extendDirection * distFix;
                                lastFragmentForward = new LineSegment3(forwardRoute[forwardRoute.Count - 2], lastForwardPoint);
                            }

                            // If the original projection was on the forward fragment, the backward
                            // end's target is the point on the shifted backward fragment closest
                            // to the forward end. Otherwise the target is the shifted backward end
                            // itself.
                            Vector3 frwClosestTrimmed = lastFragmentForward.IsOnSegment(frwClosest) ? lastFragmentBackward.ClosestPointTo(lastForwardPoint) : lastBackwardPoint;

                            Vector3 forClosestTrimmed = new Vector3();

                            // If that target lands on the forward fragment, the forward route
                            // drops its last point, leaving the backward end as the single closing
                            // point. Otherwise the forward end is moved to a trimmed position.
                            if(lastFragmentForward.IsOnSegment(frwClosestTrimmed))
                            {
                                forwardRoute.RemoveAt(forwardRoute.Count - 1);
                            }
                            else
                            {
                                forClosestTrimmed = lastFragmentForward.IsOnSegment(frwClosest) ? lastForwardPoint : lastFragmentForward.ClosestPointTo(lastBackwardPoint);
                                forwardRoute[forwardRoute.Count - 1] = forClosestTrimmed;
                            }

                            // The backward end takes the computed target. The return skips the
                            // general smoothing, the crossing search and the final alignment
                            // entirely.
                            backwardRoute[backwardRoute.Count - 1] = frwClosestTrimmed;
                            return;
                        }
                        

                    }
                    // fragmentsParallel requires both that the last fragments are parallel and
                    // that the backward end lies within shortestLength of the point on the
                    // backward fragment closest to the forward end.
                    var fragmentsParallel = lastFragmentForward.IsParallelTo(ref lastFragmentBackward) && lastBackwardPoint.DistanceTo(lastFragmentBackward.ClosestPointTo(lastForwardPoint, true)) < shortestLength;
                    // Copy of the forward end kept so the pad step can put it back if there is no
                    // room for a new point.
                    var tempLastForwardP = new Vector3(lastForwardPoint.X, lastForwardPoint.Y, lastForwardPoint.Z);
                    // The forward before-last fragment is shorter than the last one, so the
                    // forward end is extended back along the reverse of that before-last fragment.
                    if (oneAheadFragmentForward.Length() < lastFragmentForward.Length())
                    {
                        // For non-parallel ends, the shorter last fragment is pulled back by
                        // shortestDistance, but only if it is longer than shortestLength +
                        // shortestDistance. If neither fragment qualifies, the method returns with
                        // the tails as they are.
                        if (!fragmentsParallel && !lastFragmentForward.IsParallelTo(ref lastFragmentBackward))
                        {
                            if (lastFragmentForward.Length() < lastFragmentBackward.Length() && lastFragmentForward.Length() > (shortestLength + shortestDistance))
                            {
                                Vector3 dir = lastFragmentForward.Direction();
                                dir.Negate();
                                lastForwardPoint = lastForwardPoint + dir * shortestDistance;
                                forwardRoute[forwardRoute.Count - 1] = lastForwardPoint;
                            }
                            else if (lastFragmentBackward.Length() < lastFragmentForward.Length() && lastFragmentBackward.Length() > (shortestLength + shortestDistance))
                            {
                                Vector3 dir = lastFragmentBackward.Direction();
                                dir.Negate();
                                lastBackwardPoint = lastBackwardPoint + dir * shortestDistance;
                                backwardRoute[backwardRoute.Count - 1] = lastBackwardPoint;
                            }
                            else
                            {
                                return;
                            }
                        }
                        // dir2 points from the forward before-last point back toward the point
                        // before it, the opposite way to that fragment. The pad starts at the
                        // forward end and runs shortestLength along it.
                        Vector3 dir2 = oneAheadFragmentForward.Direction();
                        dir2.Negate();

                        Vector3 ixP = new Vector3(0, 0, 0);

                        Vector3 lastForwardPointPadded = lastForwardPoint + dir2 * shortestLength;
                        // FindClosestIntersectionOnPath reports a crossing of the pad with the
                        // backward route through intersectPoint. A second search against the
                        // forward route, minus its last two points, finds any crossing with the
                        // forward route itself.
                        if (FindClosestIntersectionOnPath(new LineSegment3(lastForwardPoint, lastForwardPointPadded), backwardRoute, ref intersectPoint))
                        {
                            double distanceToIntercept=0; 
                            bool interFound = FindClosestIntersectionOnPath(new LineSegment3(lastForwardPoint, lastForwardPointPadded), forwardRoute.Take(forwardRoute.Count - 2).ToList(), ref ixP);
                            if (interFound)
                            {
                                distanceToIntercept = lastForwardPointPadded.DistanceTo(ixP);

                                // If the backward crossing is farther from the padded point than
                                // the forward self-crossing, the self-crossing limits the pad. For
                                // example, with a distance of 7 and shortestDistance 2, the new
                                // point is 7 - 2 = 5 along dir2 from the forward end.
                                if (lastForwardPointPadded.DistanceTo(intersectPoint) > distanceToIntercept)
                                {
                                    if (distanceToIntercept > shortestDistance + shortestLength)
                                    {
                                        distanceToIntercept = lastForwardPointPadded.DistanceTo(ixP);
                                        lastForwardPointPadded = lastForwardPoint + dir2 * (distanceToIntercept - shortestDistance);

                                        forwardRoute.Add(lastForwardPointPadded);
                                    }
                                    else
                                    {
                                        // Too little room before the self-crossing: the forward
                                        // end reverts to the copy taken before shortening, and no
                                        // point is added.
                                        forwardRoute[forwardRoute.Count - 1] = tempLastForwardP;
                                        lastForwardPoint = tempLastForwardP;
                                    }
                                }
                                else
                                {
                                    // The backward crossing is the nearer one. The new point goes
                                    // halfway there; for example, a crossing 6 away gives a point
                                    // 3 along dir2. The point is added only if the crossing is
                                    // more than 2 * shortestLength from the backward last fragment
                                    // or lies on it.
                                    double cutLength = new LineSegment3(lastForwardPoint, intersectPoint).Length() * 0.5;
                                    if(lastFragmentBackward.GetEuclidianDistance(intersectPoint) > shortestLength*2 || lastFragmentBackward.IsOnSegment(intersectPoint))
                                    {
                                        lastForwardPointPadded = lastForwardPoint + dir2 * cutLength;
                                        forwardRoute.Add(lastForwardPointPadded);
                                    }
                                }
                            }
                            else
                            {
                                // No forward self-crossing was found, so the same halfway rule
                                // against the backward crossing applies on its own.
                                double cutLength = new LineSegment3(lastForwardPoint, intersectPoint).Length() * 0.5;
                                if (lastFragmentBackward.GetEuclidianDistance(intersectPoint) > shortestLength * 2 || lastFragmentBackward.IsOnSegment(intersectPoint))
                                {
                                    lastForwardPointPadded = lastForwardPoint + dir2 * cutLength;
                                    forwardRoute.Add(lastForwardPointPadded);
                                }
                            }                            

                        }
                    }
                    else
                    {
                        // The forward before-last fragment is not shorter than the last one. This
                        // branch runs only when the forward last fragment and the reversed
                        // backward last fragment differ by at least 5, and either fall outside the
                        // 89 to 91 band or pass the forward self-comparison.
                        if (lastFragmentForward.AngleBetween(new LineSegment3(lastBackwardPoint, backwardRoute[backwardRoute.Count - 2])) >= 5 &&
                            (lastFragmentForward.AngleBetween(new LineSegment3(lastBackwardPoint, backwardRoute[backwardRoute.Count - 2])) >= 91 || 
                            lastFragmentForward.AngleBetween(new LineSegment3(lastBackwardPoint, backwardRoute[backwardRoute.Count - 2])) <= 89 ||
                            lastFragmentForward.AngleBetween(new LineSegment3(lastForwardPoint, forwardRoute[forwardRoute.Count - 2])) < 5))
                        {


                            // For nearly perpendicular last fragments, the forward route drops its
                            // last two points when the rounded gap from the backward end to the
                            // forward fragment is no more than the distance from the forward
                            // route's first point to its end.
                            if(lastFragmentBackward.AngleBetween(lastFragmentForward)<91 && lastFragmentBackward.AngleBetween(lastFragmentForward) > 89)
                            {
                                if ((lastFragmentForward.AngleBetween(new LineSegment3(forwardRoute[forwardRoute.Count - 2], lastForwardPoint)) < 5 || lastFragmentForward.AngleBetween(new LineSegment3(forwardRoute[forwardRoute.Count - 2], lastForwardPoint)) > 89)
                                    && lastFragmentBackward.AngleBetween(new LineSegment3(backwardRoute[backwardRoute.Count - 2], lastBackwardPoint)) < 5)
                                {
                                    if (System.Math.Round(lastBackwardPoint.DistanceTo(lastFragmentForward.ClosestPointTo(lastBackwardPoint))) <= forwardRoute.Take(2).FirstOrDefault().DistanceTo(lastForwardPoint))
                                    {
                                        forwardRoute.RemoveRange(forwardRoute.Count - 2, 2);
                                        lastFragmentForward = new LineSegment3(forwardRoute[forwardRoute.Count - 2], forwardRoute.LastOrDefault());
                                    }

                                }
                            }

                            // If the rounded distance from the backward last fragment to the
                            // forward before-last point is at most shortestDistance + 2, the
                            // forward route's last two edges are recorded and removed. For
                            // example, with shortestDistance 3, a distance of 4.6 rounds to 5 and
                            // is removed.
                            if (System.Math.Round(lastFragmentBackward.DistanceTo(forwardRoute[forwardRoute.Count - 2])) <= shortestDistance + 2)
                            {
                                removedEdges.Add(new LineSegment3(forwardRoute[forwardRoute.Count - 3], forwardRoute[forwardRoute.Count - 2]));
                                removedEdges.Add(new LineSegment3(forwardRoute[forwardRoute.Count - 2], forwardRoute[forwardRoute.Count - 1]));
                                forwardRoute.RemoveRange(forwardRoute.Count - 2, 2);

                                lastFragmentForward = new LineSegment3(forwardRoute[forwardRoute.Count - 2], forwardRoute.LastOrDefault());
                            }

                            // The forward end is rebuilt shortestLength along the last forward
                            // fragment from its before-last point. If that pad crosses the
                            // backward route, the end is placed halfway to the crossing instead.
                            Vector3 dir2 = lastFragmentForward.Direction();
                            Vector3 pointPadded = forwardRoute[forwardRoute.Count - 2] + dir2 * shortestLength;

                            if (FindClosestIntersectionOnPath(new LineSegment3(forwardRoute[forwardRoute.Count - 2], pointPadded), backwardRoute, ref intersectPoint))
                            {
                                double cutLength = new LineSegment3(forwardRoute[forwardRoute.Count - 2], intersectPoint).Length() * 0.5;
                                pointPadded = forwardRoute[forwardRoute.Count - 2] + dir2 * cutLength;
                            }

                            // The stretch between the new forward end and the old one is recorded
                            // as removed before the end is overwritten, so crossings found on it
                            // later are ignored.
                            removedEdges.Add(new LineSegment3(pointPadded, forwardRoute[forwardRoute.Count - 1]));
                            forwardRoute[forwardRoute.Count - 1] = pointPadded;
                        }
                    }

                    // The forward last fragment is rebuilt because either branch above may have
                    // changed the forward tail.
                    lastFragmentForward = new LineSegment3(forwardRoute[forwardRoute.Count - 2], forwardRoute.LastOrDefault());
                    // The backward before-last fragment is shorter than the last one and the ends
                    // are not close parallels, so the backward route is extended.
                    if (oneAheadFragmentBackward.Length() < lastFragmentBackward.Length() && !fragmentsParallel)
                    {
                        // AngleTo returns radians; multiplying by 180 / PI gives degrees. For
                        // example, 1.5708 rad becomes about 90, which falls inside the 85 to 95
                        // window tested next.
                        double backDirAngle = oneAheadFragmentForward.Direction().AngleTo(lastFragmentForward.Direction()) * 180 / System.Math.PI;
                        bool resolvedWithBackward = false;

                        if (85 < backDirAngle && backDirAngle < 95)
                        {
                            // The backward end is padded along the reverse of its before-last
                            // fragment, by shortestLength or halfway to a crossing with the
                            // forward route.
                            Vector3 dir2 = oneAheadFragmentBackward.Direction();
                            dir2.Negate();

                            Vector3 backwardRoutePadded = backwardRoute[backwardRoute.Count - 1] + dir2 * shortestLength;
                            
                            if (FindClosestIntersectionOnPath(new LineSegment3(backwardRoute[backwardRoute.Count - 1], backwardRoutePadded), forwardRoute, ref intersectPoint))
                            {
                                double cutLength = new LineSegment3(backwardRoute[backwardRoute.Count - 1], intersectPoint).Length() * 0.5;
                                backwardRoutePadded = backwardRoute[backwardRoute.Count - 1] + dir2 * cutLength;
                            }

                            LineSegment3 newLastEdge = new LineSegment3(backwardRoute[backwardRoute.Count - 1], backwardRoutePadded);

                            // The padded edge is checked against the last layer. Only crossings on
                            // the edge itself and off the layer's final edge count.
                            lastLayerPol.IntersectWithLine(newLastEdge, ref interPoint, false);

                            interPoint = interPoint.Where(p => newLastEdge.IsOnSegment(p)).ToList();
                            interPoint = interPoint.Where(p => !lastLayer.LastOrDefault().IsOnSegment(p)).ToList();

                            var newBackFragmentDir = newLastEdge.Direction();
                            backDirAngle = newBackFragmentDir.AngleTo(lastFragmentForward.Direction()) * 180 / System.Math.PI;
                            // The pad is appended only if it crosses nothing, and its angle to the
                            // forward last fragment is above 5 or exactly 0. Otherwise the
                            // fallback below runs.
                            if (interPoint.Count == 0 && (backDirAngle > 5 || backDirAngle==0))
                            {
                                backwardRoute.Add(backwardRoutePadded);
                                resolvedWithBackward = true;
                            }
                        }
                        if (!resolvedWithBackward)
                        {
                            // Fallback: the backward route's last two points are replaced by one
                            // point placed shortestLength along the backward last fragment's
                            // direction from its third-to-last point, or halfway to the first
                            // forward crossing.
                            if (lastFragmentForward.AngleBetween(new LineSegment3(lastBackwardPoint, backwardRoute[backwardRoute.Count - 2])) >= 5)
                            {
                                Vector3 dirangle = lastFragmentBackward.Direction();
                                Vector3 backwardRoutePadded = backwardRoute[backwardRoute.Count - 3] + dirangle * shortestLength;

                                if (FindClosestIntersectionOnPath(new LineSegment3(backwardRoute[backwardRoute.Count - 3], backwardRoutePadded), forwardRoute, ref intersectPoint))
                                {
                                    double cutLength = new LineSegment3(backwardRoute[backwardRoute.Count - 3], intersectPoint).Length() * 0.5;
                                    backwardRoutePadded = backwardRoute[backwardRoute.Count - 3] + dirangle * cutLength;
                                }

                                backwardRoute[backwardRoute.Count - 2] = backwardRoutePadded;
                                backwardRoute.RemoveAt(backwardRoute.Count - 1);
                            }

                        }

                    }
                    else
                    {
                        // The backward before-last fragment is not shorter, or the ends are close
                        // parallels. The forward last fragment is rebuilt for the angle tests that
                        // follow.
                        lastFragmentForward = new LineSegment3(forwardRoute[forwardRoute.Count - 2], forwardRoute.LastOrDefault());

                        if (lastFragmentForward.AngleBetween(new LineSegment3(lastBackwardPoint, backwardRoute[backwardRoute.Count - 2])) >= 5)
                        {
                            // The backward route drops its last two points, recording both edges,
                            // when the rounded gap from the forward fragment to the backward end
                            // is no more than the distance from the backward route's first point
                            // to its end.
                            if (System.Math.Round(lastFragmentForward.DistanceTo(lastBackwardPoint)) <= backwardRoute.Take(2).FirstOrDefault().DistanceTo(lastBackwardPoint))
                            {
                                removedEdges.Add(new LineSegment3(backwardRoute[backwardRoute.Count - 3], backwardRoute[backwardRoute.Count - 2]));
                                removedEdges.Add(new LineSegment3(backwardRoute[backwardRoute.Count - 2], backwardRoute[backwardRoute.Count - 1]));
                                backwardRoute.RemoveRange(backwardRoute.Count - 2, 2);

                                lastFragmentBackward = new LineSegment3(backwardRoute[backwardRoute.Count - 2], backwardRoute.LastOrDefault());
                            }
                            Vector3 dirBack = lastFragmentBackward.Direction();

                            // This is the angle in degrees between the backward and forward last
                            // fragments. The 85 to 95 window selects the case where the backward
                            // tail is extended toward the forward pad.
                            double backDirAngle = dirBack.AngleTo(lastFragmentForward.Direction()) * 180 / System.Math.PI;
                            bool resolvedWithForward = false;
                            if (85 < backDirAngle && backDirAngle < 95)
                            {
                                Vector3 dir2 = oneAheadFragmentForward.Direction();
                                dir2.Negate();

                                // forwardRoutePadded starts shortestLength back from the forward
                                // end along the reverse of the forward before-last fragment. It
                                // keeps this value if the pad crosses nothing on the backward
                                // route.
                                Vector3 forwardRoutePadded = lastForwardPoint + dir2 * shortestLength;
                                
                                var forInter  = FindClosestIntersectionOnPath(new LineSegment3(lastForwardPoint, forwardRoutePadded), backwardRoute, ref intersectPoint);
                                Vector3 backInter = new Vector3();
                                Vector3 ixP = new Vector3();

                                // A second search against the backward route, minus its last two
                                // points, separates a crossing with the backward tail from a
                                // crossing with earlier parts of the backward route.
                                bool interFound = FindClosestIntersectionOnPath(new LineSegment3(lastForwardPoint, forwardRoutePadded), backwardRoute.Take(backwardRoute.Count()-2).ToList(), ref ixP);
                                if (forInter)
                                {
                                    if (interFound)
                                    {
                                        double distanceToIntercept;
                                        backInter = ixP;

                                        distanceToIntercept = forwardRoutePadded.DistanceTo(backInter);

                                        // When the earlier crossing is nearer, the pad shrinks to
                                        // stop shortestDistance before it, measured from the
                                        // backward end. If there is not enough room, the pad
                                        // collapses onto the backward end, which suppresses the
                                        // append below.
                                        if (forwardRoutePadded.DistanceTo(intersectPoint) > distanceToIntercept)
                                        {
                                            if (distanceToIntercept > shortestDistance + shortestLength)
                                            {
                                                forwardRoutePadded = lastBackwardPoint + dir2 * (distanceToIntercept - shortestDistance);

                                            }
                                            else
                                            {
                                                forwardRoutePadded = backwardRoute[backwardRoute.Count - 1];
                                            }
                                        }
                                        else
                                        {
                                            // The tail crossing is nearer, so the pad goes halfway
                                            // to it from the forward end.
                                            double cutLength = new LineSegment3(lastForwardPoint, intersectPoint).Length() * 0.5;
                                            forwardRoutePadded = lastForwardPoint + dir2 * cutLength;
                                        }
                                    }
                                    else
                                    {
                                        double cutLength = new LineSegment3(lastForwardPoint, intersectPoint).Length() * 0.5;
                                        forwardRoutePadded = lastForwardPoint + dir2 * cutLength;

                                    }
                                }                               

                                // The pad becomes a new backward end only if it differs from the
                                // current end and the edge to it crosses no last-layer edge other
                                // than the final one.
                                if (!forwardRoutePadded.Equals(backwardRoute[backwardRoute.Count - 1]))
                                {
                                    LineSegment3 newLastEdge = new LineSegment3(backwardRoute[backwardRoute.Count - 1], forwardRoutePadded);

                                    lastLayerPol.IntersectWithLine(newLastEdge, ref interPoint, false);

                                    interPoint = interPoint.Where(p => newLastEdge.IsOnSegment(p)).ToList();
                                    interPoint = interPoint.Where(p => !lastLayer.LastOrDefault().IsOnSegment(p)).ToList();

                                    if (interPoint.Count == 0)
                                    {
                                        backwardRoute.Add(forwardRoutePadded);
                                        resolvedWithForward = true;
                                    }
                                    
                                }
                            }
                                
                            if (!resolvedWithForward)
                            {
                                // Fallback when the pad was not used: the backward end moves
                                // shortestLength along its last fragment from its before-last
                                // point, or halfway to a forward crossing. The dropped piece is
                                // recorded.
                                Vector3 dirBackPadded = backwardRoute[backwardRoute.Count - 2] + dirBack * shortestLength;
                                if (FindClosestIntersectionOnPath(new LineSegment3(backwardRoute[backwardRoute.Count - 2], dirBackPadded), forwardRoute, ref intersectPoint))
                                {
                                    double cutLength = new LineSegment3(backwardRoute[backwardRoute.Count - 2], intersectPoint).Length() * 0.5;
                                    dirBackPadded = backwardRoute[backwardRoute.Count - 2] + dirBack * cutLength;
                                }
                                removedEdges.Add(new LineSegment3(dirBackPadded, backwardRoute[backwardRoute.Count - 1]));
                                backwardRoute[backwardRoute.Count - 1] = dirBackPadded;
                            }

                        }
                    }
                    // The closing line between the two ends is now tested. A crossing with any
                    // outer loop or with the last layer means the ends need another layout.
                    LineSegment3 lastConnectLine = new LineSegment3(forwardRoute.LastOrDefault(), backwardRoute.LastOrDefault());
                    interPoint = new List<Vector3>();
                    List<Vector3> temp = new List<Vector3>();

                    // Outer loops are tested in list order. The ends themselves and points on
                    // removed edges are discarded, and the search stops at the first loop that
                    // still shows a crossing.
                    foreach (List<Vector3> l in lastOuterLoopList)
                    {
                        PolyLine3 locPol = new PolyLine3(l, false);
                        locPol.IntersectWithLine(lastConnectLine, ref interPoint, false);

                        interPoint.Remove(backwardRoute.LastOrDefault());
                        interPoint.Remove(forwardRoute.LastOrDefault());

                        interPoint = interPoint.Where(p => removedEdges.All(e => e.IsOnSegment(p) == false)).ToList();

                        if (interPoint.Count > 0)
                            break;
                    }
                    // The layer crossings of the closing line are collected into temp, minus the
                    // two end points.
                    lastLayerPol.IntersectWithLine(lastConnectLine, ref temp, false);
                    temp.Remove(backwardRoute.LastOrDefault());
                    temp.Remove(forwardRoute.LastOrDefault());

                    // For endingEdge 0 or -2, layer crossings are ignored. Outer-loop crossings
                    // are kept only if they are not on the layer polyline's final edge.
                    if (endingEdge == 0 || endingEdge == -2)
                    {
                        temp = new List<Vector3>();
                        interPoint = interPoint.Where(p => !lastLayerPol.Edges.LastOrDefault().IsOnSegment(p)).ToList();
                    }
                    else
                    {
                        // The layer edges past the one the route ends on are collected as
                        // excluded, because crossings on them are expected where the route closes.
                        List<int> excludedList = new List<int>();
                        if (endingEdge == -1)
                        {
                            // The layer edge holding the backward end is looked up first, then the
                            // one holding the forward end. The result is -1 if neither end is on
                            // any layer edge.
                            int lastEdge = lastLayer.Select((edge, index) => new { Edge = edge, Index = index })
                                                  .FirstOrDefault(e => e.Edge.IsOnSegment(backwardRoute.LastOrDefault()))?.Index ?? -1;
                            if (lastEdge == -1)
                            {
                                lastEdge = lastLayer.Select((edge, index) => new { Edge = edge, Index = index })
                                                  .FirstOrDefault(e => e.Edge.IsOnSegment(forwardRoute.LastOrDefault()))?.Index ?? -1;
                            }
                            if (lastEdge == -1)
                            {
                                // With no edge found, only the final layer edge is excluded. If
                                // the end sits on the final edge itself, the else-if fails and
                                // nothing is excluded.
                                excludedList.Add(lastLayerPol.Edges.Count - 1);
                            }
                            else if (lastEdge < lastLayer.Count - 1)
                            {
                                // Edges after the found one are excluded. For example, with four
                                // edges and the end on edge 1, Range(2, 2) gives {2, 3}.
                                excludedList = Enumerable.Range(lastEdge + 1, lastLayer.Count - 1 - lastEdge).ToList();
                            }
                        }
                        else
                        {
                            // A positive endingEdge excludes just that edge.
                            excludedList = new List<int> { endingEdge };
                        }

                        // Outer-loop crossings are dropped if they lie on an excluded edge or a
                        // removed edge, or within shortestLength of the first layer edge's start.
                        // temp keeps its layer crossings unfiltered on this path.
                        interPoint = interPoint.Where(p => excludedList.All(edgeIndex => !lastLayerPol.Edges[edgeIndex].IsOnSegment(p)))
                                               .ToList();
                        interPoint = interPoint.Where(p => removedEdges.All(e => e.IsOnSegment(p) == false))
                                               .ToList();

                        

                        interPoint = interPoint.Where(p => p.DistanceTo(lastLayer.First().StartPoint) > shortestLength &&
                            !p.ApproximatelyEquals(lastLayer.First().StartPoint)).ToList();
                    }
                    




                    // Some crossing remains, so a new end is tried on the forward last fragment.
                    // If nothing crosses, the else branch only pads the forward end.
                    if (interPoint.Count > 0 || temp.Count > 0)
                    {

                        lastFragmentForward = new LineSegment3(forwardRoute[forwardRoute.Count - 2], forwardRoute.LastOrDefault());
                        Vector3 dirangle = lastFragmentForward.Direction();

                        // newLastPointPath lies shortestLength along the forward last fragment
                        // from its before-last point. newLastPoint starts as a copy of it.
                        Vector3 newLastPointPath = forwardRoute[forwardRoute.Count - 2] + dirangle * shortestLength;
                        Vector3 newLastPoint = new Vector3(newLastPointPath.X, newLastPointPath.Y, newLastPointPath.Z);

                        // newLastPoint is halved toward the backward crossing only if that
                        // crossing is more than 5 off the pad direction. A crossing straight along
                        // the pad keeps the full length.
                        if (FindClosestIntersectionOnPath(new LineSegment3(forwardRoute[forwardRoute.Count - 2], newLastPointPath), backwardRoute, 
                            ref intersectPoint) && new LineSegment3(forwardRoute[forwardRoute.Count - 2], 
                            newLastPointPath).AngleBetween(new LineSegment3(forwardRoute[forwardRoute.Count - 2], intersectPoint)) > 5)
                        {
                            double cutLength = new LineSegment3(forwardRoute[forwardRoute.Count - 2], intersectPoint).Length() * 0.5;
                            newLastPoint = forwardRoute[forwardRoute.Count - 2] + dirangle * cutLength;
                        }

                        // Two candidate closing segments to the backward end: one from the full
                        // pad point and one from the possibly halved point. They are tested
                        // separately below.
                        lastConnectLine = new LineSegment3(newLastPointPath, backwardRoute.LastOrDefault());
                        LineSegment3 segToMove = new LineSegment3(newLastPoint, backwardRoute.LastOrDefault());

                        interPoint = new List<Vector3>();

                        // Per outer loop, crossings of the full line go to interPoint and
                        // crossings of the halved segment go to temp. The first loop with a
                        // crossing of either kind ends the search after dropping points on removed
                        // edges.
                        foreach (List<Vector3> l in lastOuterLoopList)
                        {
                            PolyLine3 locPol = new PolyLine3(l, false);
                            locPol.IntersectWithLine(lastConnectLine, ref interPoint, false);

                            interPoint.Remove(backwardRoute.LastOrDefault());
                            interPoint.Remove(newLastPointPath);

                            locPol.IntersectWithLine(segToMove, ref temp, false);

                            if (interPoint.Count > 0)
                            {
                                interPoint = interPoint.Where(p => removedEdges.All(e => e.IsOnSegment(p) == false)).ToList();
                                break;
                            }
                            if (temp.Count > 0)
                            {
                                temp = temp.Where(p => removedEdges.All(e => e.IsOnSegment(p) == false)).ToList();
                                break;
                            }
                        }
                        // temp is emptied here, so the checks that follow run on tempGo and
                        // interPoint.
                        temp = new List<Vector3>();


                        // Layer crossings are collected for both candidate segments, then filtered
                        // by ending edge exactly as for the first closing line.
                        lastLayerPol.IntersectWithLine(lastConnectLine, ref interPoint, false);
                        List<Vector3> tempGo = new List<Vector3>();
                        lastLayerPol.IntersectWithLine(segToMove, ref tempGo, false);


                        // For endingEdge 0 or -2, layer crossings are cleared entirely, so only
                        // the end-point removal below affects these lists.
                        if (endingEdge == 0 || endingEdge == -2)
                        {
                            interPoint = new List<Vector3>();
                            tempGo = new List<Vector3>();
                        }
                        else
                        {
                            // Same excluded-edge rules as for the first closing line: edges past
                            // the end's edge for -1, the final edge when no end lies on the layer,
                            // or the ending edge itself.
                            List<int> excludedList = new List<int>();
                            if (endingEdge == -1)
                            {

                                int lastEdge = lastLayer.Select((edge, index) => new { Edge = edge, Index = index })
                                                      .FirstOrDefault(e => e.Edge.IsOnSegment(backwardRoute.LastOrDefault()))?.Index ?? -1;
                                if (lastEdge == -1)
                                {
                                    lastEdge = lastLayer.Select((edge, index) => new { Edge = edge, Index = index })
                                                      .FirstOrDefault(e => e.Edge.IsOnSegment(forwardRoute.LastOrDefault()))?.Index ?? -1;
                                }

                                if (lastEdge == -1)
                                {
                                    excludedList.Add(lastLayerPol.Edges.Count - 1);
                                }
                                else if (lastEdge < lastLayer.Count - 1)
                                {
                                    excludedList = Enumerable.Range(lastEdge + 1, lastLayer.Count - 1 - lastEdge).ToList();
                                }
                            }
                            else
                            {
                                excludedList = new List<int> { endingEdge };
                            }

                            // Both candidate lists drop crossings on excluded or removed edges.
                            // The distance-from-start filter used for the first closing line is
                            // not applied here.
                            interPoint = interPoint.Where(p => excludedList.All(edgeIndex => !lastLayerPol.Edges[edgeIndex].IsOnSegment(p)))
                                                   .ToList();
                            interPoint = interPoint.Where(p => removedEdges.All(e => e.IsOnSegment(p) == false))
                                                   .ToList();

                            tempGo = tempGo.Where(p => excludedList.All(edgeIndex => !lastLayerPol.Edges[edgeIndex].IsOnSegment(p)))
                                                   .ToList();
                            tempGo = tempGo.Where(p => removedEdges.All(e => e.IsOnSegment(p) == false))
                                                   .ToList();

                        }

                        // The backward end is where both candidates finish, so it is not counted
                        // as a crossing.
                        interPoint.Remove(backwardRoute.LastOrDefault());
                        tempGo.Remove(backwardRoute.LastOrDefault());

                        // The halved segment crosses something, so the backward end cannot simply
                        // move to newLastPoint.
                        if (tempGo.Count > 0 || temp.Count > 0)
                        {
                            // The full pad line is blocked too, so both routes fall back to the
                            // copies taken before smoothing and a symmetric rebuild of the ends is
                            // tried.
                            if (interPoint.Count > 0 || temp.Count > 0)
                            {

                                // Fresh copies are assigned into routes, so the caller's entries
                                // point at them and the saved copies stay unchanged for a second
                                // restore.
                                forwardRoute = routes[0] = new List<Vector3>(forwardEdgePlanned);
                                backwardRoute = routes[1] = new List<Vector3>(backwardEdgePlanned);
                                lastFragmentForward = new LineSegment3(forwardRoute[forwardRoute.Count - 2], forwardRoute[forwardRoute.Count - 1]);
                                lastFragmentBackward = new LineSegment3(backwardRoute[backwardRoute.Count - 2], backwardRoute[backwardRoute.Count - 1]);

                                lastBackwardPoint = backwardRoute.LastOrDefault();

                                // The rebuild proceeds only when the rounded gap from the backward
                                // end to the forward fragment is no more than the distance from
                                // the backward route's first point to its end.
                                if (System.Math.Round(lastBackwardPoint.DistanceTo(lastFragmentForward.ClosestPointTo(lastBackwardPoint))) <= backwardRoute.Take(2).FirstOrDefault().DistanceTo(lastBackwardPoint))
                                {

                                    Vector3 newlastBackwardPoint = new Vector3();
                                    Vector3 newlastForwardPoint = new Vector3();

                                    // The backward fragment is the shorter one. Two midpoints are
                                    // built: one between the forward third-to-last point and the
                                    // projection of the backward before-last point, and one
                                    // between the forward end and its projection onto the backward
                                    // edge four points back.
                                    if (lastFragmentBackward.Length() < lastFragmentForward.Length())
                                    {
                                        Vector3 tempLastBackwardP = lastFragmentForward.ClosestPointTo(backwardRoute[backwardRoute.Count - 2], true);
                                        LineSegment3 lastForwPrevOne = new LineSegment3(forwardRoute[forwardRoute.Count - 3], tempLastBackwardP);
                                        dirangle = lastForwPrevOne.Direction();
                                        newlastBackwardPoint = forwardRoute[forwardRoute.Count - 3] + dirangle * lastForwPrevOne.Length() * 0.5;

                                        Vector3 tempLastForwardPoint = new LineSegment3(
                                                backwardRoute[backwardRoute.Count - 4], 
                                                backwardRoute[backwardRoute.Count - 3]).ClosestPointTo(forwardRoute[forwardRoute.Count - 1], true);
                                        LineSegment3 lastBackPrevOne = new LineSegment3(forwardRoute[forwardRoute.Count - 1], tempLastForwardPoint);
                                        dirangle = lastBackPrevOne.Direction();
                                        newlastForwardPoint = forwardRoute[forwardRoute.Count - 1] + dirangle* new LineSegment3(forwardRoute[forwardRoute.Count - 1], tempLastForwardPoint).Length() * 0.5;

                                        // The forward route gains the second midpoint. The
                                        // backward route loses its end and then ends at the first
                                        // midpoint, so the routes meet along the new segment
                                        // between them.
                                        forwardRoute.Add(newlastForwardPoint);
                                        backwardRoute.RemoveAt(backwardRoute.Count - 1);
                                        backwardRoute[backwardRoute.Count - 1] = newlastBackwardPoint;
                                    }
                                    else
                                    {
                                        // Mirror case, used when the forward fragment is not
                                        // longer. Here the backward route gains the second
                                        // midpoint and the forward route loses its end, then ends
                                        // at the first midpoint.
                                        Vector3 tempLastBackwardP = new LineSegment3(backwardRoute[backwardRoute.Count - 4], backwardRoute[backwardRoute.Count - 3]).ClosestPointTo(forwardRoute[forwardRoute.Count - 3], true);
                                        LineSegment3 lastForwPrevOne = new LineSegment3(forwardRoute[forwardRoute.Count - 3], tempLastBackwardP);
                                        dirangle = lastForwPrevOne.Direction();
                                        newlastBackwardPoint = forwardRoute[forwardRoute.Count - 3] + dirangle * lastForwPrevOne.Length() * 0.5;

                                        Vector3 tempLastForwardPoint = lastFragmentBackward.ClosestPointTo(forwardRoute[forwardRoute.Count - 2], true);
                                        LineSegment3 lastBackPrevOne = new LineSegment3( backwardRoute[backwardRoute.Count - 1],tempLastForwardPoint);
                                        dirangle = lastBackPrevOne.Direction();
                                        newlastForwardPoint = backwardRoute[backwardRoute.Count - 1] + dirangle * new LineSegment3(backwardRoute[backwardRoute.Count - 1], tempLastForwardPoint).Length() * 0.5;

                                        backwardRoute.Add(newlastForwardPoint);
                                        forwardRoute.RemoveAt(forwardRoute.Count - 1);
                                        forwardRoute[forwardRoute.Count - 1] = newlastBackwardPoint;
                                    }

                                    // The segment joining the two midpoints goes through the same
                                    // outer-loop and layer crossing tests as the earlier
                                    // candidates.
                                    LineSegment3 segToResolveByInter = new LineSegment3(newlastBackwardPoint, newlastForwardPoint);
                                    interPoint = new List<Vector3>();
                                    tempGo = new List<Vector3>();

                                    foreach (List<Vector3> l in lastOuterLoopList)
                                    {
                                        PolyLine3 locPol = new PolyLine3(l, false);
                                        locPol.IntersectWithLine(segToResolveByInter, ref interPoint, false);

                                        interPoint.Remove(backwardRoute.LastOrDefault());
                                        interPoint.Remove(newLastPointPath);


                                        locPol.IntersectWithLine(segToResolveByInter, ref tempGo, false);

                                        if (interPoint.Count > 0)
                                        {
                                            interPoint = interPoint.Where(p => removedEdges.All(e => e.IsOnSegment(p) == false)).ToList();
                                            break;
                                        }
                                    }
                                    lastLayerPol.IntersectWithLine(segToResolveByInter, ref interPoint, false);
                                    lastLayerPol.IntersectWithLine(segToResolveByInter, ref tempGo, false);


                                    // For endingEdge 0 or -2, crossings of the joining segment are
                                    // cleared, so the restore below cannot trigger.
                                    if (endingEdge == 0 || endingEdge == -2)
                                    {
                                        interPoint = new List<Vector3>();
                                        tempGo = new List<Vector3>();

                                    }
                                    else
                                    {

                                        // Same excluded-edge selection as before, applied to both
                                        // crossing lists of the joining segment.
                                        List<int> excludedList = new List<int>();
                                        if (endingEdge == -1)
                                        {
                                            int lastEdge = lastLayer.Select((edge, index) => new { Edge = edge, Index = index })
                                                      .FirstOrDefault(e => e.Edge.IsOnSegment(backwardRoute.LastOrDefault()))?.Index ?? -1;
                                            if (lastEdge == -1)
                                            {
                                                lastEdge = lastLayer.Select((edge, index) => new { Edge = edge, Index = index })
                                                      .FirstOrDefault(e => e.Edge.IsOnSegment(forwardRoute.LastOrDefault()))?.Index ?? -1;
                                            }

                                            if (lastEdge == -1)
                                            {
                                                excludedList.Add(lastLayerPol.Edges.Count - 1);
                                            }
                                            else if (lastEdge < lastLayer.Count - 1)
                                            {
                                                excludedList = Enumerable.Range(lastEdge + 1, lastLayer.Count - 1 - lastEdge).ToList();
                                            }
                                        }
                                        else
                                        {
                                            excludedList = new List<int> { endingEdge };
                                        }

                                        interPoint = interPoint.Where(p => excludedList.All(edgeIndex => !lastLayerPol.Edges[edgeIndex].IsOnSegment(p)))
                                                               .ToList();
                                        interPoint = interPoint.Where(p => removedEdges.All(e => e.IsOnSegment(p) == false))
                                                               .ToList();

                                        tempGo = tempGo.Where(p => excludedList.All(edgeIndex => !lastLayerPol.Edges[edgeIndex].IsOnSegment(p)))
                                                               .ToList();
                                        tempGo = tempGo.Where(p => removedEdges.All(e => e.IsOnSegment(p) == false))
                                                               .ToList();
                                    }
                                    // The joining segment is blocked. Both routes revert to the
                                    // saved copies, and the backward route drops its end if a line
                                    // from its before-last point to the forward end crosses the
                                    // layer only at that point.
                                    if (tempGo.Count > 0 || temp.Count > 0)
                                    {

                                        // The saved lists themselves are assigned here, not
                                        // copies; no later step in this method reads them again.
                                        forwardRoute = routes[0] = forwardEdgePlanned;
                                        backwardRoute = routes[1] = backwardEdgePlanned;

                                        lastConnectLine = new LineSegment3(backwardRoute[backwardRoute.Count - 2], forwardRoute.LastOrDefault());

                                        interPoint = new List<Vector3>();

                                        lastLayerPol.IntersectWithLine(lastConnectLine, ref interPoint, false);

                                        interPoint.Remove(backwardRoute[backwardRoute.Count - 2]);

                                        if (interPoint.Count == 0)
                                        {
                                            backwardRoute.RemoveAt(backwardRoute.Count - 1);
                                        }
                                    }

                                }
                                else
                                {
                                    // The gap test failed, so the rebuild is skipped. The backward
                                    // end is dropped only if its before-last point connects to the
                                    // forward end without another layer crossing.
                                    lastConnectLine = new LineSegment3(backwardRoute[backwardRoute.Count - 2], forwardRoute.LastOrDefault());

                                    interPoint = new List<Vector3>();

                                    lastLayerPol.IntersectWithLine(lastConnectLine, ref interPoint, false);

                                    interPoint.Remove(backwardRoute[backwardRoute.Count - 2]);
                                
                                    if(interPoint.Count == 0)
                                    {
                                        backwardRoute.RemoveAt(backwardRoute.Count - 1);
                                    }
                                }
                            }
                            else
                            {
                                // Only the halved segment is blocked. The backward route ends at
                                // the full pad point on the forward last fragment instead.
                                backwardRoute[backwardRoute.Count - 1] = newLastPointPath;
                            }

                        }
                        else
                        {
                            // The halved segment is clear, so the backward route ends at
                            // newLastPoint on the forward route's last line.
                            backwardRoute[backwardRoute.Count - 1] = newLastPoint;
                        }

                    }
                    else
                    {
                        // Nothing crosses the closing line. The forward end is set shortestLength
                        // from its before-last point: for example, from (0,0,0) toward (10,0,0)
                        // with shortestLength 3, it becomes (3,0,0).
                        Vector3 paddedDirection = new LineSegment3(forwardRoute[forwardRoute.Count - 2], forwardRoute.LastOrDefault()).Direction();
                        forwardRoute[forwardRoute.Count - 1] = forwardRoute[forwardRoute.Count - 2] + paddedDirection * shortestLength;
                    }

                }
                else
                {
                    // Layer without four edges: the backward end's closest point on the forward
                    // last fragment decides between moving the backward end and cutting the
                    // forward tail.
                    Vector3 closestPointToBack = lastFragmentForward.ClosestPointTo(lastBackwardPoint, false);
                    // A floored angle of 0 means the projection lies straight along the backward
                    // last fragment. In that case the forward tail is cut back instead of moving
                    // the backward end sideways.
                    if (System.Math.Floor(lastFragmentBackward.AngleBetween(new LineSegment3(lastFragmentBackward.StartPoint, closestPointToBack), false)) == 0)
                    {

                        List<Vector3> lastInterPoints = new List<Vector3>();

                        LineSegment3 sementtofind = new LineSegment3(forwardRoute.LastOrDefault(), backwardRoute.LastOrDefault());

                        lastLoopPol.IntersectWithLine(sementtofind, ref lastInterPoints, false);

                        // Ending edge -1 walks back over as many forward edges as the layer has.
                        if (endingEdge == -1)
                        {
                            endingEdge = lastLayer.Count;
                        }

                        // Forward edges are walked back from the tail. The first edge whose
                        // closest point to the backward end joins it without crossing the last
                        // outer loop becomes the new forward end; for i = 1, the last two points
                        // go and that point is appended.
                        for (int i = 0; i < endingEdge; i++)
                        {
                            LineSegment3 tempEdgeFw = new LineSegment3(forwardRoute[forwardRoute.Count - (i + 2)], forwardRoute[forwardRoute.Count - (i + 1)]);

                            closestPointToBack = tempEdgeFw.ClosestPoint(lastBackwardPoint);

                            lastInterPoints = new List<Vector3>();

                            LineSegment3 lastConLineT = new LineSegment3(closestPointToBack, backwardRoute.LastOrDefault());

                            lastLoopPol.IntersectWithLine(lastConLineT, ref lastInterPoints, false);

                            if(lastInterPoints.Count == 0)
                            {
                                forwardRoute.RemoveRange(forwardRoute.Count - (i + 1), i + 1);

                                forwardRoute.Add(closestPointToBack);
                                break;
                            }


                        }
                    }
                    else
                    {
                        // The projection is not along the backward fragment, so the backward end
                        // moves onto the forward fragment.
                        backwardRoute[backwardRoute.Count - 1] = closestPointToBack;
                    }



                }

                // From here lastBackwardPoint holds the backward route's second-to-last point,
                // while the fragments are rebuilt from the current tails for the final alignment.
                lastBackwardPoint = backwardRoute[backwardRoute.Count - 2];

                lastFragmentBackward = new LineSegment3(backwardRoute[backwardRoute.Count - 2], backwardRoute[backwardRoute.Count - 1]); 

                lastForwardPoint = forwardRoute[forwardRoute.Count - 1];
                lastFragmentForward = new LineSegment3(forwardRoute[forwardRoute.Count - 2], forwardRoute[forwardRoute.Count - 1]);

                
                //FinalizeLoopEnd last fragment at last level resolve START


                if (lastFragmentForward.AngleBetween(lastFragmentBackward) < 5)
                {
                    if(lastLayer.Count == 4)
                    {
                        // In a four-edge layer with the shorter forward fragment, the forward edge
                        // two back is checked. If it runs the same way and is shorter than the
                        // edge before the last, the zigzag is collapsed.
                        if (lastFragmentForward.Length() < lastFragmentBackward.Length())
                        {

                            var innerLineSegment2Before = new LineSegment3(forwardRoute[forwardRoute.Count - 4], forwardRoute[forwardRoute.Count - 3]);

                            var innerLineSegment1Before = new LineSegment3(forwardRoute[forwardRoute.Count - 3], forwardRoute[forwardRoute.Count - 2]);

                            if (lastFragmentForward.AngleBetween(innerLineSegment2Before) < 5 && innerLineSegment2Before.Length() < innerLineSegment1Before.Length())
                            {

                                // The forward edge four points back is searched for a crossing
                                // with the backward route. The new forward end goes halfway along
                                // that edge toward the crossing.
                                if (FindClosestIntersectionOnPath(new LineSegment3(forwardRoute[forwardRoute.Count - 4], forwardRoute[forwardRoute.Count - 3]), backwardRoute, ref intersectPoint))

                                {
                                    double cutLength = new LineSegment3(forwardRoute[forwardRoute.Count - 4], intersectPoint).Length() * 0.5;

                                    Vector3 newLastFirstPoint = forwardRoute[forwardRoute.Count - 4] + new LineSegment3(forwardRoute[forwardRoute.Count - 4], forwardRoute[forwardRoute.Count - 3]).Direction() * cutLength;

                                    Vector3 newLastSecondPoint;
                                    // The reversed backward last fragment is searched against the
                                    // forward route. The new backward end goes halfway from the
                                    // backward before-last point toward that crossing.
                                    if (FindClosestIntersectionOnPath(new LineSegment3(backwardRoute[backwardRoute.Count - 1], backwardRoute[backwardRoute.Count - 2]), forwardRoute, ref intersectPoint))
                                    {
                                        cutLength = new LineSegment3(backwardRoute[backwardRoute.Count - 2], intersectPoint).Length() * 0.5;

                                        newLastSecondPoint = backwardRoute[backwardRoute.Count - 2] + new LineSegment3(backwardRoute[backwardRoute.Count - 2], backwardRoute[backwardRoute.Count - 1]).Direction() * cutLength;

                                        // After dropping two forward points, the new end replaces
                                        // what was the forward third-to-last point. The method
                                        // returns with both ends set; if either search finds
                                        // nothing, alignment continues below.
                                        forwardRoute.RemoveRange(forwardRoute.Count - 2, 2);


                                        forwardRoute[forwardRoute.Count - 1] = newLastFirstPoint;
                                        backwardRoute[backwardRoute.Count - 1] = newLastSecondPoint;

                                        return;
                                    }
                                }

                            }
                        }
                        else
                        {
                            // Mirror for the shorter backward side: the forward before-last
                            // fragment is compared with the backward edge four points back, and
                            // the backward zigzag is collapsed.
                            var innerLinesegment1Before = new LineSegment3(forwardRoute[forwardRoute.Count - 3], forwardRoute[forwardRoute.Count - 2]);

                            var innerLineSegment2Before = new LineSegment3(backwardRoute[backwardRoute.Count - 4], backwardRoute[backwardRoute.Count - 3]);

                            if (lastFragmentForward.AngleBetween(innerLinesegment1Before) < 5 && innerLinesegment1Before.Length() < innerLineSegment2Before.Length())
                            {

                                if (FindClosestIntersectionOnPath(new LineSegment3(backwardRoute[backwardRoute.Count - 4], backwardRoute[backwardRoute.Count - 3]), forwardRoute, ref intersectPoint))

                                {
                                    double cutLength = new LineSegment3(backwardRoute[backwardRoute.Count - 4], intersectPoint).Length() * 0.5;

                                    Vector3 newLastFirstPoint = backwardRoute[backwardRoute.Count - 4] + new LineSegment3(backwardRoute[backwardRoute.Count - 4], backwardRoute[backwardRoute.Count - 3]).Direction() * cutLength;

                                    Vector3 newLastSecondPoint;
                                    if (FindClosestIntersectionOnPath(new LineSegment3(forwardRoute[forwardRoute.Count - 1], forwardRoute[forwardRoute.Count - 2]), backwardRoute, ref intersectPoint))
                                    {
                                        cutLength = new LineSegment3(forwardRoute[forwardRoute.Count - 2], intersectPoint).Length() * 0.5;

                                        newLastSecondPoint = forwardRoute[forwardRoute.Count - 2] + new LineSegment3(forwardRoute[forwardRoute.Count - 2], forwardRoute[forwardRoute.Count - 1]).Direction() * cutLength;

                                        // After dropping two backward points, the backward route
                                        // ends at the midpoint on its edge four back and the
                                        // forward end moves halfway toward its crossing. The
                                        // method then returns.
                                        backwardRoute.RemoveRange(backwardRoute.Count - 2, 2);


                                        backwardRoute[backwardRoute.Count - 1] = newLastFirstPoint;
                                        forwardRoute[forwardRoute.Count - 1] = newLastSecondPoint;

                                        return;
                                    }
                                }

                            }
                        }
                    }



                    // oneAheadFragmentBackwardC starts as the forward last fragment, and hack2 is
                    // the backward last fragment reversed. Their angle picks which end moves.
                    LineSegment3 oneAheadFragmentBackwardC = lastFragmentForward;
                    Vector3 lastFragmentBackwardLastPoint = backwardRoute[backwardRoute.Count - 1];
                    Vector3 hack = backwardRoute[backwardRoute.Count - 2];
                    LineSegment3 hack2 = new LineSegment3(lastFragmentBackwardLastPoint, hack);

                    // Near parallel: if the backward end projects onto the forward fragment, the
                    // backward end is placed on oneAheadFragmentForward, the before-last forward
                    // fragment as last captured. Otherwise the backward end takes that projection.
                    if (oneAheadFragmentBackwardC.AngleBetween(hack2) < 5)
                    {
                        Vector3 closestPointToBackP = oneAheadFragmentBackwardC.ClosestPointTo(backwardRoute[backwardRoute.Count - 1], false);

                        if (lastFragmentForward.IsOnSegment(closestPointToBackP))
                        {
                            backwardRoute[backwardRoute.Count - 1] = oneAheadFragmentForward.ClosestPointTo(forwardRoute[forwardRoute.Count - 1], false);
                        }
                        else
                        {
                            backwardRoute[backwardRoute.Count - 1] = closestPointToBackP;
                        }
                        
                    }
                    else if (lastFragmentForward.AngleBetween(oneAheadFragmentBackwardC) > 89 && lastFragmentForward.AngleBetween(oneAheadFragmentBackwardC) < 91)
                    {

                        // Near perpendicular: a backward before-last fragment parallel to the
                        // forward one is merged into the last fragment by removing the shared
                        // point. oneAheadFragmentBackwardC then becomes the backward last
                        // fragment.
                        LineSegment3 oneBeforeFragmentBackward = new LineSegment3(
                            backwardRoute[backwardRoute.Count - 3],
                            backwardRoute[backwardRoute.Count - 2]
                        );

                        if (lastFragmentForward.AngleBetween(oneBeforeFragmentBackward) < 5)
                        {
                            backwardRoute.RemoveAt(backwardRoute.Count - 2);
                            oneAheadFragmentBackwardC = new LineSegment3(backwardRoute[backwardRoute.Count - 2], backwardRoute[backwardRoute.Count - 1]);

                        }

                        // A forward before-last fragment lying along the last one is merged by
                        // removing the middle point, so the projections below use the full
                        // straight run.
                        LineSegment3 oneBeforeFragmentForward = new LineSegment3(
                            forwardRoute[forwardRoute.Count - 2],
                            forwardRoute[forwardRoute.Count - 3]
                        );
                        if (lastFragmentForward.AngleBetween(oneBeforeFragmentForward) < 5)
                        {
                            forwardRoute.RemoveAt(forwardRoute.Count - 2);
                            lastFragmentForward = new LineSegment3(forwardRoute[forwardRoute.Count - 2], forwardRoute[forwardRoute.Count - 1]);
                        }

                        // The backward end moves to the forward end's projection when that
                        // projection is on oneAheadFragmentBackwardC. Otherwise the forward end
                        // moves to the backward end's projection if that is on the forward
                        // fragment; if neither holds, both ends stay.
                        Vector3 closestPointToBackP = oneAheadFragmentBackwardC.ClosestPointTo(forwardRoute[forwardRoute.Count - 1], false);

                        if (oneAheadFragmentBackwardC.IsOnSegment(closestPointToBackP))
                        {
                            backwardRoute[backwardRoute.Count - 1] = closestPointToBackP;
                        }
                        else
                        {
                            Vector3 closestPointToForwardP = lastFragmentForward.ClosestPointTo(backwardRoute[backwardRoute.Count - 1], false);

                            if (lastFragmentForward.IsOnSegment(closestPointToForwardP))
                            {
                                forwardRoute[forwardRoute.Count - 1] = closestPointToForwardP;
                            }
                        }
                    }
                    else
                    {
                        // Other angles: same choice as the near-parallel case, except that the
                        // fallback moves the forward end onto its own fragment rather than moving
                        // the backward end.
                        Vector3 closestPointToBackP = oneAheadFragmentBackwardC.ClosestPointTo(backwardRoute[backwardRoute.Count - 1], false);
                        if (lastFragmentForward.IsOnSegment(closestPointToBackP))
                        {
                            backwardRoute[backwardRoute.Count - 1] = oneAheadFragmentForward.ClosestPointTo(forwardRoute[forwardRoute.Count - 1], false);
                        }
                        else
                        {
                            Vector3 closestPointToForwardP = lastFragmentForward.ClosestPointTo(backwardRoute[backwardRoute.Count - 1], false);
                            if (lastFragmentForward.IsOnSegment(closestPointToForwardP))
                            {
                                forwardRoute[forwardRoute.Count - 1] = closestPointToForwardP;
                            }
                        }


                    }


                }
                else if(lastFragmentForward.AngleBetween(lastFragmentBackward) < 91 && lastFragmentForward.AngleBetween(lastFragmentBackward) > 89)
                {
                    // The last fragments are nearly perpendicular. The backward before-last
                    // fragment is merged into the last one when the two run within 5 of each
                    // other.
                    Vector3 oneBeforeFragmentBackwardP = backwardRoute[backwardRoute.Count - 3];
                    Vector3 oneBeforeFragmentBackwardP1 = backwardRoute[backwardRoute.Count - 2];
                    LineSegment3 oneBeforeFragmentBackward = new LineSegment3(oneBeforeFragmentBackwardP, oneBeforeFragmentBackwardP1);
                    if (lastFragmentBackward.AngleBetween(oneBeforeFragmentBackward) < 5)
                    {
                        backwardRoute.RemoveAt(backwardRoute.Count - 2);
                        lastFragmentBackward = new LineSegment3(backwardRoute[backwardRoute.Count - 2], backwardRoute[backwardRoute.Count - 1]);

                    }
                    Vector3 oneBeforeFragmentForwardP = forwardRoute[forwardRoute.Count - 2];
                    Vector3 oneBeforeFragmentForwardP1 = forwardRoute[forwardRoute.Count - 3];

                    LineSegment3 oneBeforeFragmentForward = new LineSegment3(oneBeforeFragmentForwardP, oneBeforeFragmentForwardP1);
                    // Likewise, the forward before-last point is removed when the fragment through
                    // it lies along the forward last fragment.
                    if (oneBeforeFragmentForward.AngleBetween(lastFragmentForward) < 5)
                    {
                        forwardRoute.RemoveAt(forwardRoute.Count - 2);
                        lastFragmentForward = new LineSegment3(forwardRoute[forwardRoute.Count - 2], forwardRoute[forwardRoute.Count - 1]);

                    }

                    // The backward end moves to the point on its fragment closest to the forward
                    // end, if that point is on the segment. Otherwise the forward end is moved in
                    // the same way, giving a right-angled closing of the two routes.
                    Vector3 closestPointToBackP = lastFragmentBackward.ClosestPointTo(forwardRoute[forwardRoute.Count - 1], false);

                    if (lastFragmentBackward.IsOnSegment(closestPointToBackP))
                    {
                        backwardRoute[backwardRoute.Count - 1] = closestPointToBackP;
                    }
                    else
                    {
                        Vector3 closestPointToForwardP = lastFragmentForward.ClosestPointTo(backwardRoute[backwardRoute.Count - 1], false);

                        if (lastFragmentForward.IsOnSegment(closestPointToForwardP))
                        {
                            forwardRoute[forwardRoute.Count - 1] = closestPointToForwardP;
                        }
                    }

                }
                //FinalizeLoopEnd last fragment at last level resolve END

            }
            catch (Exception)
            {
                // The rethrow keeps the original exception and stack trace.
                throw;
            }
        }
    }
}

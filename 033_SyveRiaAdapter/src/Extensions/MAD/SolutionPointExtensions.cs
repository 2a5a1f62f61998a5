/*
 * Turns an ordered list of solved route points into AutoDesign route segments. Each segment joins
 * two RoutePoints that carry a location and a unit direction. With simplify set, points along a
 * straight run are merged so that one segment spans the whole run. Only segments with a positive
 * Length are added to the result.
 */
using BelviLix.AutoDesign.Models.Data.Result;

using UnderfloorHeating.Common.Models;

using CoreVector2 = BelviLix.AutoDesign.Models.Data.Numerics.Vector2;

using SyveRia.Adapter.Extensions.MathNetNumerics;
using BelviLix.AutoDesign.Models.Extensions.Data.Numerics;

namespace SyveRia.Adapter.Extensions.MAD;

public static class SolutionPointExtensions
{
    public static List<RouteSegment> ToMADRouteSegments(this List<SolutionPoint> routePoints,
                                                        bool simplify = true)
    {
        var segments = new List<RouteSegment>();

        // Each pass builds at most one segment, from cur to next. For the last point next is null,
        // so its end is placed at cur's own location.
        for (int i = 0; i < routePoints.Count; i++)
        {
            SolutionPoint prev = i > 0 ? routePoints[i - 1] : null;
            SolutionPoint cur = routePoints[i];
            SolutionPoint next = (i < routePoints.Count - 1) ? routePoints[i + 1] : null;
            SolutionPoint next2 = (i < routePoints.Count - 2) ? routePoints[i + 2] : null;

            CoreVector2 curLocation = cur.ToMAD();
            // A point's direction is the one it was reached from. The first point uses the
            // direction toward the second, and a single-point list gets a zero vector.
            CoreVector2 curDirection = (prev is not null) ? (cur.Point2D - prev.Point2D).ToMAD() :
                                       (next is not null) ? (next.Point2D - cur.Point2D).ToMAD():
                                                            new CoreVector2();
            // Dividing by the length gives a unit vector, and a zero vector is kept as is rather
            // than divided by zero.
            curDirection = curDirection.Length > 0 ? curDirection / curDirection.Length : curDirection;

            var p1 = new RoutePoint(location: curLocation, direction: curDirection, offset: 0);



            CoreVector2 nextLocation = (next is not null) ? next.ToMAD() : curLocation;
            // The end direction looks ahead to the heading leaving next toward next2. At the
            // second-to-last point it falls back to cur to next, and at the last point to
            // curDirection.
            CoreVector2 nextDirection = (next2 is not null && next is not null) ? (next2.Point2D - next.Point2D).ToMAD() :
                                        (next is not null) ? (next.Point2D - cur.Point2D).ToMAD() :
                                                             curDirection;
            nextDirection = nextDirection.Length > 0 ? nextDirection / nextDirection.Length : nextDirection;

            var p2 = new RoutePoint(location: nextLocation, direction: nextDirection, offset: 0);

            // The segment's own direction (from cur to next); curDirection of a later point is the direction it was
            // reached from, so it cannot tell whether the segment goes on straight.
            CoreVector2 segmentDirection = (next is not null) ? (next.Point2D - cur.Point2D).ToMAD() : curDirection;
            segmentDirection = segmentDirection.Length > 0 ? segmentDirection / segmentDirection.Length : segmentDirection;

            // Merging goes on while next to next2 keeps the heading of cur to next, within the
            // 0.001 tolerance. For example, (0,0), (1,0), (2,0), (2,1) give segments (0,0)-(2,0)
            // and (2,0)-(2,1). segmentDirection is not updated inside the loop.
            if (simplify)
            {
                // Simplify cycle
                while (segmentDirection.IsAlmostEqual(nextDirection, 0.001) && next2 is not null)
                {
                    // This keeps next equal to routePoints[i + 1], so after the outer i++ the next
                    // segment starts where this one ended.
                    i++;
                    next = next2;
                    next2 = (i < routePoints.Count - 2) ? routePoints[i + 2] : null;

                    nextLocation = (next is not null) ? next.ToMAD() : curLocation;
                    // Once no point follows, the direction falls back to the overall heading from
                    // cur to the new end.
                    nextDirection = (next2 is not null) ? (next2.Point2D - next.Point2D).ToMAD() :  (next.Point2D - cur.Point2D).ToMAD();
                    nextDirection = nextDirection.Length > 0 ? nextDirection / nextDirection.Length : nextDirection;

                    p2 = new RoutePoint(location: nextLocation, direction: nextDirection, offset: 0);
                }
            }

            var segment = new RouteSegment(start: p1, end: p2);
            if (segment.Length > 0) { segments.Add(segment); }
        }

        return segments;
    }

    /// <summary>
    /// Keeps only X and Y of the solution point's Point2D.
    /// </summary>
    public static CoreVector2 ToMAD(this SolutionPoint point) => new CoreVector2(point.Point2D.X,
                                                                                 point.Point2D.Y);
}

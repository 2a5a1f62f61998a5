/*
 * Turns a polyline of 3D route points into 2D route segments. Z is dropped, and each segment
 * carries absolute positions plus direction vectors taken from the neighbouring points.
 */
using BelviLix.AutoDesign.Math.Extensions;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Data.Result;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Engine.Adapter.Extensions
{
  public static class Vector3Extensions
  {
    /// <summary>
    /// Produces one segment per input point, not one per gap, and an empty list gives an empty
    /// result. For points A, B, C the segments are A→B with directions (B−A, C−B), then B→C with
    /// (B−A, C−B), then C→C with (C−B, C−B). A single point gives a segment from the point to
    /// itself with zero directions.
    /// </summary>
    public static List<RouteSegment> ToMADRouteSegments(this List<IVector3<double>> routePoints)
    {
      List<RouteSegment> segments = new List<RouteSegment>();

      for (int i = 0; i < routePoints.Count; i++)
      {
        Double3 prev = (i > 0) ? routePoints[i - 1].ToDouble3() : null;
        Double3 curr = routePoints[i].ToDouble3();
        Double3 next = (i < routePoints.Count - 1) ? routePoints[i + 1].ToDouble3() : null;
        Double3 after = (i < routePoints.Count - 2) ? routePoints[i + 2].ToDouble3() : null;

        Vector2 absCoordsFirst = curr.ToMAD();
        // The first point's direction is the incoming edge. The very first point has none, so it
        // uses its outgoing edge instead.
        Vector2 relCoordsFirst = (prev != null) ? curr.Subtract(prev).ToMAD() : (next != null) ? next.Subtract(curr).ToMAD() : new Vector2(0f);
        RoutePoint firstRoutePoint = new RoutePoint(absCoordsFirst, relCoordsFirst);

        Vector2 absCoordsSecond = (next != null) ? next.ToMAD() : absCoordsFirst;
        // The second point's direction looks one edge further ahead when possible. Otherwise it
        // reuses the current edge, or at the last point the first direction.
        Vector2 relCoordsSecond = (after != null) ? after.Subtract(next).ToMAD() : (next != null) ? next.Subtract(curr).ToMAD() : relCoordsFirst;
        RoutePoint secondRoutePoint = new RoutePoint(absCoordsSecond, relCoordsSecond);

        RouteSegment segment = new RouteSegment(firstRoutePoint, secondRoutePoint);

        segments.Add(segment);
      }

      return segments;
    }

    /// <summary>
    /// Keeps X and Y only, so any height difference between points is lost.
    /// </summary>
    public static Vector2 ToMAD(this IVector3<double> point)
    {
      return new Vector2(point.X, point.Y);
    }
  }
}

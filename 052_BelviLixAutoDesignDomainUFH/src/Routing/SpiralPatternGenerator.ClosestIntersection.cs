/*
 * Walks a polyline route from its last point backward and reports, through the ref parameter, the
 * first route segment that the given segment's line crosses.
 */
using System.Collections.Generic;
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Domain.UFH.Routing.Interfaces;
using BelviLix.AutoDesign.Engine.Interact;
using BelviLix.AutoDesign.Math;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Routing
{
    internal partial class SpiralPatternGenerator : IPatternGenerator
    {
        private bool FindClosestIntersectionOnPath(LineSegment3 seg, List <Vector3> route, ref Vector3 intersection)
        {
            // Stopping at i = 1 keeps route[i - 1] in range, so a route with fewer than two points
            // returns false.
            for (var i = route.Count - 1; i > 0; --i)
            {
                LineSegment3 seg2 = new LineSegment3(route[i], route[i - 1]);
                // The crossing point must also lie on seg2 within 0.001 to count.
                if (seg.LineIntersects(seg2, ref intersection) && seg2.IsOnSegment(intersection, 0.001))
                {
                    return true;
                }
            }
            return false;
        }
    }
}

/*
 * Adds straight extension segments to the ends of routed pipes so that they leave their routing
 * solution in one outward direction. For each solution, the out direction starts at the midpoint
 * between the supply start point and the return end point. It points toward the nearest room wall
 * whose normal is not along the supply-return axis. Supply routes get a segment of SegmentSpacing
 * length inserted before their first segment. Return routes get one appended after their last
 * segment. Routes of type None count as both. The routes are changed in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Common.Enums;
using SyveRia.Adapter.Interfaces;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Data.Parameter;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Extensions;
using BelviLix.AutoDesign.Models.Extensions.Data.Numerics;
using BelviLix.AutoDesign.Models.Extensions.Enums;

namespace SyveRia.Adapter.Services
{
    public class RouteExtensionCreationService : IRouteExtensionCreationService
    {
        public RouteExtensionCreationService(ILogger logger)
        {
            Logger = logger;
        }

        public ILogger Logger { get; }

        public bool TryAddRouteExtensions(MADResult result, MADParameter parameter)
        {
            try
            {
                AddRouteExtensions(result, parameter);
                return true;
            }
            catch (Exception exception)
            {
                // Any exception ends in false. Routes already extended before the throw stay
                // changed, for example when a route has no segments or the rooms have no lines.
                Logger?.LogException(ErrorLevel.Error, "E_ADAPT_ROUTE_EXTENSIONS_FAIELD", "Failed to extend the pipes.", exception);
                return false;
            }
        }

        public void AddRouteExtensions(MADResult result, MADParameter parameter)
        {
            // Null results or rooms are a silent no-op. Options and RouteOptions are not checked
            // and throw if null.
            if (result?.Solutions == null || parameter?.Space?.Rooms == null)
            {
                return;
            }

            var segmentSpacing = parameter.Options.RouteOptions.SegmentSpacing;
            foreach (var routingSolution in result.Solutions)
            {
                var centralOutDirection2D = GetOutDirection(parameter, routingSolution);
                var centralOutDirection = centralOutDirection2D.To3D();
                var opposityCentralOutDirection = centralOutDirection.Multiply(-1);

                // Offset from a route end to the far end of the new segment. Example: out
                // direction (1,0,0) and spacing 0.1 give (0.1,0,0).
                var backSpacing = centralOutDirection.Multiply(segmentSpacing);
                // Each component is compared separately within this tolerance.
                const double determineEpsilion = 0.05;
                foreach (var supplyRoute in routingSolution.Routes.Where(route => route.ConnectionType.IsSupply() || (route.ConnectionType == ConnectionType.None)))
                {
                    var first = supplyRoute.Segments.First();
                    var firstDirection = first.Direction;

                    // Routes whose first segment already points along the out direction are left
                    // as they are.
                    if (firstDirection.X.IsAlmostEqual(centralOutDirection.X, determineEpsilion) &&
                        firstDirection.Y.IsAlmostEqual(centralOutDirection.Y, determineEpsilion) &&
                        firstDirection.Z.IsAlmostEqual(centralOutDirection.Z, determineEpsilion))
                    {
                        continue;
                    }

                    // The new segment runs from start + backSpacing back to the old start point,
                    // against the out direction. Example: start (2,3,0) becomes a segment from
                    // (2.1,3,0) to (2,3,0).
                    var reversedPoint = new RoutePoint(first.Start.Position, opposityCentralOutDirection);
                    var segment = new RouteSegment(
                        new RoutePoint(reversedPoint.Position.Add(backSpacing), opposityCentralOutDirection),
                        reversedPoint
                    );
                    supplyRoute.InsertSegment(0, segment);
                }

                foreach (var returnRoute in routingSolution.Routes.Where(route => route.ConnectionType.IsReturn() || route.ConnectionType == ConnectionType.None))
                {
                    var last = returnRoute.Segments.Last();
                    var lastDirection = last.Direction.Multiply(-1);
                    // The last direction is reversed before the comparison. The route is skipped
                    // when its last segment points against the out direction.
                    if (lastDirection.X.IsAlmostEqual(centralOutDirection.X, determineEpsilion) &&
                        lastDirection.Y.IsAlmostEqual(centralOutDirection.Y, determineEpsilion) &&
                        lastDirection.Z.IsAlmostEqual(centralOutDirection.Z, determineEpsilion))
                    {
                        continue;
                    }

                    // The appended segment runs from the old end outward, so an end at (2,3,0)
                    // gets a segment to (2.1,3,0).
                    var startPoint = new RoutePoint(last.End.Position, centralOutDirection);
                    var endPoint = new RoutePoint(startPoint.Position.Add(backSpacing), centralOutDirection);

                    var segment = new RouteSegment(startPoint, endPoint);
                    returnRoute.AddSegment(segment);
                }
            }
        }

        private Vector2 GetOutDirection(MADParameter parameter, RoutingSolution solution)
        {
            // A solution with neither a supply route nor a None route throws a
            // NullReferenceException here, which TryAddRouteExtensions catches.
            var supplyRoute = solution.Routes.FirstOrDefault(r => r.ConnectionType.IsSupply());
            supplyRoute ??= solution.Routes.FirstOrDefault(r => r.ConnectionType == ConnectionType.None);
            var supplyPoint = supplyRoute.Segments.FirstOrDefault()?.Start.Position;

            var returnRoute = solution.Routes.FirstOrDefault(r => r.ConnectionType.IsReturn());
            returnRoute ??= solution.Routes.FirstOrDefault(r => r.ConnectionType == ConnectionType.None);
            var returnPoint = returnRoute.Segments.LastOrDefault()?.End.Position;

            // Midpoint of the two end points. For example, supply (0,0) and return (4,2) give
            // (2,1).
            var housePoint = supplyPoint.Add(returnPoint.Subtract(supplyPoint).Divide(2)); //House point
            // Both directions along the supply-return axis. The second overload treats them as
            // wall normals to ignore.
            var possibleDirecition = new List<IVector2<double>>() {
                     returnPoint!.Subtract(supplyPoint!).UnitVector().To2D(),
                     supplyPoint!.Subtract(returnPoint!).UnitVector().To2D()
            };
            return GetOutDirection(parameter, housePoint.ToVector2(), possibleDirecition);
        }

        private Vector2 GetOutDirection(MADParameter parameter, Vector2 point, List<IVector2<double>> InvalidDirs)
        {
            var lines = new List<LineSegment2>();
            foreach (var room in parameter.Space.Rooms)
            {
                lines.AddRange(room.Geometry.GetLines2());
            }

            // First throws when the rooms have no lines. The first line's normal is the fallback
            // if every line is skipped.
            var nearestLine = lines.First();
            var inDirection = nearestLine.Direction;
            // (Y, -X) turns the line direction a quarter turn clockwise, so (1,0) becomes (0,-1).
            var outDirection = new Vector2(inDirection.Y, -inDirection.X);

            Vector2? nearestPt = null;
            var minDist = double.PositiveInfinity;
            foreach (var line in lines)
            {
                var dirCandidate = line.Direction;
                dirCandidate = new Vector2(dirCandidate.Y, -dirCandidate.X);
                // Walls whose normal matches an axis direction within 0.01 are ignored, so walls
                // crossing the supply-return axis are never chosen.
                if (InvalidDirs.Exists(inv => inv.X.IsAlmostEqual(dirCandidate.X, 0.01) && inv.Y.IsAlmostEqual(dirCandidate.Y, 0.01)))
                    continue;

                var distCandidate = line.GetDistance(point, out var tempPt);
                if (distCandidate < minDist)
                {
                    nearestPt = tempPt;
                    minDist = distCandidate;
                    nearestLine = line;
                    inDirection = nearestLine.Direction;
                    outDirection = new Vector2(inDirection.Y, -inDirection.X);
                }
            }

            // When the point lies off the nearest wall, the result is the unit vector from the
            // point to the closest point on that wall. Within 0.001 of the wall, the wall's normal
            // is used instead.
            if (nearestPt != null && minDist > 0.001)
            {
                var ptDirection = (Vector2)nearestPt - point;
                outDirection = ptDirection.UnitVector();
            }

            return outDirection;
        }

    }
}

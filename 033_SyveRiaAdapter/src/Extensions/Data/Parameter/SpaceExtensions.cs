/*
 * Converts a design space into the router's AutoRouterSpace and works out the geometry the router
 * needs. ToLegacy takes an enlarged bounding box from GetSizeAndLeftBottom and converts the rooms
 * and obstacles. When the preferences ask for space boundaries, it uses CheckBoundaryWall to mark
 * walls and radiators that run along the apartment's outer edge. GetApartmentBoundaries finds
 * those edges by probing both sides of each room outline segment for rooms, and it shortens
 * segments that are exterior along only part of their length. DISTANCE_MARGIN is shared by the
 * probe offset, the wall proximity tests and the coverage threshold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Extensions.Data.Numerics;
using BelviLix.AutoDesign.Models.Extensions.Data.Parameter;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;
using SyveRia.Models;
using SyveRia.Models.Geometry;
using Point3 = SyveRia.Models.Geometry.Point3<double>;
using AdaptedGeomExt = SyveRia.Adapter.Extensions.MAD.GeometryExtensions;
using AdaptedObstacleExt = SyveRia.Adapter.Extensions.MAD.Data.Parameter.ObstaclesExtensions;
using AdaptedRoomExt = SyveRia.Adapter.Extensions.MAD.Data.Parameter.RoomExtensions;
using MadObstacleType = BelviLix.AutoDesign.Models.Enums.ObstacleType;
using MathNet.Spatial.Euclidean;
using SyveRia.Enums;
using SyveRia.Adapter.Extensions.MAD;
using BelviLix.AutoDesign.Models.Interfaces;

namespace SyveRia.Adapter.Extensions.Data.Parameter
{
    public static class SpaceExtensions
    {
        /// <summary>
        /// There is 150 mm distance between walls and obstacles or other obstacles
        /// </summary>
        private const double DISTANCE_MARGIN = 150;

        /// <summary>
        /// A null preferences object counts as not preferring boundaries, so obstacles are then
        /// converted without any weight change. The routing box is the rooms' extent enlarged by a
        /// factor of 1.5 around its centre.
        /// </summary>
        public static AutoRouterSpace ToLegacy(this ISpace space, IRoutePreferences? preferences)
        {
            (Point3 size, Point3 leftBottom) = space.GetSizeAndLeftBottom(1.5);

            var obstacles = space.Obstacles.ToList().ConvertAll(obstacle =>
            {
                var legacy = AdaptedObstacleExt.ToLegacy(obstacle);
                if (preferences?.PreferSpaceBoundaries ?? false)
                {
                    CheckBoundaryWall(space.GetApartmentBoundaries(), legacy);
                }
                return legacy;
            });
            return new AutoRouterSpace
            {
                Rooms = space.Rooms.ToList().ConvertAll(r => AdaptedRoomExt.ToLegacy(r)),
                AngleDeg = DefaultValues.RadiatorConnection.defaultAngleDeg,
                GridLength = DefaultValues.RadiatorConnection.defaultGridLength,
                LeftBottomPoint = leftBottom,
                Obstacles = obstacles,
                Size = size
            };
        }

        /// <summary>
        /// Returns the box enclosing every room geometry, scaled by multiplier about its centre. At
        /// least one room is required, because rooms[0] throws on an empty list.
        /// </summary>
        public static (Point3 size, Point3 leftBottom) GetSizeAndLeftBottom(this ISpace space, double multiplier)
        {
            List<(Point3, Point3)> rooms = space.Rooms.Select(r => r.Geometry.GetSizeAndOffset()).ToList();
            // Each tuple holds a size in Item1 and a lower corner in Item2. This fold starts from
            // the first room's corner and takes the per-axis minimum of all lower corners.
            Point3 leftBot = rooms.Aggregate(rooms[0].Item2, (accum, tuple) => new Point3(
                Math.Min(accum.X, tuple.Item2.X),
                Math.Min(accum.Y, tuple.Item2.Y),
                Math.Min(accum.Z, tuple.Item2.Z)
                ));
            // Size per axis is the largest distance from leftBot to any room's far corner, where
            // the far corner is the offset plus the size.
            Point3 size = rooms.Aggregate(new Point3(0, 0, 0), (accum, tuple) =>
            {
                Point3 rPoint = new Point3(
                    tuple.Item2.X + tuple.Item1.X,
                    tuple.Item2.Y + tuple.Item1.Y,
                    tuple.Item2.Z + tuple.Item1.Z
                    );
                Point3 corner = new Point3(
                    rPoint.X - leftBot.X,
                    rPoint.Y - leftBot.Y,
                    rPoint.Z - leftBot.Z
                    );
                return new Point3(
                    Math.Max(accum.X, corner.X),
                    Math.Max(accum.Y, corner.Y),
                    Math.Max(accum.Z, corner.Z)
                    );
            });

            // sizeMultiplier
            Point3 newSize = new Point3(
                size.X * multiplier,
                size.Y * multiplier,
                size.Z * multiplier
                );
            // Half of the growth is moved onto the lower corner so the enlarged box stays centred.
            // For example, leftBot (0,0,0), size (10,4,3) and multiplier 1.5 give a size of
            // (15,6,4.5) and a lower corner of (-2.5,-1,-0.75).
            Point3 heightDiff = new Point3(
                newSize.X - size.X,
                newSize.Y - size.Y,
                newSize.Z - size.Z);
            // bottom left offseted
            Point3 leftBottom = new Point3(
                leftBot.X - heightDiff.X / 2,
                leftBot.Y - heightDiff.Y / 2,
                leftBot.Z - heightDiff.Z / 2);

            return (newSize, leftBottom);
        }

        /// <summary>
        /// Returns room outline segments that have no room on at least one side. Segments that
        /// border open space along only part of their length are trimmed to that part.
        /// </summary>
        public static List<LineSegment2> GetApartmentBoundaries(this ISpace space)
        {

            return space.Rooms.SelectMany(r => r.GetOutline().GetLineSegments(false)).ToList().Select(seg =>
            {
                // When no offset seed points can be produced, the segment is flagged as
                // non-boundary and the Where below drops it.
                if (!seg.GetOffsettedPoints(DISTANCE_MARGIN, out Vector2 seed1, out Vector2 seed2))
                {
                    return (seg, false, (IRoom?)null);
                }

                var perpendicularLineTakesInitZero = seg.Direction.PerpendicularClockwise().Normalize();
                var perpendicularLineTakesInitOne = seg.Direction.PerpendicularCounterClockwise().Normalize();
                // From each seed, probes go 500 units to the right and left of the segment
                // direction. Each probe records the first room containing it, or null.
                Vector2 pt1OnRight = Vector2.Sum(seed1, perpendicularLineTakesInitZero.Multiply(500));
                Vector2 pt1OnLeft = Vector2.Sum(seed1, perpendicularLineTakesInitOne.Multiply(500));
                Vector2 pt2OnRight = Vector2.Sum(seed2, perpendicularLineTakesInitZero.Multiply(500));
                Vector2 pt2OnLeft = Vector2.Sum(seed2, perpendicularLineTakesInitOne.Multiply(500));
                var roomTakesInitZero = space.Rooms.FirstOrDefault(r => r.IsPointInside(pt1OnRight));
                var roomTakesInitOne = space.Rooms.FirstOrDefault(r => r.IsPointInside(pt1OnLeft));
                var roomTwoTakesInitZero = space.Rooms.FirstOrDefault(r => r.IsPointInside(pt2OnRight));
                var roomTwoTakesInitOne = space.Rooms.FirstOrDefault(r => r.IsPointInside(pt2OnLeft));
                var firstPointRoomCount = (roomTakesInitZero is not null ? 1 : 0) + (roomTakesInitOne is not null ? 1 : 0);
                var secondPointRoomCount = (roomTwoTakesInitZero is not null ? 1 : 0) + (roomTwoTakesInitOne is not null ? 1 : 0);
                // boundary - at least one side of the segment has no room
                var roomBoundary = firstPointRoomCount < 2 || secondPointRoomCount < 2;
                IRoom? room = null;
                // When the counts differ and one seed is covered on both sides, the segment runs
                // from interior into exterior. The room kept is the one seen by the fully covered
                // seed on the side where the other seed found nothing. For example, counts 2 and 1
                // with the second seed's right probe empty pick roomTakesInitZero. Equal counts,
                // such as 1 and 1, leave room null.
                if (roomBoundary && firstPointRoomCount != secondPointRoomCount)
                {
                    if (firstPointRoomCount == 2)
                    {
                        room = roomTwoTakesInitZero is null ? roomTakesInitZero : roomTakesInitOne;
                    }
                    else if (secondPointRoomCount == 2)
                    {
                        room = roomTakesInitZero is null ? roomTwoTakesInitZero : roomTwoTakesInitOne;
                    }
                }
                return (seg, roomBoundary, room);
            }
            ).Where(boundaryTuple => boundaryTuple.Item2).Select(tuple =>
            {
                // Segments with no chosen room are kept whole.
                if (tuple.Item3 is null)
                {
                    return tuple.Item1;
                }

                // startPt becomes whichever segment end lies farther from the chosen room's
                // vertices; a tie keeps Start.
                var outlinePoints = tuple.Item3.GetOutline().Vertices.ToList();
                Vector2 startPt = tuple.Item1.Start;
                var minStart = outlinePoints.Min(v => v.DistanceTo(startPt));
                if (outlinePoints.Min(v => v.DistanceTo(tuple.Item1.End)) > minStart)
                {
                    startPt = tuple.Item1.End;
                }

                // The segment is cut at the projection, onto its own line, of the room vertex
                // nearest startPt. Only the stretch from startPt up to that corner remains.
                var nearestVertex = outlinePoints.OrderBy(v => startPt.DistanceTo(v)).First();
                var endPt = tuple.Item1.NearestPointOnLine(nearestVertex);
                return new LineSegment2(startPt, endPt);
            }).ToList();
        }

        /// <summary>
        /// Sets a routing preference weight on walls and radiators whose width is mostly covered by
        /// parallel apartment boundaries. Every other obstacle type returns unchanged.
        /// </summary>
        private static void CheckBoundaryWall(List<LineSegment2> boundaries, Obstacle o)
        {
            if (!(o.Type == ObstacleType.Wall || o.Type == ObstacleType.CentralHeatingRadiator))
            {
                return;
            }

            double boundaryCoverage = 0;
            Vector2D wallDir = o.WidthDirection;
            double wallLen = o.Width;
            boundaries.ForEach(seg =>
            {
                // Only boundary segments parallel to the obstacle's width direction count, within
                // a tolerance of 1e-10.
                if (!seg.Direction.ToVector2D().IsParallelTo(wallDir, 0.0000000001))
                {
                    return;
                }


                // A segment is skipped when even the obstacle vertex closest to the segment's line
                // is farther than DISTANCE_MARGIN from it.
                if (o.Polygon2D.Vertices.Min(v => seg.NearestPointOnLine(new Vector2(v.X,v.Y)).DistanceTo((new Vector2(v.X,v.Y)))) > DISTANCE_MARGIN)
                {
                    return;
                }


                var wallStartDist = o.Polygon2D.Edges.Min(wSeg => wSeg.ClosestPointTo(seg.Start.ToPoint2D()).DistanceTo(seg.Start.ToPoint2D()));
                var wallEndDist = o.Polygon2D.Edges.Min(wSeg => wSeg.ClosestPointTo(seg.End.ToPoint2D()).DistanceTo(seg.End.ToPoint2D()));
                var minStart = o.Polygon2D.Vertices.Min(v => seg.Start.DistanceTo(new Vector2(v.X, v.Y)));
                var minEnd = o.Polygon2D.Vertices.Min(v => seg.End.DistanceTo(new Vector2(v.X, v.Y)));

                var isCloseStart = wallStartDist < DISTANCE_MARGIN;
                var isCloseEnd = wallEndDist < DISTANCE_MARGIN;

                // Overlap is the segment length minus, at each end that is not within
                // DISTANCE_MARGIN of an obstacle edge, that end's distance to the nearest obstacle
                // vertex. For example, a 3000-long segment whose ends are each 1000 from a
                // 1000-wide wall gives an overlap of 1000 and adds 1.0 to the coverage.
                var boundaryOverlap = seg.Length - (isCloseStart ? 0 : minStart) - (isCloseEnd ? 0 : minEnd);
                if (boundaryOverlap > 0)
                {
                    boundaryCoverage += boundaryOverlap / wallLen;
                }
            });
            // The threshold falls as the wall gets shorter: a width of 1000 gives 1 - 0.15 - 0.25
            // = 0.6, and a width of 600 gives 0.5. Coverage above the threshold receives the
            // SpaceBoundariesForRouting factor.
            double weightThreshold = (1 - (DISTANCE_MARGIN) / wallLen) - 0.25;
            if (boundaryCoverage > weightThreshold)
            {
                o.NearCellPreferWeight = MadObstacleType.SpaceBoundariesForRouting.GetNearCellPreferFactor();
            }
        }
    }
}

/*
 * Extension methods that turn a room's extruded 2D outline, the obstacles in its space and the
 * other rooms into routing geometry: cold-wall segments, open boundaries, door points and entry
 * points. GetColdWalls finds outline segments lying against Window and ColdWall obstacles, trims
 * them, fills gaps between them and returns them chained end to start, with one inward normal per
 * segment. GetRoomBoundaries subtracts those cold walls from the smoothed outline, then
 * GetOpenBoundaries removes segments beside Door obstacles, and each remaining boundary is tagged
 * with the rooms near its midpoint. GetEntryPoint combines these boundaries with door points from
 * GetInnerDoorsAndIntersections and picks one entry position, at random unless corridor or door
 * priority decides. Data moves between the methods as parallel lists whose indices must stay
 * aligned. Smaller helpers give bounding boxes, outline point tests, route-type flag checks and a
 * point at a fraction of the perimeter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Data.Parameter;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Extensions.Data.Numerics;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;

namespace BelviLix.AutoDesign.Models.Extensions.Data.Parameter
{
    using Enums = BelviLix.AutoDesign.Models.Enums;

    /// <summary>A room extensions.</summary>
    public static class RoomExtensions
    {
        /// <summary>An IRoom extension method that gets a bounding box 2d.</summary>
        /// <exception cref="InvalidOperationException">Thrown when the requested operation is invalid.</exception>
        /// <param name="room">The room to act on.</param>
        /// <param name="offset">The offset.</param>
        /// <returns>The bounding box 2d.</returns>
        public static List<IVector2<double>> GetBoundingBox2D(this IRoom room, double offset = 0.0)
        {
            // Only extrusion geometry is handled. Any other type, and an extrusion whose Data is
            // not IExtrusionGeometryData, reaches the exception below through the break.
            switch (room.Geometry.Type)
            {
                case Enums.GeometryType.Extrusion:
                    if (room.Geometry.Data is Interfaces.Data.Numerics.IExtrusionGeometryData extrusionData)
                    {
                        // Returns null instead of throwing when the extrusion has no outline. The
                        // offset is passed straight to the outline's own bounding-box routine.
                        return extrusionData.Outline?.GetBoundingBox(offset);
                    }

                    break;
            }

            // The "G" format writes the enum member's name, so the message names the unsupported
            // geometry type.
            throw new InvalidOperationException("Geometry type (" + room.Geometry.Type.ToString("G") + ") not supported");
        }

        /// <summary>An IRoom extension method that gets an outline.</summary>
        /// <param name="room">The room to act on.</param>
        /// <returns>The outline.</returns>
        public static IPolygon2 GetOutline(this IRoom room)
        {
            // Delegates to the geometry's outline, so IsPointInside and the inward-direction tests
            // in GetColdWalls all work against this polygon.
            return room.Geometry.GetOutline();
        }

        /// <summary>An IRoom extension method that query if 'pt' is point inside.</summary>
        /// <param name="room">The room to act on.</param>
        /// <param name="pt">   The point.</param>
        /// <returns>True if point inside, false if not.</returns>
        public static bool IsPointInside(this IRoom room, IVector2<double> pt)
        {
            // GetColdWalls calls this to decide which side of a boundary segment faces into the
            // room.
            return room.GetOutline().IsPointInside(pt);
        }

        /// <summary>An IRoom extension method that query if a given route type is restricted.</summary>
        /// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
        /// <param name="room">The room to act on.</param>
        /// <param name="rt">   The route type.</param>
        /// <returns>True if the route restricted, false if not.</returns>
        public static bool IsRestrictedRouteType(this IRoom room, Enums.RouteType rt)
        {
            // A null room is rejected before any property is read.
            if (room == null)
                throw new ArgumentNullException(nameof(room));

            // A room whose constraint is None restricts no route type, so the flag test is
            // skipped.
            if (room.RouteTypeConstrain == Enums.RouteType.None)
                return false;

            // HasFlag treats RouteTypeConstrain as a bit set and is true when every bit of rt is
            // also set in the constraint.
            return room.RouteTypeConstrain.HasFlag(rt);
        }

        /// <summary>
        /// A Vector2 extension method that gets split point.
        /// </summary>
        /// <param name="projectionPnt">     The projection point.</param>
        /// <param name="coldWall">          The cold wall.</param>
        /// <param name="distanceThreshold"> The distance threshold.</param>
        /// <returns>
        /// The split point.
        /// </returns>
        public static Vector2? GetSplitPoint(this Vector2 projectionPnt, LineSegment2 coldWall, double distanceThreshold)
        {
            // The wall endpoint nearer to the projected point is returned, but only if it is
            // farther away than the threshold; ties and near endpoints give null. Example:
            // distances 3 to Start and 7 to End with threshold 2 return Start; distances 1 and 7
            // return null, because the else-if needs dist2 < dist1. Callers in this class pass
            // twice their own distance threshold.
            var dist1 = projectionPnt.DistanceTo(coldWall.Start);
            var dist2 = projectionPnt.DistanceTo(coldWall.End);
            if (dist1 < dist2 && dist1 > distanceThreshold)
            {
                return coldWall.Start;
            }
            else if (dist2 < dist1 && dist2 > distanceThreshold)
            {
                return coldWall.End;
            }
            return null;
        }

        /// <summary>
        /// A Room extension method that gets open boundaries.
        /// </summary>
        /// <param name="room">              The room to act on.</param>
        /// <param name="obstacles">         The obstacles.</param>
        /// <param name="roomSegments">      The room segments.</param>
        /// <param name="distanceThreshold"> The distance threshold.</param>
        /// <returns>
        /// The open boundaries.
        /// </returns>
        public static List<LineSegment2> GetOpenBoundaries(this Room room, List<Obstacle> obstacles, List<LineSegment2> roomSegments, double distanceThreshold)
        {
            // Only obstacles of type Door are matched against the room segments here.
            var coldWalls = obstacles.Where(obstacle => obstacle.Type == Enums.ObstacleType.Door).ToList();
            // boundIndices collects the segments, whole or trimmed, that are subtracted from
            // roomSegments at the end. segmentIndices records which room segment indices are
            // already handled, so each room segment is processed at most once across all doors.
            var boundIndices = new List<LineSegment2>();
            var segmentIndices = new List<int>();
            var centroid = room.Geometry.ExtrusionData.Outline.GetCentroid();
            foreach (var coldWall in coldWalls)
            {
                // Each door is reduced to its two longest smoothed edges, its long faces; the
                // smoothing uses the same distance threshold.
                var coldWallSegs = coldWall.Geometry.ExtrusionData.Outline.GetSmoothLineSegments(distanceThreshold, true).GetTopNLongest(2);
                for (var i = 0; i < roomSegments.Count; i++)
                {
                    var segMidPointOfCurrentRoom = roomSegments[i].GetMidPoint();
                    foreach (var wallSeg in coldWallSegs)
                    {
                        var midPointOfWallSeg = wallSeg.GetMidPoint();
                        // A room segment is matched to a door face when the face lies within the
                        // threshold of the segment's midpoint.
                        var midPointDistance = wallSeg.GetEuclidianDistance(segMidPointOfCurrentRoom);
                        if (0 <= midPointDistance && midPointDistance <= distanceThreshold)
                        {
                            // A segment already handled for an earlier door is skipped; break
                            // moves on to the next room segment.
                            if (segmentIndices.Contains(i))
                            {
                                break;
                            }
                            // Projecting both ends of the room segment onto the door face shows
                            // whether the segment runs past the face at either end.
                            var startNearestPoint = wallSeg.NearestPointOnLine(roomSegments[i].Start);
                            var endNearestPoint = wallSeg.NearestPointOnLine(roomSegments[i].End);
                            Vector2? splitPoint = null;
                            Vector2? otherSplitPoint = null;
                            LineSegment2 newSegment = default;
                            // If the segment start projects off the door face, the face's nearer
                            // end becomes the split point (only if it lies more than twice the
                            // threshold from that projection), is moved back onto the room
                            // segment, and the piece from there to the segment End is kept.
                            // Example: room segment (0,0)-(10,0), face (6,0)-(9,0), threshold 1:
                            // the start projects to (0,0), GetSplitPoint returns (6,0) since 6 >
                            // 2, and the piece is (6,0)-(10,0).
                            if (!wallSeg.IsOnSegment(startNearestPoint, tolerance: 0.001))
                            {
                                splitPoint = startNearestPoint.GetSplitPoint(wallSeg, distanceThreshold * 2);
                                otherSplitPoint = roomSegments[i].End;
                                if (splitPoint != null)
                                {
                                    splitPoint = roomSegments[i].NearestPointOnLine(splitPoint.Value);
                                    newSegment = new LineSegment2(splitPoint, otherSplitPoint);
                                }
                            }
                            // The end side is tried only when the start side gave no split point,
                            // so at most one trimmed piece is made per room segment; this piece
                            // runs from the segment Start to the split point.
                            if (!wallSeg.IsOnSegment(endNearestPoint, tolerance: 0.001) && splitPoint == null)
                            {
                                splitPoint = endNearestPoint.GetSplitPoint(wallSeg, distanceThreshold * 2);
                                otherSplitPoint = roomSegments[i].Start;
                                if (splitPoint != null)
                                {
                                    splitPoint = roomSegments[i].NearestPointOnLine(splitPoint.Value);
                                    newSegment = new LineSegment2(otherSplitPoint, splitPoint);
                                }
                            }
                            // When a split point exists, the trimmed piece rather than the
                            // original segment is recorded for subtraction.
                            if (splitPoint != null)
                            {
                                boundIndices.Add(newSegment);
                                segmentIndices.Add(i);
                                break;
                            }
                            else
                            {
                                // With no split point the whole room segment is recorded, so it is
                                // removed from the result.
                                boundIndices.Add(roomSegments[i]);
                                segmentIndices.Add(i);
                            }
                            // Only the first door face within the threshold is handled for this
                            // room segment.
                            break;
                        }
                    }
                }
            }
            // Except is a set difference under LineSegmentComparer: a room segment is dropped only
            // when the comparer matches it to a recorded segment, and room segments the comparer
            // sees as equal collapse to one.
            return roomSegments.Except(boundIndices, new LineSegmentComparer()).ToList();
        }

        /// <summary>
        /// A Room extension method that gets inner doors and intersections.
        /// </summary>
        /// <param name="room">              The room to act on.</param>
        /// <param name="obstacles">         The obstacles.</param>
        /// <param name="distanceThreshold"> The distance threshold.</param>
        /// <param name="rooms">             The rooms.</param>
        /// <param name="connectRooms">      [out] The connect rooms.</param>
        /// <returns>
        /// The inner doors and intersections.
        /// </returns>
        public static List<RoutePoint> GetInnerDoorsAndIntersections(this Room room, List<Obstacle> obstacles, double distanceThreshold, List<Room> rooms, out List<string> connectRooms)
        {
            // Doors here are obstacles of type Extrusion whose Description contains "door" in any
            // letter case; a null Description throws at ToLower.
            var doors = obstacles.Where(obstacle => obstacle.Type == (Enums.ObstacleType.Extrusion) && obstacle.Description.ToLower().Contains("door")).ToList();
            var confineBoundary = room.Geometry.ExtrusionData.Outline;
            var result = new List<RoutePoint>();
            var obsDoors = new List<Obstacle>();
            // connectRooms gets exactly one entry, possibly null, for each route point added to
            // result and in the same order, so GetEntryPoint can index both lists with one value.
            connectRooms = new List<string>();
            foreach (var door in doors)
            {
                var doorConfine = door.Geometry.ExtrusionData.Outline;
                // Raw, unsmoothed edges are used here, and only the door's two longest ones.
                var longestWallSeg = doorConfine.GetLineSegments(true).GetTopNLongest(2);
                // The room's raw outline edges; the first edge near a door face decides where that
                // door's point goes.
                var confineBoundaries = confineBoundary.GetLineSegments(true);
                var checkIfInRoom = false;
                foreach (var confineboundary in confineBoundaries)
                {
                    foreach (var wallSeg in longestWallSeg)
                    {
                        var midPointOfWallSeg = wallSeg.GetMidPoint();
                        var dist = confineboundary.GetEuclidianDistance(midPointOfWallSeg);
                        // A door face whose midpoint lies within the threshold of this room edge
                        // places the door; the breaks below end both loops, so each door adds at
                        // most one point.
                        if (0 <= dist && dist <= distanceThreshold)
                        {
                            obsDoors.Add(door);
                            // The polygon overload names the room near the door's centroid, or
                            // null, searching with twice the threshold.
                            var roomName = GetConnectSpace(rooms, doorConfine, distanceThreshold*2);
                            connectRooms.Add(roomName);
                            var roomPoint = new RoutePoint();
                            var midPointOfCurrentWallSeg = wallSeg.GetMidPoint();
                            // A face midpoint lying on the room edge within 0.001 is used as it
                            // is; otherwise its nearest point on the edge is used, so the route
                            // point lies on the room edge or its line.
                            if (confineboundary.IsOnSegment(midPointOfCurrentWallSeg, tolerance: 0.001))
                            {
                                // The point is lifted to 3D at the room's extrusion ZOffset.
                                roomPoint.Position = midPointOfCurrentWallSeg.To3D(room.Geometry.ExtrusionData.ZOffset);
                            }
                            else
                            {
                                var poi = confineboundary.NearestPointOnLine(midPointOfCurrentWallSeg);
                                roomPoint.Position = poi.To3D(room.Geometry.ExtrusionData.ZOffset);
                            }
                            
                            result.Add(roomPoint);
                            // The flag makes the outer loop over room edges stop once this door is
                            // placed.
                            checkIfInRoom = true;
                            break;
                        }
                    }
                    if (checkIfInRoom)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gets connect space.
        /// </summary>
        /// <param name="rooms">             The rooms.</param>
        /// <param name="openBoundary">      The open boundary.</param>
        /// <param name="distanceThreshold"> The distance threshold.</param>
        /// <returns>
        /// The connect space.
        /// </returns>
        public static List<string> GetConnectSpace(List<Room> rooms, LineSegment2 openBoundary, double distanceThreshold)
        {
            // Only the boundary's midpoint is tested against the rooms' raw outline edges.
            var bPoint = openBoundary.GetMidPoint();
            var roomNames = new List<string>();
            foreach (var room in rooms)
            {
                foreach (var confinedBoundary in room.Geometry.ExtrusionData.Outline.GetLineSegments(true))
                {
                    var dist = confinedBoundary.GetEuclidianDistance(bPoint);
                    if (0 <= dist && dist <= distanceThreshold)
                    {
                        // A room is added once for each of its outline edges within the threshold,
                        // so one description can appear several times; the list is empty when no
                        // room is close.
                        roomNames.Add(room.Description);
                    }
                }
            }
            return roomNames;
        }

        /// <summary>
        /// Gets connect space.
        /// </summary>
        /// <param name="rooms">             The rooms.</param>
        /// <param name="door">              The door.</param>
        /// <param name="distanceThreshold"> The distance threshold.</param>
        /// <returns>
        /// The connect space.
        /// </returns>
        public static string GetConnectSpace(List<Room> rooms, Polygon2 door, double distanceThreshold)
        {
            // The door's centroid is tested against every room's raw outline edges.
            var doorCentroid = door.GetCentroid();
            string roomName = null;
            foreach (var room in rooms)
            {
                foreach (var confinedBoundary in room.Geometry.ExtrusionData.Outline.GetLineSegments(true))
                {
                    var dist = confinedBoundary.GetEuclidianDistance(doorCentroid);
                    if (0 <= dist && dist <= distanceThreshold)
                    {
                        roomName = room.Description;
                        // break leaves only this room's edge loop; the room loop continues, so
                        // when several rooms are close the last one in the list wins, and null is
                        // returned when none is.
                        break;
                    }
                }
            }
            return roomName;
        }

        /// <summary>
        /// A Room extension method that gets cold walls.
        /// </summary>
        /// <param name="room">              The room to act on.</param>
        /// <param name="obstacles">         The obstacles.</param>
        /// <param name="distanceThreshold"> The distance threshold.</param>
        /// <param name="coldWalls">         [out] The cold walls.</param>
        /// <param name="inWardDirections">  [out] The inward directions.</param>
        /// <returns>
        /// The cold walls.
        /// </returns>
        public static List<LineSegment2> GetColdWalls(this Room room, List<Obstacle> obstacles, 
            double distanceThreshold, out List<Obstacle> coldWalls, out List<Vector2> inWardDirections)
        {
            // Only Window and ColdWall obstacles are used to find cold walls.
            var notConnect = obstacles.Where(obstacle => obstacle.Type == (Enums.ObstacleType.Window) || obstacle.Type == Enums.ObstacleType.ColdWall).ToList();
            // boundaries holds the cold segments found, whole or trimmed, and coldBoundaryIndices
            // the outline index of each; inWardDirections is a third list kept parallel to them.
            var boundaries = new List<LineSegment2>();
            var coldBoundaryIndices = new List<int>();
            coldWalls = new List<Obstacle>();
            // outFlag holds indices into notConnect of obstacles already added to coldWalls, so no
            // obstacle is added twice.
            var outFlag = new List<int>();
            var outWindows = new List<Obstacle>();
            inWardDirections = new List<Vector2>();
            var confineBoundary = room.Geometry.ExtrusionData.Outline;
            var centroid = confineBoundary.GetCentroid();
            // Maps each outline index j to one entry per obstacle, in notConnect order: the
            // smallest rounded gap seen between that obstacle and boundary j. The position of an
            // entry therefore equals the obstacle index, which the gap-filling code relies on.
            var boundaryMinsDictionary = new Dictionary<int, List<double>>();
            // All matching below uses the smoothed room outline, and every index j or inCount
            // refers to this list.
            var outerBoundaries = confineBoundary.GetSmoothLineSegments(distanceThreshold, true);
            for (var i = 0; i < notConnect.Count; i++)
            {
                var windowConfine = notConnect[i].Geometry.ExtrusionData.Outline;
                // Each obstacle is represented by its two longest smoothed edges.
                var longestWindSegsOfCurrWindow = windowConfine.GetSmoothLineSegments(distanceThreshold, true).GetTopNLongest(2);
                var isWindowConnected = false;
                for (var j = 0; j < outerBoundaries.Count; j++)
                {
                    var confBoundary = outerBoundaries[j];
                    var midPointOfConfineBoundary = confBoundary.GetMidPoint();
                    // Stays positive infinity when the obstacle yields no edges.
                    double currentMin = double.PositiveInfinity;
                    foreach (var windLongestWallSeg in longestWindSegsOfCurrWindow)
                    {
                        var wallMidPoint = windLongestWallSeg.GetMidPoint();
                        // The smaller of two measures counts: boundary to face midpoint and face
                        // to boundary midpoint. Math.Round rounds to whole units with
                        // midpoint-to-even, so 0.4 becomes 0 and 2.5 becomes 2 before the
                        // threshold test.
                        var songestVal = System.Math.Min(System.Math.Round(confBoundary.GetEuclidianDistance(wallMidPoint)),
                                                         System.Math.Round(windLongestWallSeg.GetEuclidianDistance(midPointOfConfineBoundary)));
                        if (songestVal < currentMin)
                        {
                            currentMin = songestVal;
                        }
                        // The distance between the projections of the boundary's two ends onto the
                        // face is the length the boundary shares with the face; it must exceed the
                        // threshold, so a boundary that only meets a face near a corner is not
                        // marked cold.
                        var startToEnd = System.Math.Round(windLongestWallSeg.NearestPointOnLine(confBoundary.Start).DistanceTo(
                                                    windLongestWallSeg.NearestPointOnLine(confBoundary.End)));
                        // Example: threshold 1, gap rounding to 0 and a boundary running 4 units
                        // along a face give overlap 4 > 1, so the boundary is cold.
                        if (0 <= songestVal && songestVal <= distanceThreshold && startToEnd > distanceThreshold)
                        {
                            // A boundary already marked by an earlier obstacle is not trimmed or
                            // added again, but this obstacle is still recorded below.
                            if (!coldBoundaryIndices.Contains(j))
                            {
                                var currPtToPt = windLongestWallSeg.NearestPointOnLine(confBoundary.Start);
                                var endPtToPt = windLongestWallSeg.NearestPointOnLine(confBoundary.End);
                                Vector2? splitPoint = null;
                                Vector2? otherSplitPoint = null;
                                LineSegment2 newSegment = default;
                                // Same trimming as GetOpenBoundaries: start side first, end side
                                // only when no split point arose, with twice the threshold as
                                // split distance.
                                if (!windLongestWallSeg.IsOnSegment(currPtToPt, tolerance: 0.001))
                                {
                                    splitPoint = currPtToPt.GetSplitPoint(windLongestWallSeg, distanceThreshold * 2);
                                    otherSplitPoint = outerBoundaries[j].End;
                                    if (splitPoint != null)
                                    {
                                        splitPoint = outerBoundaries[j].NearestPointOnLine(splitPoint.Value);
                                        newSegment = new LineSegment2(splitPoint, otherSplitPoint);
                                    }
                                }
                                if (!windLongestWallSeg.IsOnSegment(endPtToPt, tolerance: 0.001) && splitPoint == null)
                                {
                                    splitPoint = endPtToPt.GetSplitPoint(windLongestWallSeg, distanceThreshold * 2);
                                    otherSplitPoint = outerBoundaries[j].Start;
                                    if (splitPoint != null)
                                    {
                                        splitPoint = outerBoundaries[j].NearestPointOnLine(splitPoint.Value);
                                        newSegment = new LineSegment2(otherSplitPoint, splitPoint);
                                    }
                                }
                                if (splitPoint != null)
                                {
                                    boundaries.Add(newSegment);
                                    coldBoundaryIndices.Add(j);
                                    // The clockwise perpendicular is flipped when a step along it
                                    // from the boundary midpoint leaves the room, so the stored
                                    // direction points inward. The test uses the full boundary's
                                    // midpoint even when the segment was trimmed.
                                    var inwardDirection = newSegment.Direction.PerpendicularClockwise();

                                    if (!IsPointInside(room, inwardDirection.Add(midPointOfConfineBoundary)))
                                    {
                                        inwardDirection = inwardDirection.Negate();
                                    }
                                    inWardDirections.Add(inwardDirection);
                                }
                                else
                                {
                                    // No split point, so the whole outline segment is recorded as
                                    // cold.
                                    boundaries.Add(outerBoundaries[j]);
                                    coldBoundaryIndices.Add(j);
                                    var inwardDirection = outerBoundaries[j].Direction.PerpendicularClockwise();
                                    if (!IsPointInside(room, inwardDirection.Add(midPointOfConfineBoundary)))
                                    {
                                        inwardDirection = inwardDirection.Negate();
                                    }
                                    inWardDirections.Add(inwardDirection);
                                }
                            }
                            // Each obstacle is added to coldWalls once, at the first boundary it
                            // matches.
                            if (!isWindowConnected)
                            {
                                coldWalls.Add(notConnect[i]);
                                outFlag.Add(i);
                            }
                            isWindowConnected = true;
                            // Remaining faces of this obstacle are skipped for boundary j, so
                            // currentMin covers only the faces examined before the match.
                            break;
                        }
                    }
                    // Every obstacle and boundary pair appends one entry, matched or not, keeping
                    // entry positions equal to obstacle indices.
                    if (boundaryMinsDictionary.ContainsKey(j))
                    {
                        boundaryMinsDictionary[j].Add(currentMin);
                    }
                    else
                    {
                        boundaryMinsDictionary.Add(j, new List<double> { currentMin });
                    }
                }
            }
            var numberOfBoundariesColdIndicies = coldBoundaryIndices.Count;
            var numberOfOuterBoundaries = outerBoundaries.Count;
            var currentBoundaries = new List<LineSegment2>();
            var currentColdIndices = new List<int>();
            var currentinWard = new List<Vector2>();
            var minRoomSegWallDistances = new List<double>();
            foreach (var minDistancesRoomToColdWalls in boundaryMinsDictionary)
            {
                // The smallest gap from each boundary to any obstacle; later code reads position k
                // of this list as boundary k.
                var minRoomSegWallDistance = minDistancesRoomToColdWalls.Value.Min();
                minRoomSegWallDistances.Add(minRoomSegWallDistance);
            }
            // Gap filling runs only when more than one but not all boundaries are cold; otherwise
            // the lists pass through unchanged.
            if (boundaries.Count > 1 && boundaries.Count < outerBoundaries.Count)
            {
                //if the boundaries are not connected then compute the distance of each cold boundary to the room segments
                // and append them accordingly
                var list1 = coldBoundaryIndices
                                     .Zip(boundaries, (index, polygon) => new { Index = index, Polygon = polygon })
                                     .OrderBy(item => item.Index)
                                     .ToList();
                // Sorting by outline index puts the boundaries in outline order.
                boundaries = list1.Select(item => item.Polygon).ToList();
                var list2 = coldBoundaryIndices
                                     .Zip(inWardDirections, (index, vector) => new { Index = index, inWardDirection = vector })
                                     .OrderBy(item => item.Index)
                                     .ToList();
                // Indices and inward directions are sorted the same way, so all three lists stay
                // parallel.
                coldBoundaryIndices = list1.Select(item => item.Index).ToList();
                inWardDirections = list2.Select(item => item.inWardDirection).ToList();
                var segmentCount = boundaries.Count;
                // currentBoundaries, currentColdIndices and currentinWard are the rebuilt parallel
                // result, seeded with the first sorted cold segment.
                currentBoundaries.Add(boundaries[0]);
                currentColdIndices.Add(coldBoundaryIndices[0]);
                currentinWard.Add(inWardDirections[0]);
                // i runs up to segmentCount so the last pair wraps back to the first segment
                // through i % segmentCount; on that final pass several branches only replace
                // entries instead of appending.
                for (int i = 1; i <= segmentCount; i++)
                {
                    var current = boundaries[i % segmentCount];
                    var previous = boundaries[i - 1];
                    var currId = coldBoundaryIndices[i % segmentCount];
                    var prevId = coldBoundaryIndices[i - 1];
                    // Segments whose ends meet already connect; otherwise the gap between them has
                    // to be closed.
                    if (!current.Start.Equals(previous.End))
                    {
                        // Neighbouring outline indices, including the wrap from the last index to
                        // 0, mean the gap comes from trimming at their shared corner.
                        if (currId - prevId == 1 || (currId == 0 && prevId == outerBoundaries.Count - 1))
                        {
                            // start and end are the untrimmed outline ends at that corner;
                            // comparing them with the trimmed ends shows which side was cut.
                            var start = outerBoundaries[prevId].End;
                            var end = outerBoundaries[currId].Start;
                            // Current is untrimmed at its start, so the previous segment was cut
                            // short: it is swapped in place for its full outline segment, whose
                            // inward direction stays valid, and current replaces any earlier copy
                            // of itself.
                            if (current.Start.Equals(start))
                            {
                                var pos = currentColdIndices.IndexOf(prevId);
                                currentBoundaries.RemoveAt(pos);
                                currentBoundaries.Insert(pos, outerBoundaries[prevId]);
                                if (currentColdIndices.Contains(currId))
                                {
                                    var pos2 = currentColdIndices.IndexOf(currId);
                                    currentBoundaries.RemoveAt(pos2);
                                    currentinWard.RemoveAt(pos2);
                                    currentColdIndices.RemoveAt(pos2);
                                }
                                currentBoundaries.Add(current);
                                currentColdIndices.Add(currId);
                                currentinWard.Add(inWardDirections[i % segmentCount]);
                            }
                            else if (end.Equals(previous.End))
                            {
                                // Previous reaches the corner, so current was cut at its start;
                                // the full outline segment is added if its index is not yet
                                // present.
                                if (!currentColdIndices.Contains(currId))
                                {
                                    currentBoundaries.Add(outerBoundaries[currId]);
                                    currentColdIndices.Add(currId);
                                    currentinWard.Add(inWardDirections[i % segmentCount]);
                                }
                            }
                            else if (end.Equals(start))
                            {
                                // Both segments were cut although their outline segments meet, so
                                // both are restored to full length.
                                var pos = currentColdIndices.IndexOf(prevId);
                                currentBoundaries.RemoveAt(pos);
                                currentBoundaries.Insert(pos, outerBoundaries[prevId]);
                                if (!currentColdIndices.Contains(currId))
                                {
                                    currentBoundaries.Add(outerBoundaries[currId]);
                                    currentColdIndices.Add(currId);
                                    currentinWard.Add(inWardDirections[i % segmentCount]);
                                }
                            }
                            else
                            {
                                // No corner match: current is kept as trimmed, replacing any
                                // earlier entry for its index; the wrap pass (i == segmentCount)
                                // changes nothing here.
                                if (currentColdIndices.Contains(currId) && i < segmentCount)
                                {
                                    var pos = currentColdIndices.IndexOf(currId);
                                    currentBoundaries.RemoveAt(pos);
                                    currentinWard.RemoveAt(pos);
                                    currentColdIndices.RemoveAt(pos);
                                }
                                if (i < segmentCount)
                                {
                                    currentBoundaries.Add(current);
                                    currentColdIndices.Add(currId);
                                    currentinWard.Add(inWardDirections[i % segmentCount]);
                                }
                            }
                        }
                        else
                        {
                            // Boundary indices are sorted by descending minimum gap, so the first
                            // one that is not cold is the non-cold boundary farthest from every
                            // obstacle; FirstOrDefault gives 0 when every boundary is cold.
                            var indices = Enumerable.Range(0, minRoomSegWallDistances.Count).ToList();
                            indices.Sort((i1, i2) => minRoomSegWallDistances[i2].CompareTo(minRoomSegWallDistances[i1]));
                            var closestColdIndexUnconnectedWale = indices.FirstOrDefault(item => !coldBoundaryIndices.Contains(item));
                            var count = currentBoundaries.Count;
                            // If that farthest boundary lies between the two cold segments, the
                            // gap is filled the other way around the outline, walking indices down
                            // from the last; otherwise the indices between them are filled
                            // directly.
                            if (prevId < closestColdIndexUnconnectedWale && closestColdIndexUnconnectedWale < currId)
                            {
                                for (int inCount = outerBoundaries.Count-1; inCount >= 0; inCount--)
                                {
                                    // On the wrap-around side, indices below prevId are added only
                                    // when they are also below the first cold index.
                                    if (inCount < prevId && !currentColdIndices.Contains(inCount))
                                    {
                                        if (inCount >= coldBoundaryIndices[0])
                                        {
                                            continue;
                                        }
                                    }
                                    else if (inCount > currId && !currentColdIndices.Contains(inCount))
                                    {
                                        // Indices above currId are skipped while the walk has not
                                        // reached its last pairs and they do not exceed the last
                                        // cold index.
                                        if (i < segmentCount - 1)
                                        {
                                            var lastIndex = coldBoundaryIndices[segmentCount - 1];
                                            if (inCount <= lastIndex)
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                    else if (inCount == currId && !currentColdIndices.Contains(inCount))
                                    {
                                        // Current is kept in its trimmed form when the next
                                        // outline segment starts at its end; otherwise its full
                                        // outline segment is added below.
                                        if (outerBoundaries[(inCount + 1) % outerBoundaries.Count].Start.Equals(current.End))
                                        {
                                            currentBoundaries.Add(current);
                                            currentColdIndices.Add(currId);
                                            currentinWard.Add(inWardDirections[i % segmentCount]);
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        // Indices already present, prevId itself and the indices
                                        // between prevId and currId are skipped.
                                        continue;
                                    }
                                    // Filling segments get the same inward-direction test as the
                                    // cold segments found earlier.
                                    var inwardDirection = outerBoundaries[inCount].Direction.PerpendicularClockwise();
                                    var midPointOfConfineBoundary = outerBoundaries[inCount].GetMidPoint();
                                    if (!IsPointInside(room, inwardDirection.Add(midPointOfConfineBoundary)))
                                    {
                                        inwardDirection = inwardDirection.Negate();
                                    }
                                    currentBoundaries.Add(outerBoundaries[inCount]);
                                    currentColdIndices.Add(inCount);
                                    currentinWard.Add(inwardDirection);
                                    // The obstacle with the largest entry for this boundary is
                                    // added to coldWalls once; entries follow obstacle order, so
                                    // the list position is the notConnect index.
                                    var valueOfInt = boundaryMinsDictionary[inCount].Max();
                                    var indexOfIntThatIsMax = boundaryMinsDictionary[inCount].IndexOf(valueOfInt);
                                    if (!outFlag.Contains(indexOfIntThatIsMax))
                                    {
                                        outFlag.Add(indexOfIntThatIsMax);
                                        coldWalls.Add(notConnect[indexOfIntThatIsMax]);
                                    }
                                }
                            }
                            else
                            {
                                // Direct fill: every index from currId down to prevId + 1 not yet
                                // present gets its full outline segment.
                                for (int inCount = currId; inCount > prevId; inCount--)
                                {
                                    if (!currentColdIndices.Contains(inCount))
                                    {
                                        var inwardDirection = outerBoundaries[inCount].Direction.PerpendicularClockwise();
                                        var midPointOfConfineBoundary = outerBoundaries[inCount].GetMidPoint();
                                        if (!IsPointInside(room, inwardDirection.Add(midPointOfConfineBoundary)))
                                        {
                                            inwardDirection = inwardDirection.Negate();
                                        }
                                        currentBoundaries.Add(outerBoundaries[inCount]);
                                        currentColdIndices.Add(inCount);
                                        currentinWard.Add(inwardDirection);
                                        var valueOfInt = boundaryMinsDictionary[inCount].Max();
                                        var indexOfIntThatIsMax = boundaryMinsDictionary[inCount].IndexOf(valueOfInt);
                                        if (!outFlag.Contains(indexOfIntThatIsMax))
                                        {
                                            outFlag.Add(indexOfIntThatIsMax);
                                            coldWalls.Add(notConnect[indexOfIntThatIsMax]);
                                        }
                                    }
                                }
                            }
                        }
                        
                    }
                    else
                    {
                        // Touching segments: current replaces any earlier copy of itself. The
                        // non-short-circuit & evaluates both operands but gives the same result as
                        // &&.
                        if (currentColdIndices.Contains(currId) & i < segmentCount)
                        {
                            var pos = currentColdIndices.IndexOf(currId);
                            currentBoundaries.RemoveAt(pos);
                            currentinWard.RemoveAt(pos);
                            currentColdIndices.RemoveAt(pos);
                        }
                        if (i < segmentCount)
                        {
                            currentBoundaries.Add(current);
                            currentColdIndices.Add(currId);
                            currentinWard.Add(inWardDirections[i % segmentCount]);
                        }
                        continue;
                    }
                    
                }
                // A final sort by outline index; boundaries and directions are zipped with the
                // same index list, so they stay aligned.
                currentBoundaries = currentColdIndices
                                     .Zip(currentBoundaries, (index, polygon) => new { Index = index, Polygon = polygon })
                                     .OrderBy(item => item.Index)
                                     .Select(item => item.Polygon)
                                     .ToList();
                var listCurrP = currentColdIndices
                                     .Zip(currentinWard, (index, vector) => new { Index = index, inWardDirection = vector })
                                     .OrderBy(item => item.Index)
                                     .ToList();
                currentColdIndices = listCurrP.Select(item => item.Index).ToList();
                inWardDirections = listCurrP.Select(item => item.inWardDirection).ToList();
            }
            else
            {
                // Lists pass through unchanged; inWardDirections keeps discovery order, which
                // matches boundaries.
                currentBoundaries = boundaries;
                currentColdIndices = coldBoundaryIndices;
            }
            // The cold segments are chained: start with the first, then repeatedly prepend a
            // segment that ends where the chain starts or append one that starts where it ends,
            // comparing endpoints with Equals.
            if (currentBoundaries.Count > 1)
            {
                var orderedBoundaries = new List<LineSegment2> { currentBoundaries[0] };
                var orderedinWard = new List<Vector2> { inWardDirections[0] };
                var numCoBoundaries = currentBoundaries.Count;
                currentBoundaries.RemoveAt(0);
                inWardDirections.RemoveAt(0);
                var flag = true;
                while (flag)
                {
                    for (var i = 0; i < currentBoundaries.Count; i++)
                    {
                        if (currentBoundaries[i].End.Equals(orderedBoundaries.First().Start))
                        {
                            orderedBoundaries.Insert(0, currentBoundaries[i]);
                            orderedinWard.Insert(0, inWardDirections[i]);
                            currentBoundaries.RemoveAt(i);
                            inWardDirections.RemoveAt(i);
                            break;
                        }
                        else if (currentBoundaries[i].Start.Equals(orderedBoundaries.Last().End))
                        {
                            orderedBoundaries.Add(currentBoundaries[i]);
                            orderedinWard.Add(inWardDirections[i]);
                            currentBoundaries.RemoveAt(i);
                            inWardDirections.RemoveAt(i);
                            break;
                        }
                        else if (i == currentBoundaries.Count - 1)
                        {
                            // A full pass with no link ends the loop, and segments that never link
                            // to the chain are left out of the result.
                            flag = false;
                        }
                    }
                    // Also stops once every segment is in the chain.
                    if (orderedBoundaries.Count == numCoBoundaries)
                    {
                        flag = false;
                    }
                }
                //order the cold walls before returning
                currentBoundaries = orderedBoundaries;
                // inWardDirections is an out parameter, so the caller receives the chained order,
                // one direction per returned segment.
                inWardDirections = orderedinWard;

            }
            // Empty when no obstacle lies against the outline.
            return currentBoundaries;
        }

        /// <summary>
        /// A Room extension method that gets entry point on boundary.
        /// </summary>
        /// <param name="room">      The room to act on.</param>
        /// <param name="r">         A double to process.</param>
        /// <param name="coldWalls"> The cold walls.</param>
        /// <param name="obstacles"> The obstacles.</param>
        /// <returns>
        /// The entry point on boundary.
        /// </returns>
        public static RoutePoint GetEntryPointOnBoundary(this Room room, double r,
             List<Obstacle> coldWalls = null,
             List<IObstacle> obstacles = null)
        {
            // r is a fraction of the walked perimeter and is clamped to the range 0 to 1.
            if (r < 0)
                r = 0;

            if (r > 1)
                r = 1;

            var result = new RoutePoint();
            // Repeated vertices are dropped; edges run from each vertex to the next, wrapping from
            // the last to the first.
            var pts = room.Geometry.ExtrusionData.Outline.Vertices.Distinct().ToList();
            var pointsToRemove = new List<int>();
            if (coldWalls != null && coldWalls.Count > 0)
            {
                foreach (var coldWall in coldWalls)
                {
                    // Each cold wall is located by the midpoint of its first two outline vertices,
                    // and the room vertex nearest that point is marked, so the edge starting there
                    // is skipped. Each cold wall outline needs at least two vertices, and First
                    // throws when the room has none.
                    var bPoint = (coldWall.Geometry.ExtrusionData.Outline.Vertices[0]) / 2 + (coldWall.Geometry.ExtrusionData.Outline.Vertices[1]) / 2;
                    pointsToRemove.Add((pts.Select((p, i) => new { Index = i, Distance = p.DistanceTo(bPoint) })
                                            .OrderBy(elem => elem.Distance).First()).Index);
                }
            }
            double totalLength = 0;
            for (int i = 0; i < pts.Count; i++)
            {

                if (!pointsToRemove.Contains(i))
                {
                    // Only edges whose start vertex is not marked add to the total length.
                    totalLength += (pts[(i + 1) % pts.Count] - pts[i]).Length;
                }
            }
            // Example: a 10 by 10 square with no cold walls has total 40; r = 0.3 gives target 12,
            // the first edge uses 10, and the point lands 2 units along the second edge.
            double targetLength = r * totalLength;
            double currentLength = 0;
            for (int i = 0; i < pts.Count; i++)
            {
                
                if (!pointsToRemove.Contains(i))
                {
                    var dir = pts[(i + 1) % pts.Count] - pts[i];
                    double segmentLength = dir.Length;
                    Vector2 unitDir = dir.Normalize();

                    // The strict test means r = 1 never lands on an edge, so Position keeps the
                    // new RoutePoint's value; skipped edges add no length, so the walk passes over
                    // them.
                    if (targetLength < currentLength + segmentLength)
                    {
                        // The point is placed at Z = 0 here, not at the room's ZOffset.
                        result.Position = (pts[i] + unitDir * (targetLength - currentLength)).To3D(0);
                        break;
                    }
                    currentLength += segmentLength;
                }
            }
            return result;
        }

        /// <summary>
        /// A Room extension method that gets entry point.
        /// </summary>
        /// <param name="room">                      The room to act on.</param>
        /// <param name="space">                     The space.</param>
        /// <param name="distanceThreshold">         The distance threshold.</param>
        /// <param name="openBoundaries">            [out] The open boundaries.</param>
        /// <param name="prioritizeCorridor">        True to prioritize corridor.</param>
        /// <param name="prioritizeDoor">            True to prioritize door.</param>
        /// <param name="allowRestrictedConnection"> True to allow a connection to a restricted room.</param>
        /// <param name="isMidPoint">                True if is mid point, false if not.</param>
        /// <param name="coldWalls">                 The cold walls.</param>
        /// <returns>
        /// The entry point.
        /// </returns>
        public static RoutePoint GetEntryPoint(this Room room, ISpace space, double distanceThreshold,
        out List<LineSegment2> openBoundaries, bool prioritizeCorridor = false, bool prioritizeDoor = true,
        bool allowRestrictedConnection = false, bool isMidPoint = true, List<LineSegment2> coldWalls = null)
        {
            // The cast gives null for any ISpace that is not a Space.
            space = space as Space;
            // Only obstacles of the concrete type Obstacle take part.
            var obstacles = space.Obstacles.OfType<Obstacle>().ToList();
            RoutePoint result = new RoutePoint();
            // The room itself is excluded by Id, so its own outline is never named as a connected
            // room.
            var otherRooms = space.Rooms.ToList().Select(r => r as Room).Where(r => r.Id != room.Id).ToList();
            // innerDoors and doorNames are parallel, one name per door point.
            var innerDoors = room.GetInnerDoorsAndIntersections(obstacles, distanceThreshold, otherRooms, out var doorNames);
            // openBoundaries and roomNames are parallel too, with a list of names per boundary;
            // when coldWalls is null they are computed inside.
            openBoundaries = room.GetRoomBoundaries(obstacles, distanceThreshold, otherRooms, out var roomNames, coldWalls);

            var rand = new Random();
            // A door is chosen when doors exist and either there is no open boundary,
            // prioritizeDoor is set, or a coin flip (Next(2) == 0) picks it.
            if ((innerDoors.Count != 0 && openBoundaries.Count != 0 &&
                (prioritizeDoor || rand.Next(2) == 0)) || (innerDoors.Count != 0 && openBoundaries.Count == 0))
            {
                var selectedIdx = 0;
                if (prioritizeCorridor)
                {
                    // Corridor matching is an exact, case-sensitive comparison with the connected
                    // room's description.
                    if (doorNames.Contains("Corridor"))
                    {
                        selectedIdx = doorNames.IndexOf("Corridor");
                    }
                    else if (roomNames.Any(innerList => innerList.Contains("Corridor")))
                    {
                        // No door leads to a corridor but an open boundary does, so the boundary
                        // path is taken; roomNames is non-empty here, so openBoundaries is too.
                        goto openBounds;
                    }
                    else if (innerDoors.Count != 1)
                    {
                        // With exactly one door, index 0 is used without any restriction check.
                        selectedIdx = rand.Next(innerDoors.Count);
                        if (!allowRestrictedConnection)
                        {
                            var restrictedIndex = new List<int>();
                            for (int i = 0; i < doorNames.Count; i++)
                            {
                                if (doorNames[i] == "Restricted")
                                {
                                    restrictedIndex.Add(i);
                                }
                            }
                            if (restrictedIndex.Count != 0)
                            {
                                // Redraws until a door not named "Restricted" is hit, and only
                                // when such a door exists, so the loop can end; null names count
                                // as not restricted.
                                if (doorNames.Any(o => o != "Restricted"))
                                {
                                    while (restrictedIndex.Contains(selectedIdx))
                                    {
                                        selectedIdx = rand.Next(innerDoors.Count);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (innerDoors.Count != 1)
                {
                    // Same random choice and Restricted redraw as above, without corridor
                    // preference.
                    selectedIdx = rand.Next(innerDoors.Count);
                    if (!allowRestrictedConnection)
                    {
                        var restrictedIndex = new List<int>();
                        for (int i = 0; i < doorNames.Count; i++)
                        {
                            if (doorNames[i] == "Restricted")
                            {
                                restrictedIndex.Add(i);
                            }
                        }
                        if (restrictedIndex.Count != 0)
                        {
                            if (doorNames.Any(o => o != "Restricted"))
                            {
                                while (restrictedIndex.Contains(selectedIdx))
                                {
                                    selectedIdx = rand.Next(innerDoors.Count);
                                }
                            }
                        }
                    }
                }
                // selectedIdx is always a valid index: 0 or a draw below innerDoors.Count.
                result = innerDoors[selectedIdx];
                return result;
            }
            else if (openBoundaries.Count != 0)
            {
                // No door qualifies but open boundaries exist, so one of them gives the entry
                // point.
                goto openBounds;
            }
            else
            {
                // Neither doors nor open boundaries: the new RoutePoint is returned without a
                // position being set.
                return result;
            }
            openBounds:
            int id = 0;
            // Select open boundary intersection index (based on priority)
            if (prioritizeCorridor)
            {
                // The first boundary whose connected rooms include one named "Corridor" is chosen.
                if (roomNames.Any(innerList => innerList.Contains("Corridor")))
                {
                    id = roomNames.FindIndex(innerList => innerList.Contains("Corridor"));
                }
                else if (openBoundaries.Count != 1)
                {
                    // Without a corridor, any boundary may be drawn.
                    id = rand.Next(openBoundaries.Count);
                }
            }
            else if (openBoundaries.Count != 1)
            {
                id = rand.Next(openBoundaries.Count);
            }
            // id stays 0 when only one boundary exists.
            var temp = openBoundaries[id];
            var pt = new Vector2();

            // isMidPoint picks the boundary midpoint; otherwise a random point on the boundary is
            // used.
            if (isMidPoint)
            {
                pt = temp.GetMidPoint();
            }
            else
            {
                pt = temp.GetRandomPointOnLine();
            }
            
            // Unlike GetEntryPointOnBoundary, the point is lifted to the room's ZOffset.
            result.Position = pt.To3D(room.Geometry.ExtrusionData.ZOffset);
            return result;
        }


        /// <summary>
        /// Gets room boundaries.
        /// </summary>
        /// <param name="room">                 The room.</param>
        /// <param name="obstacles">            The obstacles.</param>
        /// <param name="distanceThreshold">    The distance threshold.</param>
        /// <param name="rooms">                The rooms.</param>
        /// <param name="connectedRoomtoRooms"> [out] The connected roomto rooms.</param>
        /// <param name="coldWalls">            The cold walls.</param>
        /// <returns>
        /// The room boundaries.
        /// </returns>
        public static List<LineSegment2> GetRoomBoundaries(this Room room, List<Obstacle> obstacles, double distanceThreshold, List<Room> rooms, out List<List<string>> connectedRoomtoRooms,List<LineSegment2> coldWalls = null)
        {
            // One list of room names per returned boundary, in the same order.
            connectedRoomtoRooms = new List<List<string>>();
            var confine_boundary = room.Geometry.ExtrusionData.Outline;
            // Cold walls are computed only when the caller passes none; the obstacles and inward
            // directions from that call are discarded.
            if (coldWalls==null)
            {
                coldWalls = room.GetColdWalls(obstacles, distanceThreshold, out var coldWindsWall, out var inWardCoWa);
            }
            var confinedWallSegs = confine_boundary.GetSmoothLineSegments(distanceThreshold, true);
            // Except under the comparer drops outline segments equal to a cold wall; a trimmed
            // cold wall matches no outline segment, so its outline segment stays for the step
            // below.
            var oepnBoundaries = confinedWallSegs.Except(coldWalls, new LineSegmentComparer()).ToList();
            var resultsOfOpen = oepnBoundaries.ToList();
            for (int i = 0; i < oepnBoundaries.Count; i++)
            {
                foreach (var coldWall in coldWalls)
                {
                    // A segment sharing its Start with a cold wall's Start, or its End with a cold
                    // wall's End, holds a trimmed cold wall and is replaced by the leftover piece.
                    // Example: outline segment (0,0)-(10,0) with cold wall (0,0)-(6,0) becomes
                    // (6,0)-(10,0).
                    if (oepnBoundaries[i].Start.Equals(coldWall.Start) || oepnBoundaries[i].End.Equals(coldWall.End))
                    {
                        if (oepnBoundaries[i].Start.Equals(coldWall.Start))
                        {
                            resultsOfOpen[i] = new LineSegment2(coldWall.End, oepnBoundaries[i].End);
                        }
                        else
                        {
                            resultsOfOpen[i] = new LineSegment2(oepnBoundaries[i].Start, coldWall.Start);
                        }
                        // Only the first matching cold wall trims each segment.
                        break;
                    }
                }
            }

            //------------------------------------- get connected rooms--------

            resultsOfOpen = room.GetOpenBoundaries(obstacles, resultsOfOpen, distanceThreshold);
            // Each remaining boundary is tagged with the rooms within twice the threshold of its
            // midpoint.
            foreach (var boundary in resultsOfOpen)
            {
                var names = GetConnectSpace(rooms, boundary, distanceThreshold*2);
                connectedRoomtoRooms.Add(names);
            }
            return resultsOfOpen;
        }
    }
}

/*
 * Prepares radiator-heating parameters: after the common preparation it gives weighable obstacles,
 * terminals and rooms a fixed weight by type. When route options ask for fixed room outlines, it
 * shifts room outline edges onto nearby parallel wall edges. GetSnapDistance derives the tolerance
 * from wall outlines, and Extend lengthens each wall edge by it. The room pass then widens that
 * tolerance before moving edges in place and removing spikes the moves leave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Extensions.Data.Numerics;
using BelviLix.AutoDesign.Models.Extensions.Enums;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;
using BelviLix.AutoDesign.Models.Preparations.Interfaces.Services;
using static System.Math;

namespace BelviLix.AutoDesign.Models.Preparations.Services.DomainSpecific
{
    internal class RadiatorHeatingParameterPreparationService : CommonParameterPreparationService
    {
        public RadiatorHeatingParameterPreparationService(IGeometryPreparationService geometry, ISpaceOrientationService orientation) 
            : base(geometry, orientation)
        {
        }

        /// <summary>
        /// Runs the common preparation first, then the three weight passes, then room inflation
        /// only when FixRoomOutlines is true; a null anywhere in the options chain counts as false.
        /// </summary>
        public override void Prepare(IMADParameter parameter)
        {
            base.Prepare(parameter);

            PrepareWeightsForObstacles(parameter);
            PrepareWeightsForTerminals(parameter);
            PrepareWeightsForRooms(parameter);
            if (parameter?.Options?.RouteOptions?.FixRoomOutlines == true)
            {
                PrepareRoomInflation(parameter);
            }
        }

        /// <summary>
        /// Only obstacles implementing IWeighable get a weight; a null Space yields an empty list
        /// so nothing is set, and an obstacle type without a case in GetWeight throws.
        /// </summary>
        private void PrepareWeightsForObstacles(IMADParameter parameter)
        {
            var countryCode = parameter.Options.CountryCode;
            
            foreach (var obstacle in parameter.Space?.Obstacles ?? new List<IObstacle>())
            {
                if (obstacle is not IWeighable weighable) continue;

                weighable.Weight = GetWeight(obstacle.Type);
            }
        }

        /// <summary>
        /// Same pattern for terminals: Unknown maps to 0, Radiator to 0.9, any other type throws.
        /// </summary>
        private void PrepareWeightsForTerminals(IMADParameter parameter)
        {
            var countryCode = parameter.Options.CountryCode;
            
            foreach (var terminal in parameter.Space?.Terminals ?? new List<ITerminal>())
            {
                if (terminal is not IWeighable weighable) continue;
                
                weighable.Weight = GetWeight(terminal.Type);
            }
        }

        private void PrepareWeightsForRooms(IMADParameter parameter)
        {
            var countryCode = parameter.Options.CountryCode;

            foreach (var room in parameter.Space?.Rooms ?? new List<IRoom>())
            {
                if (room is not IWeighable weighable) continue;
                
                weighable.Weight = GetWeight(room.Type);
            }
        }
        
        /// <summary>
        /// Translates both endpoints of a room edge by one offset, so each edge keeps its direction
        /// and length. Vertices are written back at once, so a later edge sharing a vertex starts
        /// from the moved position.
        /// </summary>
        public static void PrepareRoomInflation(IMADParameter parameter)
        {
            var wallLines = new List<LineSegment2>();
            // Only wall obstacles with extrusion geometry and at least three outline vertices act
            // as snap targets.
            var extrusions = parameter.Space.Obstacles
                .Where(o => o.Type.IsWall() && o.Geometry.Type == GeometryType.Extrusion)
                .Select(o => o.Geometry.Data as ExtrusionGeometryData)
                .Where(gd => gd.Outline.Vertices.Count >= 3)
                .ToList();

            // Returning here also keeps GetSnapDistance from taking the maximum of an empty list.
            if (extrusions.Count == 0)
            {
                return;
            }

            var snapDistance = GetSnapDistance(extrusions);

            foreach (var extrusion in extrusions)
            {
                // Each wall edge grows by the full snap distance, half per end, so room edges near
                // wall corners can still match it.
                var lineSegments = extrusion.Outline.LinefyGeometry();

                Extend(lineSegments, snapDistance);
                
                wallLines.AddRange(lineSegments);
            }
            
            // Widens the tolerance by about 1.095: 0.31 becomes about 0.340.
            snapDistance = snapDistance * Sqrt(1.2);

            foreach (var extrusionTuple in parameter.Space.Rooms.Select(room => (room.Description, room.Geometry.Data as ExtrusionGeometryData)).Where(tuple => tuple.Item2?.Type == GeometryType.Extrusion))
            {
                extrusionTuple.Item2.Outline.GetLineSegmentIndexes().ForEach(rlIndices =>
                {
                    var rlStart = extrusionTuple.Item2.Outline.Vertices[rlIndices.Item1];
                    var rlEnd = extrusionTuple.Item2.Outline.Vertices[rlIndices.Item2];
                    var rl = new LineSegment2(rlStart, rlEnd);
                    var snapped = false;

                    // Skips edges of length 0.001 or less; the return only ends this lambda call,
                    // so the next edge is still processed.
                    if (rl.Length <= 0.001)
                    {
                        return;
                    }

                    // Among wall edges parallel within tolerance 5 and within reach, picks the one
                    // whose nearer endpoint distance is smallest. With no match the default tuple
                    // holds zero distances, so neither snap branch runs.
                    var closestSegment = wallLines
                        .Where(wl => rl.IsParallelTo(wl, 5))
                        .Select(wl =>
                        {
                            var rlStartProjection = wl.ClosestDistanceTo(rlStart, out var rlStartClosest);
                            var rlEndProjection = wl.ClosestDistanceTo(rlEnd, out var rlEndClosest);

                            return (rlStartProjection, rlStartClosest, rlEndProjection, rlEndClosest);
                        })
                        .Where(tuple =>
                        {
                            // Reach is three quarters of the edge length, raised to twice the snap
                            // distance when at or below it: a 0.4 edge with snap 0.34 gets 0.3,
                            // raised to 0.68.
                            var maxRoomLength = rl.Length * 0.75;

                            if (maxRoomLength <= snapDistance)
                            {
                                maxRoomLength = snapDistance * 2;
                            }
                            
                            if (Max(tuple.rlEndProjection, tuple.rlStartProjection) > maxRoomLength)
                            {
                                return false;
                            }

                            return true;
                        })
                        .ToList()
                        .OrderBy(tuple => Min(tuple.rlStartProjection, tuple.rlEndProjection)).FirstOrDefault();

                    //The projection has to be small, otherwise wouldn't try to adjust for small directional differences.
                    if (closestSegment.rlStartProjection > 0.01 && closestSegment.rlStartProjection < snapDistance)
                    {
                        snapped = true;

                        // The offset runs from rl.Start to its foot on a line through the wall's
                        // closest point in the room edge's direction; distances of 0.01 or less
                        // count as aligned.
                        var offset = closestSegment.rlStartClosest.LineByDir(rl.Direction).NearestPointOnLine(rl.Start).Subtract(rl.Start);

                        rlStart = rlStart.Add(offset);
                        rlEnd = rlEnd.Add(offset);
                    }
                    else if (closestSegment.rlEndProjection > 0.01 && closestSegment.rlEndProjection < snapDistance)
                    {
                        snapped = true;

                        // Tried only when the start is out of range, measuring the same shift from
                        // rl.End.
                        var offset = closestSegment.rlEndClosest.LineByDir(rl.Direction).NearestPointOnLine(rl.End).Subtract(rl.End);

                        rlStart = rlStart.Add(offset);
                        rlEnd = rlEnd.Add(offset);
                    }

                    if (snapped)
                    {
                        extrusionTuple.Item2.Outline.Vertices[rlIndices.Item1] = rlStart;
                        extrusionTuple.Item2.Outline.Vertices[rlIndices.Item2] = rlEnd;
                    }
                });
                
                //Remove extra vertices created when line segments are sliced.
                //Looks for L shapes, removes the middle vertex.
                var removable = extrusionTuple.Item2.Outline.Vertices.SelectMany((vertex, index) =>
                {
                    // Looks three vertices ahead without wrapping, so patterns spanning the last
                    // and first vertices are never examined.
                    if (extrusionTuple.Item2.Outline.Vertices.Count > index + 3)
                    {
                        var v1 = extrusionTuple.Item2.Outline.Vertices[index + 1];
                        var v2 = extrusionTuple.Item2.Outline.Vertices[index + 2];

                        // Matches a duplicated v1 = v2 where v3 lies within 0.1 of the v0–v1
                        // segment and nearer v0 than v1, meaning the outline runs out to v1 and
                        // comes back.
                        if (v1.IsAlmostEqual(v2, 1e-06))
                        {
                            var v0 = extrusionTuple.Item2.Outline.Vertices[index];
                            var v3 = extrusionTuple.Item2.Outline.Vertices[index + 3];
                            if (new LineSegment2(v0, v1).ClosestPointTo(v3, false).DistanceTo(v3) < 0.1
                                && v0.DistanceTo(v3) < v1.DistanceTo(v3))
                            {
                                var toRemove = new List<int> { index + 1, index + 2 };

                                // When v3 also lands within 0.1 of v0 it is dropped too, leaving
                                // v0 in its place.
                                if (v0.DistanceTo(v3) < 0.1)
                                {
                                    toRemove.Add(index + 3);
                                }

                                return toRemove;
                            }
                        }

                    }

                    return new List<int>();
                }).ToList();

                // Removed indices refer to the unfiltered list; Distinct then drops repeated
                // vertices, keeping each first occurrence.
                extrusionTuple.Item2.Outline.Vertices = extrusionTuple.Item2.Outline.Vertices.Where((vertex, index) => removable.All(i => i != index)).Distinct().ToList();
            }

        }
        
        /// <summary>
        /// Takes the longest of the per-outline shortest edge lengths plus 0.01: shortest edges of
        /// 0.2 and 0.3 give 0.31.
        /// </summary>
        static double GetSnapDistance(List<ExtrusionGeometryData> extrusions)
        {
            return extrusions.ConvertAll(extrusion => extrusion.Outline.GetShortestSegmentLength(0.1)).Select(e => e).Max() + 0.01;
        }

        public static void Extend(List<LineSegment2> segments, double distance)
        {
            for (var i = 0; i < segments.Count; i++)
            {
                segments[i] = Extend(segments[i],distance);
            }
        }

        /// <summary>
        /// Moves Start back and End forward by half the distance along Direction; with a unit
        /// Direction, a length-1 edge extended by 0.31 becomes 1.31.
        /// </summary>
        public static LineSegment2 Extend(LineSegment2 segment, double distance)
        {
            segment.Start += segment.Direction * -(distance / 2);
            segment.End += segment.Direction * (distance / 2);
            return segment;
        }

		/// <summary>
		/// Builds closed-loop edges for both lists, the last vertex joining the first (four
		/// vertices give 0-1, 1-2, 2-3, 3-0), and keeps new edges longer than 0.01 that are
		/// parallel, within 1e-06, to some original edge.
		/// </summary>
		public static List<LineSegment2> GetLineSegmentsWithValidDirection(List<Vector2> vertices, List<Vector2> originalVerticies)
		{
			var originalOutlineFlownSegments = new List<LineSegment2>();
			for (var i = 0; i < originalVerticies.Count; i++)
			{
				var secondIndex = i < originalVerticies.Count - 1 ? i + 1 : 0;
				LineSegment2 segment = new(originalVerticies[i],
					originalVerticies[secondIndex]);
				
				originalOutlineFlownSegments.Add(segment);
			}
			
			var lineSegments = new List<LineSegment2>();
			for (var i = 0; i < vertices.Count; i++)
			{
				var secondIndex = i < vertices.Count - 1 ? i + 1 : 0;
				var segment = new LineSegment2(vertices[i],
					vertices[secondIndex]);
				var exists = originalOutlineFlownSegments.Exists(originalSegment => originalSegment.IsParallelTo(segment, 1e-06));
				if (segment.Length > 0.01 && exists) lineSegments.Add(segment);
			}
			return lineSegments;
		}

		/// <summary>
		/// Weights run from 0 for unknown and ceiling to 1 for column and wall; a type without a
		/// case throws, so a new enum member needs a case here.
		/// </summary>
		private float GetWeight(ObstacleType type)
        {
            switch (type)
            {
                case ObstacleType.Unknown:
                    return 0.0f;
                case ObstacleType.Ceiling:
                    return 0.0f;
                case ObstacleType.Column:
                    return 1.0f;
                case ObstacleType.Duct:
                    return 0.9f;
                case ObstacleType.Floor:
                    return 0.9f;
                case ObstacleType.GenericObstacle:
                    return 0.4f;
                case ObstacleType.Pipe:
                    return 0.8f;
                case ObstacleType.Wall:
                    return 1f;
                case ObstacleType.Window:
                    return 0.5f;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        private float GetWeight(TerminalType type)
        {
            switch (type)
            {
                case TerminalType.Unknown:
                    return 0f;
                case TerminalType.Radiator:
                    return 0.9f;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Room weights stay at or below 0.2 except Wall at 1; an unhandled room type throws.
        /// </summary>
        private float GetWeight(RoomType type)
        {
            switch (type)
            {
                case RoomType.Unknown:
                    return 0.0f;
                case RoomType.Apartment:
                    return 0.1f;
                case RoomType.Balcony:
                    return 0.15f;
                case RoomType.Exhaust:
                    return 0.15f;
                case RoomType.FireCompartment:
                    return 0.2f;
                case RoomType.FlightCorridor:
                    return 0.1f;
                case RoomType.Office:
                    return 0.05f;
                case RoomType.ParapetSpace:
                    return 0.05f;
                case RoomType.Roof:
                    return 0f;
                case RoomType.Supply:
                    return 0.05f;
                case RoomType.Wall:
                    return 1f;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}

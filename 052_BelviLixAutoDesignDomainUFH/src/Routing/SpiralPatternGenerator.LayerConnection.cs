/*
 * Reworks the joint where one of two interleaved routes passes from one spiral loop onto the next
 * contour layer, when that joint is not close to a straight continuation. Layer index parity picks
 * which route is edited, and some branches also adjust the opposite route. The method tries
 * several options in turn: extend the route's last segment to the layer polygon, snap it to the
 * first or second layer edge inside an older layer, or, on early layers, reshape both route
 * starts. If none of these applies, it hands off to FindAlternativeLayerConnection. The ref
 * parameters pass the rotated layer edges, the loop end and pending point shifts on to later
 * calls.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Domain.Common.Models;
using BelviLix.AutoDesign.Domain.UFH.Routing.Interfaces;
using BelviLix.AutoDesign.Engine.Interact.Extensions;
using BelviLix.AutoDesign.Math.Models;
using MathNet.Numerics;

namespace BelviLix.AutoDesign.Domain.UFH.Routing;

internal partial class SpiralPatternGenerator : IPatternGenerator
{
	private void ModifyLayerConnection(ref List<List<Vector3>> routes, ref Vector3 shiftedLoopEnd, ref List<int> lastLoopFirstIdx, ref List<Vector3> lastLoopLastPoint,
		ref LineSegment3 lastEdge, ref List<LineSegment3> layerEdges, ref List<Vector3> addedPoints, Vector3 entryPoint, int layerIdx, List<PolyLine3> layers, Polygon layerPol, double pipeSpacing, PolyLine3 roomObstacle, PolyLine3 lastLayer)
	{
		// Even layers extend routes[0] and odd layers routes[1]. These locals are the lists held
		// in routes, so edits through them change routes itself.
		var currentRoute = routes[layerIdx % 2];
		var oppositeRoute = routes[(layerIdx + 1) % 2];

		// This is the angle between the first layer edge and the gap from the route end to the
		// first added point. A value near 180 counts as a straight joint.
		var angleToLayerEdge = layerEdges[0].AngleBetween(new LineSegment3(currentRoute.LastOrDefault(), addedPoints[0]));

		var layerConnection = new LineSegment3(currentRoute[^2], currentRoute.LastOrDefault());
		var neighbourConnectionAngle = new LineSegment3(currentRoute[^2], currentRoute.LastOrDefault()).AngleBetween(layerEdges[0]);

		//If connection is not 90 degrees there is a possibility that another wall layer exists and is not properly detected
		//Extend line and check for existing wall and adjust accordingly
		var obstacleLayer = layers[(layerIdx - 2) % layers.Count];
		// The joint is reworked only when that angle falls outside 175 to 185, or when the last
		// route segment runs within 5 degrees of the first edge. For example, 180 together with 40
		// leaves everything unchanged.
		if (angleToLayerEdge is > 185 or < 175 || neighbourConnectionAngle < 5)
		{
			var layerConnectionExtended = new LineSegment3(currentRoute[^2], currentRoute.LastOrDefault());
			// The last route segment is extended infinitely against the layer polygon. Any hit
			// found here takes precedence over the edge-line checks further down.
			var intersections = layerConnectionExtended.ExtendedLineAndGetPolygonIntersection(layerPol);

			var breakPoint = addedPoints[0] + layerEdges[0].Direction() * pipeSpacing * 2.0;
			if (intersections.Count > 0)
			{
				//Keep edge inside layer;
				breakPoint = intersections.OrderBy(p => p.DistanceTo(currentRoute.LastOrDefault())).First();
				var loopEdge = new LineSegment3(currentRoute[^2], breakPoint);
				var loopEdgeDir = loopEdge.Direction();
				// A nearest hit that lies behind currentRoute[^2] gives the opposite direction, so
				// the joint is left to the fallback using the layer two indices back.
				if (!loopEdgeDir.ApproximatelyEquals(layerConnectionExtended.Direction()))
				{
					FindAlternativeLayerConnection(ref layerEdges, ref currentRoute, currentRoute.Count - 2, layers[layerIdx - 2], lastLayer);
					addedPoints = layerEdges.Select(e => e.StartPoint).ToList();
					//Not valid leave as before
					return;
				}

				//Shift points of main edge to correct start
				var layerFirstEdgeIdx = layers[layerIdx].Edges.Select((edge, index) => new { edge, index }).FirstOrDefault(e => e.edge.IsOnSegment(breakPoint)).index;
				layerEdges = new List<LineSegment3>(layers[layerIdx].Edges.Skip(layerFirstEdgeIdx).Concat(layers[layerIdx].Edges.Take(layerFirstEdgeIdx)));
				addedPoints = layerEdges.Select(e => e.StartPoint).ToList();

				addedPoints[0] = breakPoint;
				var dir = layerEdges[0].Direction();
				dir.Negate();
				// The loop end is placed two spacings back from breakPoint along the first edge.
				// With spacing 0.2 and breakPoint 0.3 from the edge start, the 0.4 step leaves the
				// edge, so the edge start is used instead.
				shiftedLoopEnd = breakPoint + dir * pipeSpacing * 2.0;
				if (!layerEdges[0].IsOnSegment(shiftedLoopEnd))
				{
					shiftedLoopEnd = layerEdges[0].StartPoint;
				}

				// A non-negative index means a shift recorded earlier for this route is still
				// pending. It is applied once here and then reset to -1.
				if (lastLoopFirstIdx[layerIdx%2] >= 0)
				{
					currentRoute[^1] = lastLoopLastPoint[layerIdx % 2];
					
					var lastLoopFirstIdxInner = lastLoopFirstIdx[layerIdx % 2];
					
					var edge = new LineSegment3(currentRoute[lastLoopFirstIdxInner], currentRoute[lastLoopFirstIdxInner + 1]);
					dir = edge.Direction();
					var lastLoopFirstPoint = currentRoute[lastLoopFirstIdxInner] + dir * pipeSpacing;
					// For the first point of the even route, the one-spacing shift is capped at
					// the entry point's projection on that edge.
					if(lastLoopFirstIdxInner == 0 && layerIdx % 2 == 0)
					{
						var entryAdjust = edge.ClosestPointTo(entryPoint);
						var edgeAdjust = new LineSegment3(currentRoute[lastLoopFirstIdxInner], entryAdjust);
						if (!edgeAdjust.IsOnSegment(lastLoopFirstPoint))
						{
							lastLoopFirstPoint = entryAdjust;
						}
					}

					currentRoute[lastLoopFirstIdxInner] = lastLoopFirstPoint;
					lastLoopFirstIdx[layerIdx % 2] = -1;
				}

				lastEdge = new LineSegment3(layerEdges[0].StartPoint, breakPoint);
				return;
			}

			var lineEnd = new Vector3();
			// With no polygon hits, the first edge's line is intersected with the extended
			// segment. The crossing is accepted only if it lies inside the layer two indices back.
			if (layerEdges[0].LineIntersects(layerConnectionExtended, ref lineEnd) && obstacleLayer.IsInsidePolygon(lineEnd))
			{
				angleToLayerEdge = layerEdges[0].AngleBetween(new LineSegment3(addedPoints[0], lineEnd), false);
				if (angleToLayerEdge is > 175 and < 185)
				{
					var lastLoopConnection = new LineSegment3(currentRoute[currentRoute.Count - 3], currentRoute[currentRoute.Count - 2]);
					// On a straight joint, the previous route segment is cut by the second edge's
					// line. If that works, the last route point is dropped and both lists rotate
					// by one, so the old first edge becomes the closing edge.
					if (layerEdges[1].LineIntersects(lastLoopConnection, ref lineEnd) && lastLoopConnection.IsOnSegment(lineEnd))
					{
						currentRoute[currentRoute.Count - 2] = lineEnd;
						currentRoute.RemoveAt(currentRoute.Count - 1);

						addedPoints.Add(addedPoints.FirstOrDefault());
						addedPoints.RemoveAt(0);

						// Moving the first item to the end of both lists rotates them the same
						// way, which keeps index pairs together.
						layerEdges.Add(layerEdges.FirstOrDefault());
						layerEdges.RemoveAt(0);

						lastEdge = new LineSegment3(addedPoints[^1], addedPoints[0]);
						var dir = lastEdge.Direction();
						dir.Negate();
						// The loop end sits two spacings before the end of the closing edge. For
						// example, a 1.0 long edge with spacing 0.15 gives a point 0.7 from its
						// start.
						shiftedLoopEnd = lastEdge.EndPoint + dir * pipeSpacing * 2.0;
					}

					return;
				}

				var neighbourConnectionDir = new LineSegment3(currentRoute[currentRoute.Count - 2], lineEnd).Direction();
				// If the direction differs beyond the 0.1 tolerance, lineEnd is not ahead along
				// the last segment. The end is then not snapped, and the fallback runs instead.
				if (!neighbourConnectionDir.ApproximatelyEquals(layerConnection.Direction(), 0.1))
				{
					FindAlternativeLayerConnection(ref layerEdges, ref currentRoute, currentRoute.Count - 2, obstacleLayer, lastLayer);
					return;
				}

				currentRoute[currentRoute.Count - 1] = lineEnd;

				var neighbourLastEdge = new LineSegment3(oppositeRoute[^2], oppositeRoute[^1]);
				// If the opposite route's last segment also meets the first edge's line inside
				// that layer, its end is pulled one spacing short of the crossing. The crossing is
				// stored so that route's pending shift can later put its end there.
				if (layerEdges[0].LineIntersects(neighbourLastEdge, ref lineEnd) && obstacleLayer.IsInsidePolygon(lineEnd))
				{
					var dir = neighbourLastEdge.Direction();
					dir.Negate();
					oppositeRoute[^1] = lineEnd + dir * pipeSpacing;
					lastLoopLastPoint[(layerIdx + 1) % 2] = lineEnd;
				}
			}
			else
			{
				//Maybe the issue is that the other layer has more than one wall, try to extend further
				if (layerEdges[1].LineIntersects(layerConnection, ref lineEnd)
				     && obstacleLayer.IsInsidePolygon(lineEnd))
				{
					// The end snaps to the second edge only if that point keeps at least one pipe
					// spacing from the previous layer. Otherwise only layers below 4 try the entry
					// rework.
					if (lineEnd.DistanceTo(layers[layerIdx - 1].ClosestPoint(lineEnd)) >= pipeSpacing)
					{
						currentRoute[currentRoute.Count - 1] = lineEnd;

						addedPoints.Add(addedPoints.FirstOrDefault());
						addedPoints.RemoveAt(0);

						layerEdges.Add(layerEdges.FirstOrDefault());
						layerEdges.RemoveAt(0);
						
						lastEdge = new LineSegment3(addedPoints[^1], addedPoints[0]);
						var dir = lastEdge.Direction();
						dir.Negate();
						shiftedLoopEnd = lastEdge.EndPoint + dir * pipeSpacing * 2.0;
						return;
					}
					if(layerIdx < 4)
					{
						var pipeEntry = new LineSegment3(currentRoute.FirstOrDefault(), currentRoute[1]);
						var pipeExit = new LineSegment3(oppositeRoute.FirstOrDefault(), oppositeRoute[1]);
						var layerExit = new LineSegment3(currentRoute[^2], lineEnd);
						var edgeEnd = new Vector3();
						// When the new exit crosses the route's first segment inside both
						// segments, the route start is moved one spacing along that segment.
						if (pipeEntry.LineIntersects(layerExit, ref edgeEnd)
						    && pipeEntry.IsOnSegment(edgeEnd)
						    && layerExit.IsOnSegment(edgeEnd))
						{
							var dir = pipeEntry.Direction();
							var firstPoint = currentRoute[0] + dir * pipeSpacing;
							// Even layers cap this move at the entry point itself and odd layers
							// at its projection on the segment. The opposite route below uses the
							// reverse rule.
							if (layerIdx % 2 == 0)
							{
								var edgeAdjust = new LineSegment3(currentRoute[0], entryPoint);
								if (!edgeAdjust.IsOnSegment(firstPoint))
								{
									firstPoint = entryPoint;
								}
							} else
							{
								var adjust = pipeEntry.ClosestPoint(entryPoint);
								var edgeAdjust = new LineSegment3(currentRoute[0], adjust);
								if (!edgeAdjust.IsOnSegment(firstPoint))
								{
									firstPoint = adjust;
								}
							}

							currentRoute[0] = firstPoint;
							if (pipeExit.LineIntersects(layerExit, ref edgeEnd) && pipeExit.IsOnSegment(edgeEnd) && layerExit.IsOnSegment(edgeEnd))
							{
								dir = pipeExit.Direction();
								var lastLoopFirstPoint = oppositeRoute[0] + dir * pipeSpacing;
								if (layerIdx % 2 == 0)
								{
									var adjust = pipeExit.ClosestPoint(entryPoint);
									var edgeAdjust = new LineSegment3(oppositeRoute[0], adjust);
									if (!edgeAdjust.IsOnSegment(lastLoopFirstPoint))
									{
										lastLoopFirstPoint = adjust;
									}
								} else
								{
									var edgeAdjust = new LineSegment3(oppositeRoute[0], entryPoint);
									if (!edgeAdjust.IsOnSegment(lastLoopFirstPoint))
									{
										lastLoopFirstPoint = entryPoint;
									}
								}

								oppositeRoute[0] = lastLoopFirstPoint;
							}

							
							//Routes MUST last from entry side leaving one with one extra point causes offsetting in solid2d
							currentRoute[currentRoute.Count - 1] = lineEnd;
							addedPoints.Add(addedPoints.FirstOrDefault());
							addedPoints.RemoveAt(0);

							layerEdges.Add(layerEdges.FirstOrDefault());
							layerEdges.RemoveAt(0);
							lastEdge = new LineSegment3(addedPoints[^1], addedPoints[0]);
							var lastDir = lastEdge.Direction();
							lastDir.Negate();
							shiftedLoopEnd = lastEdge.EndPoint + lastDir * pipeSpacing * 2.0;
							return;
						}
					}
				}
				// This is reached whenever no snap applied, including a second-edge hit that is
				// too close to the previous layer on layer 4 or later. In that case the room
				// obstacle is passed to the fallback.
				FindAlternativeLayerConnection(ref layerEdges, ref currentRoute, currentRoute.Count - 2, roomObstacle, lastLayer);
			}
		}
	}
}

/*
 * Lays out a serpentine of two-legged runs inside a room in local coordinates and hands the result
 * to an LShapePatternDirector. GenerateNextSection throws until a director is set, then runs
 * PrepareGeneration once. That pass builds three guide lines: a start line along X, a bend line
 * above it, and an end line tilted by GenerationAngleDegrees. It walks them in fillSpacing steps
 * and writes three points per accepted step, trimming legs against the director's obstacle
 * polygons. It can re-walk with the first or last step moved, then adds a return path, builds a
 * filled outline and an obstacle outline with ExtendOutline, and simplifies all three lists. The
 * three field lists are published once and cleared, so later calls return false until
 * SetPatternDirector resets preparation.
 */
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Domain.UFH.Routing.Interfaces;
using BelviLix.AutoDesign.Domain.UFH.StartDirectionFinder;

namespace BelviLix.AutoDesign.Domain.UFH.Routing
{
    /// <summary>
    /// Implements IPatternGenerator by computing all geometry up front in PrepareGeneration and
    /// emitting it in one GenerateNextSection call; all working state lives in the fields below.
    /// </summary>
    internal class LShapePatternGenerator : IPatternGenerator
    {

        /// <summary>
        /// Read in PrepareGeneration for widths, leg lengths, angle, spacing and flags, and in
        /// GenerateNextSection for ReverseFillDirection.
        /// </summary>
        private PatternOptions _patternOptions;
        /// <summary>
        /// Supplies room walls, obstacles and the room entry point, and receives the finished
        /// boundaries and path; GenerateNextSection throws while it is null.
        /// </summary>
        private LShapePatternDirector _patternDirector;

        /// <summary>
        /// Three points per accepted step (first-leg end, bend point, second-leg end, with the
        /// order flipped on every other step), followed by any appended return-path points; this
        /// list is the section handed to the director.
        /// </summary>
        private List<Vector3> _returnPathPoints = new List<Vector3>(64);

        /// <summary>
        /// Footprint outline built by ExtendOutline with zero extension from the path points.
        /// </summary>
        private List<Vector3> _simplifiedFilledShape = new List<Vector3>(32);
        /// <summary>
        /// The same outline grown by 0.99 of CollisionDistance, published as the obstacle boundary.
        /// </summary>
        private List<Vector3> _simplifiedObstacleShape = new List<Vector3>(32);

        /// <summary>
        /// Set at every exit of PrepareGeneration, including its early return, and cleared by
        /// SetPatternDirector so the geometry is rebuilt only when the director changes.
        /// </summary>
        private bool prepared = false;


        /// <summary>
        /// The PatternOptions object must contain initialzed non-default values for Width and FillSpacing
        /// Otherwise the algorithm will throw an exception.
        /// </summary>
        /// <param name="po"></param>
        public LShapePatternGenerator(PatternOptions po)
        {
            _patternOptions = po;
        }

        /// <summary>
        /// PatternDirector cannot be null.
        /// </summary>
        /// <param name="patternDirector"></param>
        public void SetPatternDirector(LShapePatternDirector patternDirector)
        {
            // Resetting the flag makes the next GenerateNextSection rebuild the geometry from this
            // director's constraints.
            _patternDirector = patternDirector;
            prepared = false;
        }

        /// <summary>
        /// Checks intersection on a segment and modifies the original to end into the first intersection.
        /// </summary>
        /// <param name="testSegment"></param>
        /// <param name="polygonObstacles"></param>
        private void IntersectAndModifySegment(ref LineSegment3 testSegment, List<(PolyLine3 polyLine3, bool isRoom, bool canBeCrossed)> polygonObstacles)
        {
            // Every obstacle is tested in turn against the segment as it stands after earlier
            // trims, so the end sits at the hit reported by the last obstacle that still
            // intersects it. The isRoom and canBeCrossed flags are ignored here, so room walls
            // trim the segment as well.
            Vector3 intersectionPoint = new Vector3();

            for (int k = 0; k < polygonObstacles.Count; k++)
            {
                if (polygonObstacles[k].polyLine3.Intersects(testSegment, ref intersectionPoint))
                {
                    testSegment.EndPoint = intersectionPoint;
                }
            }
        }

        /// <summary>
        /// Checks intersection in area with not only its surface boundaries but also polygons that can be crossed.
        /// </summary>
        /// <param name="testSegment"></param>
        /// <param name="polygonObstacles"></param>
        private bool IntersectAndModifySpaceCollision(ref LineSegment3 testSegment, List<(PolyLine3 polyLine3, bool isRoom, bool canBeCrossed)> polygonObstacles)
        {
            // Returns true only when some crossable outline was hit and no non-crossable outline
            // was hit; it also returns false when nothing is hit. Obstacles are visited in list
            // order, each against the segment as already trimmed.
            bool intersectionWithOutline = false;
            Vector3 intersectionPoint = new Vector3();
            for (int k = 0; k < polygonObstacles.Count; k++)
            {
                if (polygonObstacles[k].polyLine3.Intersects(testSegment, ref intersectionPoint))
                {
                    if (!polygonObstacles[k].canBeCrossed)
                    {
                        return false;
                    }
                    testSegment.EndPoint = intersectionPoint;
                    intersectionWithOutline = true;
                }
            }
            return intersectionWithOutline;
        }

        /// <summary>
        /// Prepapres the sections and saves the information to the appropriate fields.
        /// </summary>
        private void PrepareGeneration()
        {
            // Works in local coordinates where the start guide line runs along the X axis from the
            // origin to Width. All results go into the three field lists.
            bool reverseFillDirection = _patternOptions.ReverseFillDirection;
            double width = _patternOptions.Width;
            double firstLength = _patternOptions.FirstLength;
            double secondLength = _patternOptions.SecondLength;
            double fillSpacing = _patternOptions.FillSpacing;

            // Closed polyline of the room walls, used for wall alignment at 90 degrees and for
            // checking how far probe ends are from a wall.
            PolyLine3 roomWalls = new PolyLine3(_patternDirector.PatternRouteConstrains.GetLocalRoomWalls(), true);

            // Both leg lengths are raised to at least one fillSpacing, the same minimum a trimmed
            // leg must keep (currentDistance) for its step to be accepted.
            if (firstLength < fillSpacing)
            {
                firstLength = fillSpacing;
            }
            if (secondLength < fillSpacing)
            {
                secondLength = fillSpacing;
            }
            // Counts bend-line steps across the width including both edges; for example, Width 100
            // and FillSpacing 30 give (int)3.33 + 1 = 4.
            int roomSteps = (int)(width / fillSpacing) + 1;

            // Fewer than two steps (Width below FillSpacing) leaves all lists empty, so
            // GenerateNextSection returns false.
            if (roomSteps < 2)
            {
                prepared = true;
                return;
            }

            // Each tuple's Item2 is the room flag, Item3 the crossable flag and Item4 the raw
            // outline points.
            var obstacles = _patternDirector.PatternRouteConstrains.GetObstacles();
            var openPolygonObstacles = new List<(PolyLine3, bool, bool)>();

            int roomIndex = 0;

            
            //Walls should be distinct and form a polyline
            for (int i = 0; i < obstacles.Count; i++)
            {
                // Distinct removes every repeated point, not only consecutive repeats, before the
                // closed polyline is built; the tuple layout matches the named tuple the
                // intersection helpers take.
                var distinct = new PolyLine3(obstacles[i].Item4.Distinct().ToList(), true);
                openPolygonObstacles.Add((distinct, obstacles[i].Item2, obstacles[i].Item3));
                // roomIndex ends at the last obstacle flagged as a room, or stays 0 if none is
                // flagged.
                if (obstacles[i].Item2)
                {
                    roomIndex = i;
                }
            }

            // Twice the spacing. The spacing pass uses it as the largest allowed offset along a
            // leg between the ends of consecutive steps, and ExtendOutline receives it as
            // distanceLimit.
            double offset = fillSpacing * 2;
            double angle = _patternOptions.GenerationAngleDegrees;

            //Modify the walking lines
            //This might help avoid collision issues

            double angleOffsetLength = 0;
            double angleOffsetLength2 = 0;

            // Raises one end of the bend line so the end guide line can tilt: below 90 degrees the
            // X=0 end moves up, above 90 the X=Width end. For Width 90 at 60 degrees,
            // angleOffsetLength2 = 90*30/90 = 30; at exactly 90 both stay 0.
            if (angle< 90)
            {
                angleOffsetLength2 = width * (90 - angle) / 90;
                angleOffsetLength = 0;
            }
            else if (angle >= 90)
            {
                angleOffsetLength2 = 0;
                angleOffsetLength = width * (angle-90) / 90;
            }

            // Start guide line on the X axis. The bend line runs from Y = firstLength plus the
            // first raise at X=0 to Y = firstLength plus the second raise at X=Width.
            LineSegment3 walkingLine = new LineSegment3(new Vector3(0, 0, 0), new Vector3(width, 0, 0));
            Vector3 walkingLinesP1 = new Vector3(0, firstLength + angleOffsetLength2, 0d);
            Vector3 walkingLinesP2 = new Vector3(width, firstLength + angleOffsetLength, 0d);

            LineSegment3 pallelWalkingLine = new LineSegment3(walkingLinesP1, walkingLinesP2);


            // Scales the step along the bend line so step i sits above X = i*fillSpacing. For
            // example, a bend line from (0,80) to (90,50) is about 94.87 long, so with Width 90
            // each step is about 1.054 fillSpacing.
            double distanceBetween = fillSpacing * (pallelWalkingLine.Length() / width);
            Vector3 dirPwLine = pallelWalkingLine.Direction();
            double angleRad = angle / 180 * System.Math.PI;

            // Unit vector at GenerationAngleDegrees in the XY plane.
            Vector3 angle_dir = new Vector3(System.Math.Cos(angleRad),System.Math.Sin(angleRad),0d);

            // The end guide line is the bend line moved along the angle vector, each end by
            // secondLength plus the raise applied to that end.
            Vector3 newWalkingLIneP1 = walkingLinesP1 + angle_dir * (angleOffsetLength2 + secondLength);
            Vector3 newWalkingLIneP2 = walkingLinesP2 + angle_dir * (angleOffsetLength + secondLength);

            LineSegment3 walkingLine2 = new LineSegment3(newWalkingLIneP1, newWalkingLIneP2);

            // Reversing swaps which outer guide line feeds the first leg; GenerateNextSection also
            // reverses the published lists in this mode.
            if (reverseFillDirection)
            {
                var s = walkingLine2;
                walkingLine2 = walkingLine;
                walkingLine = s;
            }

            Vector3 dirWalkingLine = walkingLine.Direction();
            Vector3 dirWalkingLine2 = walkingLine2.Direction();

            // Unit vectors across the legs, from the start line's start to the bend line's start
            // and from there to the end line's start. They are taken after the optional swap, so
            // under reverse fill they point the other way.
            Vector3 ndirWalkingLine = pallelWalkingLine.StartPoint - walkingLine.StartPoint;
            ndirWalkingLine.Normalize();

            Vector3 ndirWalkingLine2 = walkingLine2.StartPoint - pallelWalkingLine.StartPoint;
            ndirWalkingLine2.Normalize();

            //Extending option
            bool dynamicFillSpacing = _patternOptions.DynamicFillSpacing;

            bool canBeExtendedStart = true;
            bool canBeExtendedEnd = true;


            // Minimum length a trimmed leg must keep for its step to be accepted.
            double currentDistance = fillSpacing;

            //possible extended return lines
            LineSegment3 extendedLine1P1 = new LineSegment3();
            LineSegment3 extendedLine1P2 = new LineSegment3();
            LineSegment3 testSegment = new LineSegment3();

            // Alternates the order in which each step's three points are written, so consecutive
            // steps join end to end into a serpentine.
            bool lastWasA = true;

            // Collects the original positions of leg ends that are later pulled inward; these
            // become the guide points of the return path.
            List<Vector3> originalReturnPathPoints = new List<Vector3>();
            int originalVertexCount = 0;

            //An attempt to avoid collision issues at the beginning of the routing
            if (angle != 90d)
            {
                // For tilted patterns, the start of each guide line is compared with its closest
                // point on the room outline.
                Vector3[] closestPoints = new Vector3[]
                {
                    openPolygonObstacles[roomIndex].Item1.ClosestPoint(walkingLine.StartPoint),
                    openPolygonObstacles[roomIndex].Item1.ClosestPoint(pallelWalkingLine.StartPoint),
                    openPolygonObstacles[roomIndex].Item1.ClosestPoint(walkingLine2.StartPoint)
                };

                double maxDistance = new double[]
                {
                    walkingLine.StartPoint.DistanceTo(closestPoints[0]),
                    pallelWalkingLine.StartPoint.DistanceTo(closestPoints[1]),
                    walkingLine2.StartPoint.DistanceTo(closestPoints[2])
                }.Max();

                const double minDistanceQuery = 20;

                // If all three starts are within 20 units of the outline, each is snapped onto its
                // closest outline point. The two outer lines are nudged by well under a thousandth
                // of a unit along their own direction and toward the bend line; the bend line is
                // nudged a thousandth along itself.
                if (maxDistance < minDistanceQuery)
                {
                    walkingLine.StartPoint = closestPoints[0] + (dirWalkingLine + ndirWalkingLine) * 0.5 * 0.001;
                    pallelWalkingLine.StartPoint = closestPoints[1] + (dirPwLine) * 0.001;
                    walkingLine2.StartPoint = closestPoints[2] + (dirWalkingLine2 - ndirWalkingLine2) * 0.5 * 0.001;
                }
            }
            else if (angle == 90d)
            {
                // At 90 degrees the gap to the wall is measured only along the bend line, as a
                // signed projection.
                Vector3 diff = openPolygonObstacles[roomIndex].Item1.ClosestPoint(pallelWalkingLine.StartPoint) - pallelWalkingLine.StartPoint;
                double maxDistance = diff.DotProduct(dirPwLine);
                double absDistance = System.Math.Abs(maxDistance);
                const double minDistanceQuery = 20;
                // Adding one unit to the signed projection leaves the starts one unit short of the
                // wall when it lies behind them. For example, a projection of -3 moves all three
                // starts back by 2.
                maxDistance++;

                if (absDistance < minDistanceQuery)
                {
                    walkingLine.StartPoint += dirWalkingLine * maxDistance;
                    pallelWalkingLine.StartPoint += dirPwLine * maxDistance;
                    walkingLine2.StartPoint += dirWalkingLine2 * maxDistance;
                }
            }
            

            //The pallelWalkingLineN lines need to be separated enough before the proper routes can be created.
            for (int i = 0; i < roomSteps; i++)
            {
                // lastStep marks the final planned step, which may be aligned with the far wall.
                bool lastStep = false;

                if (i == roomSteps - 1)
                {
                    lastStep = true;
                }

                // Bend point for step i, at distanceBetween*i along the bend line.
                testSegment.StartPoint = pallelWalkingLine.StartPoint + dirPwLine * (distanceBetween * i);
                testSegment.EndPoint = pallelWalkingLine.StartPoint + (dirPwLine * (distanceBetween * (i + 1)));

                // A step is usable only when its bend point is inside the room polygon and inside
                // no non-room obstacle.
                bool midPointInside = openPolygonObstacles[roomIndex].Item1.IsInsidePolygon(testSegment.StartPoint, true);

                //Crude implementation of check for collision
                bool pointInsideOtherPolygon = false;
                foreach (var item in openPolygonObstacles)
                {
                    if (!item.Item2 && item.Item1.IsInsidePolygon(testSegment.StartPoint, true))
                    {
                        pointInsideOtherPolygon = true;
                        break;
                    }
                }

                if (!midPointInside || pointInsideOtherPolygon)
                {
                    // Rejected steps before the first accepted one are skipped. After that the
                    // walk stops, and a path holding a single step (three points) is discarded.
                    // The same skip-or-stop rule follows every later rejection.
                    if (_returnPathPoints.Count == 0)
                    {
                        originalVertexCount++;
                        continue;
                    }
                    else if (_returnPathPoints.Count == 3)
                    {
                        _returnPathPoints.Clear();
                    }
                    break;
                }

                bool foundMatch = false;

                LineSegment3 extendedLine = new LineSegment3();
                extendedLine.StartPoint = testSegment.StartPoint;
                // First leg from the bend point to the start guide line at i*fillSpacing along it.
                extendedLine.EndPoint = walkingLine.StartPoint + dirWalkingLine * (fillSpacing * i);

                Vector3 direction = new Vector3();

                double angleSignPositive = 0;
                double distanceInside = 0;
                // Wall alignment is tried only at 90 degrees, and only for the first accepted step
                // or for the final planned step once more than two steps (over six points) exist.
                if (_returnPathPoints.Count == 0 || (_returnPathPoints.Count > 6 && lastStep))
                {
                    //Line has to be close to the wall in question and align exactly with the CAD wall line
                    if (angle == 90d)
                    {
                        // Finds the nearest room-wall edge and its index in Edges.
                        var curvePointInfo = roomWalls.ClosestPointAndEdge(extendedLine.StartPoint);
                        Vector3 closestPoint = curvePointInfo.Item1;
                        int index = curvePointInfo.Item2;

                        LineSegment3 wallLine = roomWalls.Edges[index];
                        direction = wallLine.Direction();

                        distanceInside = closestPoint.DistanceTo(testSegment.StartPoint);
                        // Alignment needs the bend point within half a fillSpacing of that edge,
                        // and the edge parallel to ndirWalkingLine within 0.1 degree in either
                        // sense.
                        if (distanceInside < fillSpacing * 0.5)
                        {
                            angleSignPositive = direction.DotProduct(ndirWalkingLine);

                            double angle2 = double.MaxValue;
                            // A dot product near -1 means the wall runs opposite to
                            // ndirWalkingLine; flipping the vector keeps the Acos argument near
                            // +1, so both senses give a small angle.
                            if (angleSignPositive < -0.9)
                            {
                                angle2 = System.Math.Acos(direction.DotProduct(ndirWalkingLine * -1));
                            }
                            else
                            {
                                angle2 = System.Math.Acos(angleSignPositive);
                            }

                            if (System.Math.Abs(angle2) * 180 / System.Math.PI < 0.1)
                            {
                                foundMatch = true;
                                // A bend point closer than one unit to the wall moves along the
                                // bend line, which is perpendicular to the matched wall here,
                                // until it is one unit away: forward on the first step, backward
                                // on the last. For example, distanceInside 0.4 gives a shift of
                                // 0.6.
                                if (distanceInside < 1 && !lastStep)
                                {
                                    //add more distance if source (original wall line) is too close to the following (branched) wall
                                    extendedLine.StartPoint += dirPwLine * (1 - distanceInside);
                                }
                                else if (distanceInside < 1 && lastStep)
                                {
                                    //add more distance if source (original wall line) is too close to the following (branched) wall
                                    extendedLine.StartPoint -= dirPwLine * (1 - distanceInside);
                                }
                                // The first leg runs along the wall for firstLength and always
                                // points against ndirWalkingLine, whichever sense the wall edge
                                // has.
                                if (angleSignPositive > 0)
                                {
                                    extendedLine.EndPoint = testSegment.StartPoint - direction * firstLength;
                                }
                                else
                                {
                                    extendedLine.EndPoint = testSegment.StartPoint + direction * firstLength;
                                }
                            }
                        }
                    }
                }

                //Check for collisions with walls and other rooms. Shorten where needed
                IntersectAndModifySegment(ref extendedLine, openPolygonObstacles);

                //Length not enough after correction
                if (extendedLine.Length() < currentDistance)
                {
                    // After trimming against every obstacle, a first leg shorter than fillSpacing
                    // rejects the step.
                    if (_returnPathPoints.Count == 0)
                    {
                        originalVertexCount++;
                        continue;
                    }
                    else if (_returnPathPoints.Count == 3)
                    {
                        _returnPathPoints.Clear();
                    }
                    break;
                }

                LineSegment3 extendedLine2 = new LineSegment3();
                extendedLine2.StartPoint = testSegment.StartPoint;
                // Second leg from the same bend point to the end guide line at i*fillSpacing along
                // it.
                extendedLine2.EndPoint = walkingLine2.StartPoint + dirWalkingLine2 * (fillSpacing * i);

                if (foundMatch)
                {
                    // Repeats the one-unit nudge on extendedLine's start, which is the bend point
                    // written to the path below; extendedLine2 keeps the unshifted bend point as
                    // its start.
                    if (distanceInside < 1 && !lastStep)
                    {
                        extendedLine.StartPoint += dirPwLine * (1 - distanceInside);
                    }
                    else if (distanceInside < 1 && lastStep)
                    {
                        extendedLine.StartPoint -= dirPwLine * (1 - distanceInside);
                    }

                    // The second leg runs along the wall for secondLength, pointing along
                    // ndirWalkingLine, on the side of the bend opposite the first leg.
                    if (angleSignPositive > 0)
                    {
                        extendedLine2.EndPoint = testSegment.StartPoint + direction * secondLength;
                    }
                    else
                    {
                        extendedLine2.EndPoint = testSegment.StartPoint - direction * secondLength;
                    }
                }

                //Check for collisions with walls and other rooms. Shorten where needed.
                IntersectAndModifySegment(ref extendedLine2, openPolygonObstacles);

                //Length not enough after correction
                if (extendedLine2.Length() < currentDistance)
                {
                    if (_returnPathPoints.Count == 0)
                    {
                        originalVertexCount++;
                        continue;
                    }
                    else if (_returnPathPoints.Count == 3)
                    {
                        _returnPathPoints.Clear();
                    }
                    break;
                }

                // Order A writes first-leg end, bend, second-leg end; order B writes them
                // reversed. Three steps therefore give leg1,bend,leg2, leg2,bend,leg1,
                // leg1,bend,leg2.
                if (lastWasA)
                {
                    _returnPathPoints.Add(extendedLine.EndPoint);
                    _returnPathPoints.Add(extendedLine.StartPoint);
                    _returnPathPoints.Add(extendedLine2.EndPoint);
                }
                else
                {
                    _returnPathPoints.Add(extendedLine2.EndPoint);
                    _returnPathPoints.Add(extendedLine.StartPoint);
                    _returnPathPoints.Add(extendedLine.EndPoint);
                }
                lastWasA = !lastWasA;
            }

            //variables for the dynamic element
            lastWasA = true;

            double maxDistance0 = 0;
            double maxDistance1 = 0;
            double maxDistance2 = 0;

            // Probe length for dynamic spacing, just under two spacings: 39 for fillSpacing 20.
            double minMaxDistance = fillSpacing * 2 - 1;

            //the generated routing has a weird last point and has to be cut.
            if (_returnPathPoints.Count % 6 != 0)
            {
                // The count is always a multiple of three, so this drops one step to leave an even
                // count ending on the start side. For example, 15 points (five steps) become 12.
                _returnPathPoints.RemoveAt(_returnPathPoints.Count - 1);
                _returnPathPoints.RemoveAt(_returnPathPoints.Count - 1);
                _returnPathPoints.RemoveAt(_returnPathPoints.Count - 1);
            }

            //Tries to find the longest possible return lines for it to use when the dyanmic spacing option is turned on.
            //The dynamic option implies that the spacing between the return lines will dynamically alter to match the wall.
            //To avoid too small angles in the corner (or any corner) the return lines will have a buffer on their length.
            if (dynamicFillSpacing && _returnPathPoints.Count >= 12)
            {
                // Dynamic spacing needs at least two step pairs. Probes go from the first step's
                // three points backward along the three guide directions, and from the last step's
                // three points forward.
                Vector3[] directions = new Vector3[] { dirWalkingLine, dirPwLine, dirWalkingLine2 };
                Vector3[] startPointsA = new Vector3[]
                {
                    _returnPathPoints[0],
                    _returnPathPoints[1],
                    _returnPathPoints[2]
                };

                // Distance along the bend line from its start to the first accepted bend point; it
                // later moves the re-walk origin onto that step.
                maxDistance1 = pallelWalkingLine.StartPoint.DistanceTo(_returnPathPoints[1]);

                // Leg ends are first pulled half a spacing toward the bend so the probes start
                // inside the pattern's width.
                startPointsA[0] += ndirWalkingLine * 0.5 * fillSpacing;
                startPointsA[2] -= ndirWalkingLine2 * 0.5 * fillSpacing;

                // The last step is written in order B, so reading its three points backwards gives
                // first-leg end, bend, second-leg end, matching the directions array.
                Vector3[] startPointsB = new Vector3[]
                {
                    _returnPathPoints[_returnPathPoints.Count - 1],
                    _returnPathPoints[_returnPathPoints.Count - 2],
                    _returnPathPoints[_returnPathPoints.Count - 3]
                };
                startPointsB[0] += ndirWalkingLine * 0.5 * fillSpacing;
                startPointsB[2] -= ndirWalkingLine2 * 0.5 * fillSpacing;

                double maxQuery0a = double.MaxValue;

                for (int i = 0; i < startPointsA.Length; i++)
                {
                    // A probe succeeds only if it meets a crossable outline without meeting a
                    // non-crossable one, and its trimmed end lies within one fillSpacing of a room
                    // wall. Any failing probe disables extension at that end; the shortest
                    // successful probe is the gap that can be filled.
                    LineSegment3 lS0 = new LineSegment3(startPointsA[i], startPointsA[i] + directions[i] * -minMaxDistance);
                    if (!IntersectAndModifySpaceCollision(ref lS0, openPolygonObstacles))
                    {
                        canBeExtendedStart = false;
                        break;
                    }

                    Vector3 closestPoint = roomWalls.ClosestPoint(lS0.EndPoint);

                    if (closestPoint.DistanceTo(lS0.EndPoint) > fillSpacing)
                    {
                        canBeExtendedStart = false;
                        break;
                    }

                    double testQuery0 = lS0.Length();

                    if (testQuery0 < maxQuery0a)
                    {
                        maxQuery0a = testQuery0;
                    }
                }

                // If the loop stopped on its first probe the minimum is still MaxValue, and it is
                // reset to 0 here.
                if (maxQuery0a > minMaxDistance)
                {
                    maxQuery0a = 0;
                }

                double maxQuery0b = double.MaxValue;

                for (int i = 0; i < startPointsB.Length; i++)
                {
                    // Same probes at the far end, cast forward along the guide directions.
                    LineSegment3 lS0 = new LineSegment3(startPointsB[i], startPointsB[i] + directions[i] * minMaxDistance);
                    if (!IntersectAndModifySpaceCollision(ref lS0, openPolygonObstacles))
                    {
                        canBeExtendedEnd = false;
                        break;
                    }

                    Vector3 closestPoint = roomWalls.ClosestPoint(lS0.EndPoint);

                    if (closestPoint.DistanceTo(lS0.EndPoint) > fillSpacing)
                    {
                        canBeExtendedEnd = false;
                        break;
                    }

                    double testQuery0 = lS0.Length();

                    if (testQuery0 < maxQuery0b)
                    {
                        maxQuery0b = testQuery0;
                    }

                }

                if (maxQuery0b > minMaxDistance)
                {
                    maxQuery0b = 0;
                }

                if (canBeExtendedStart || canBeExtendedEnd)
                {
                    // Two units are held back from each gap as a buffer. A gap that falls below
                    // zero is clamped and disables its end; for example, probes of 39, 30 and 33
                    // give 30, then 28.
                    maxQuery0a -= 2;

                    //Make sure that the length of the line cannot go into negative
                    if (maxQuery0a < 0)
                    {
                        maxQuery0a = 0;
                        canBeExtendedStart = false;
                    }

                    maxQuery0b -= 2;
                    //Make sure that the length of the line cannot go into negative
                    if (maxQuery0b < 0)
                    {
                        maxQuery0b = 0;
                        canBeExtendedEnd = false;
                    }
                }

                maxDistance0 = maxQuery0a;
                maxDistance2 = maxQuery0b;

                //Keep only the longest enabled CAD line
                if (canBeExtendedStart && canBeExtendedEnd)
                {
                    // When both ends qualify, only the end whose bend point is nearer the room
                    // entry point is extended; the start wins ties.
                    Vector3 entryPoint = _patternDirector.PatternRouteConstrains.GetRoomEntryPoint();

                    double daA = entryPoint.DistanceTo(startPointsA[1]);
                    double daB = entryPoint.DistanceTo(startPointsB[1]);

                    if(daA <= daB)
                    {
                        canBeExtendedStart = true;
                        canBeExtendedEnd = false;
                    }
                    else
                    {
                        canBeExtendedStart = false;
                        canBeExtendedEnd = true;
                    }
                }


            }
            else
            {
                // Without dynamic spacing, or with fewer than two step pairs, the first walk is
                // kept unchanged.
                canBeExtendedStart = false;
                canBeExtendedEnd = false;
            }

            // Re-walks as many steps as were accepted (points/3), starting from the first accepted
            // bend point instead of the bend line's start.
            if (canBeExtendedStart || canBeExtendedEnd)
            {
                //Cutting off the material after the first step
                //Moving the start point relative to the cut-off
                roomSteps = _returnPathPoints.Count / 3;
                _returnPathPoints.Clear();
                originalVertexCount = 0;
                double usedMaxDistance = 0;

                //move them a little bit further away due to the cut-off
                pallelWalkingLine.StartPoint += dirPwLine * maxDistance1;
                walkingLine.StartPoint += dirWalkingLine * maxDistance1;
                walkingLine2.StartPoint += dirWalkingLine2 * maxDistance1;

                if (canBeExtendedStart)
                {
                    usedMaxDistance = maxDistance0;

                    // For a start extension the origin moves back by maxDistance0, and steps 1
                    // onward add it back, so only step 0 moves toward the wall. With maxDistance0
                    // = 28, step 0 sits 28 units before its former spot while step 1 stays put.
                    pallelWalkingLine.StartPoint -= dirPwLine * maxDistance0;
                    walkingLine.StartPoint -= dirWalkingLine * maxDistance0;
                    walkingLine2.StartPoint -= dirWalkingLine2 * maxDistance0;
                }
                else if (canBeExtendedEnd)
                {
                    // For an end extension only the final step is pushed further out, by
                    // maxDistance2.
                    usedMaxDistance = maxDistance2;
                }

                //A competent copy of the earlier direction generation
                for (int i = 0; i < roomSteps; i++)
                {
                    bool lastStep = false;

                    // Here lastStep also requires the final step to be written in order B. With an
                    // even step count this holds whenever no step was skipped.
                    if (i == roomSteps - 1 && !lastWasA)
                    {
                        lastStep = true;
                    }

                    // The same three-way choice of offset is applied to the bend point and to both
                    // leg ends below.
                    if (i >= 1 && canBeExtendedStart)
                    {
                        testSegment.StartPoint = pallelWalkingLine.StartPoint + dirPwLine * (usedMaxDistance + distanceBetween * i);
                    }
                    else if (canBeExtendedEnd && lastStep)
                    {
                        testSegment.StartPoint = pallelWalkingLine.StartPoint + dirPwLine * (distanceBetween * i + usedMaxDistance);
                    }
                    else
                    {
                        testSegment.StartPoint = pallelWalkingLine.StartPoint + dirPwLine * (distanceBetween * i);
                    }

                    testSegment.EndPoint = pallelWalkingLine.StartPoint + (dirPwLine * (distanceBetween * (i + 1)));

                    bool midPointInside = openPolygonObstacles[roomIndex].Item1.IsInsidePolygon(testSegment.StartPoint, true);

                    bool pointInsideOtherPolygon = false;

                    foreach (var item in openPolygonObstacles)
                    {
                        if (!item.Item2 && item.Item1.IsInsidePolygon(testSegment.StartPoint, true))
                        {
                            pointInsideOtherPolygon = true;
                            break;
                        }
                    }

                    if (!midPointInside || pointInsideOtherPolygon)
                    {
                        if (_returnPathPoints.Count == 0)
                        {
                            originalVertexCount++;
                            continue;
                        }
                        else if (_returnPathPoints.Count == 3)
                        {
                            _returnPathPoints.Clear();
                        }
                        break;
                    }

                    extendedLine1P1.StartPoint = testSegment.StartPoint;
                    if (i >= 1 && canBeExtendedStart)
                    {
                        extendedLine1P1.EndPoint = walkingLine.StartPoint + dirWalkingLine * (usedMaxDistance + i * fillSpacing);
                    }
                    else if (canBeExtendedEnd && lastStep)
                    {
                        extendedLine1P1.EndPoint = walkingLine.StartPoint + dirWalkingLine * (fillSpacing * i + usedMaxDistance);
                    }
                    else
                    {
                        extendedLine1P1.EndPoint = walkingLine.StartPoint + dirWalkingLine * (fillSpacing * i);
                    }

                    // Legs are trimmed and checked as in the first walk, but without wall
                    // alignment.
                    IntersectAndModifySegment(ref extendedLine1P1, openPolygonObstacles);
                    if (extendedLine1P1.Length() < currentDistance)
                    {
                        if (_returnPathPoints.Count == 0)
                        {
                            originalVertexCount++;
                            continue;
                        }
                        else if (_returnPathPoints.Count == 3)
                        {
                            _returnPathPoints.Clear();
                        }
                        break;
                    }

                    extendedLine1P2.StartPoint = testSegment.StartPoint;
                    if (i >= 1 && canBeExtendedStart)
                    {
                        extendedLine1P2.EndPoint = walkingLine2.StartPoint + dirWalkingLine2 * (usedMaxDistance + i * fillSpacing);
                    }
                    else if (canBeExtendedEnd && lastStep)
                    {
                        extendedLine1P2.EndPoint = walkingLine2.StartPoint + dirWalkingLine2 * (fillSpacing * i + usedMaxDistance);
                    }
                    else
                    {
                        extendedLine1P2.EndPoint = walkingLine2.StartPoint + dirWalkingLine2 * (fillSpacing * i);
                    }

                    IntersectAndModifySegment(ref extendedLine1P2, openPolygonObstacles);
                    if (extendedLine1P2.Length() < currentDistance)
                    {
                        if (_returnPathPoints.Count == 0)
                        {
                            originalVertexCount++;
                            continue;
                        }
                        else if (_returnPathPoints.Count == 3)
                        {
                            _returnPathPoints.Clear();
                        }
                        break;
                    }

                    if (lastWasA)
                    {
                        _returnPathPoints.Add(extendedLine1P1.EndPoint);
                        _returnPathPoints.Add(extendedLine1P1.StartPoint);
                        _returnPathPoints.Add(extendedLine1P2.EndPoint);
                    }
                    else
                    {
                        _returnPathPoints.Add(extendedLine1P2.EndPoint);
                        _returnPathPoints.Add(extendedLine1P1.StartPoint);
                        _returnPathPoints.Add(extendedLine1P1.EndPoint);
                    }

                    lastWasA = !lastWasA;
                }
            }

            //Final check for any sudden collisions. Necessary when direct line alignument is used
            //In practice only a 90d angle will utilize these.
            if (angle == 90d)
            {
                // For each pair of consecutive steps, the legs beside their junction are checked
                // for obstacle vertices lying too close.
                for (int i = 0; i + 4 < _returnPathPoints.Count; i += 3)
                {
                    // Unit direction of the current step's last-written leg, from its bend point
                    // outward.
                    Vector3 direction = _returnPathPoints[i + 2] - _returnPathPoints[i + 1];
                    direction.Normalize();

                    //Smaller is closser. This is not a push algorithm so we just remove the last bit.
                    double shortestDistance = double.MaxValue;
                    bool intersectionFound = false;

                    // Bend-to-bend segment of the two steps; near vertices are measured from it.
                    LineSegment3 directConnection = new LineSegment3(_returnPathPoints[i + 1], _returnPathPoints[i + 4]);

                    List<LineSegment3> intersectTestSegments = new List<LineSegment3>();

                    //First and last need to have two segments for the test loop
                    if (i == 0)
                    {
                        // The first junction tests only the next step's incoming leg, the last
                        // junction only the current outgoing leg, and inner junctions test both.
                        intersectTestSegments.Add(new LineSegment3(_returnPathPoints[i + 3], _returnPathPoints[i + 4]));
                    }
                    else if (i == _returnPathPoints.Count - 6)
                    {
                        intersectTestSegments.Add(new LineSegment3(_returnPathPoints[i + 1], _returnPathPoints[i + 2]));
                    }
                    else
                    {
                        intersectTestSegments.Add(new LineSegment3(_returnPathPoints[i + 1], _returnPathPoints[i + 2]));
                        intersectTestSegments.Add(new LineSegment3(_returnPathPoints[i + 3], _returnPathPoints[i + 4]));
                    }

                    for (int k = 0; k < obstacles.Count; k++)
                    {
                        double extraBuffer = 0;
                        if (obstacles[k].Item3)
                        {
                            // The buffer is one spacing for crossable obstacles and 0.51 spacing
                            // for the rest.
                            extraBuffer = fillSpacing * 1;
                        }
                        else
                        {
                            extraBuffer = fillSpacing * 0.51;
                        }
                        List<Vector3> extraCheckPoints = new List<Vector3>();
                        //Checks for closest points and the distances
                        //Filter out any points that are not too closse
                        foreach (Vector3 point in obstacles[k].Item4)
                        {
                            foreach (var item in intersectTestSegments)
                            {
                                // Records, for each raw obstacle vertex closer than the buffer,
                                // the nearest point on the tested leg.
                                Vector3 closesPoint = item.ClosestPoint(point);
                                double distance = closesPoint.DistanceTo(point);

                                if (distance < extraBuffer)
                                {
                                    extraCheckPoints.Add(closesPoint);
                                }

                            }
                        }

                        // Any recorded point marks a hit; shortestDistance keeps the smallest
                        // distance from the bend-to-bend line.
                        foreach (var item in extraCheckPoints)
                        {
                            intersectionFound = true;
                            double dist = directConnection.DistanceTo(item);
                            if (dist < shortestDistance)
                            {
                                shortestDistance = dist;
                            }
                        }
                    }
                    // The shorter of the two legs caps the value, so rewritten leg ends are never
                    // farther from their bends than that leg.
                    double distanceAdjustment = System.Math.Min(_returnPathPoints[i + 1].DistanceTo(_returnPathPoints[i + 2]), _returnPathPoints[i + 3].DistanceTo(_returnPathPoints[i + 4]));

                    //Final safety check in case an intersection is found with a really close wall.
                    shortestDistance = System.Math.Min(distanceAdjustment, shortestDistance);


                    if (intersectionFound)
                    {
                        // A hit closer than 1.5 spacings keeps only the first i points, dropping
                        // the current step and everything after it.
                        if (shortestDistance < fillSpacing * 1.5)
                        {
                            //Take us back to the same point where secondSegment was added
                            _returnPathPoints = _returnPathPoints.Take(i).ToList();
                            break;
                        }
                        else
                        {
                            // Otherwise both leg ends are pulled back to shortestDistance from
                            // their own bend points along the leg direction.
                            _returnPathPoints[i + 2] = _returnPathPoints[i + 1] + direction * shortestDistance;
                            _returnPathPoints[i + 3] = _returnPathPoints[i + 4] + direction * shortestDistance;
                        }
                    }

                    lastWasA = !lastWasA;
                }
            }

            //Sort intersection points relatively the fillSpacing.
            lastWasA = true;
            for (int i = 0; i + 4 < _returnPathPoints.Count; i += 3)
            {
                // Spacing pass over every junction. It limits the offset between the two leg ends
                // along the leg, pulls them clear of obstacle vertices, and on alternate junctions
                // moves them inward.
                Vector3 direction = _returnPathPoints[i + 2] - _returnPathPoints[i + 1];
                direction.Normalize();

                Vector3 oppositeDirection = direction * -1;

                Vector3 nextsegment = _returnPathPoints[i + 3] - _returnPathPoints[i + 2];
                // Projection of the junction segment on the leg direction. Beyond offset
                // (2*fillSpacing) the end that sticks out is pulled back; for fillSpacing 20 and a
                // projection of 55, the later end moves back 15.
                double angleLike = direction.DotProduct(nextsegment);

                if (System.Math.Abs(angleLike) > offset)
                {
                    double difference = System.Math.Abs(angleLike);

                    difference -= offset;

                    if (angleLike > 0.0)
                    {
                        _returnPathPoints[i + 3] = _returnPathPoints[i + 3] - direction * difference;
                    }
                    else
                    {
                        _returnPathPoints[i + 2] = _returnPathPoints[i + 2] - direction * difference;
                    }

                    nextsegment = _returnPathPoints[i + 3] - _returnPathPoints[i + 2];
                }

                nextsegment.Normalize();

                // Quadrilateral made of the two bends and the two junction ends.
                PolyLine3 samplingSegment = new PolyLine3(new List<Vector3>() { _returnPathPoints[i + 1], _returnPathPoints[i + 2], _returnPathPoints[i + 3], _returnPathPoints[i + 4] }, true);

                //Check for a collision and correct the polygon if needed
                foreach (var item in obstacles)
                {
                    foreach (Vector3 point in item.Item4)
                    {
                        if (samplingSegment.IsInsidePolygon(point, true))
                        {
                            // An obstacle vertex inside the quadrilateral and nearer the bend than
                            // a leg end pulls that end back to the vertex's position along the
                            // leg.
                            double checkAngle = (point - _returnPathPoints[i + 2]).DotProduct(oppositeDirection);

                            if (checkAngle > 0)
                            {
                                _returnPathPoints[i + 2] = _returnPathPoints[i + 2] + oppositeDirection * checkAngle;
                            }

                            checkAngle = (point - _returnPathPoints[i + 3]).DotProduct(oppositeDirection);

                            if (checkAngle > 0)
                            {
                                _returnPathPoints[i + 3] = _returnPathPoints[i + 3] + oppositeDirection * checkAngle;
                            }
                        }
                    }
                }

                // On every second junction (i = 3, 9, ...) the end positions are saved and both
                // ends are pulled one spacing toward the bends. The saved positions later become
                // the return path's guide points.
                if (!lastWasA)
                {
                    originalReturnPathPoints.Add(_returnPathPoints[i + 2]);
                    originalReturnPathPoints.Add(_returnPathPoints[i + 3]);
                    _returnPathPoints[i + 2] = _returnPathPoints[i + 2] + oppositeDirection * (fillSpacing);
                    _returnPathPoints[i + 3] = _returnPathPoints[i + 3] + oppositeDirection * (fillSpacing);
                }

                lastWasA = !lastWasA;
            }

            //The end point needs to be map on the original start point to avoid unnecessary extra product
            if (originalReturnPathPoints.Count > 0 && _returnPathPoints.Count > 0)
            {
                // Reversed so the guide points run from the far end back toward the start, then
                // closed with the path's first point.
                originalReturnPathPoints.Reverse();
                originalReturnPathPoints.Add(_returnPathPoints[0]);
            }

            //The final pass/ write the data to the final storage
            if (_returnPathPoints.Count >= 6)
            {
                // An odd step count drops the final step and, when more than two guide points
                // exist, the first guide point.
                if (_returnPathPoints.Count % 6 != 0)
                {
                    _returnPathPoints.RemoveAt(_returnPathPoints.Count - 1);
                    _returnPathPoints.RemoveAt(_returnPathPoints.Count - 1);
                    _returnPathPoints.RemoveAt(_returnPathPoints.Count - 1);
                    if (originalReturnPathPoints.Count > 2)
                    {
                        originalReturnPathPoints.RemoveAt(0);
                    }
                }

                // One dent per step pair. indexBeforeReturnPath is taken before the return path is
                // appended and before the removal below.
                int numDents = _returnPathPoints.Count / 6;
                int indexBeforeReturnPath = _returnPathPoints.Count - 1;

                List<Vector3> outline = new List<Vector3>();

                Vector3 normalA = new Vector3();

                // Unless the Y offset between the last path point and the first guide point equals
                // fillSpacing to 1e-7, the last path point is put in front of the guide list; in
                // either case it is removed from the serpentine.
                if (originalReturnPathPoints.Count > 2)
                {
                    //Clone the point from Start cut
                    if (System.Math.Abs((_returnPathPoints[_returnPathPoints.Count - 1] - originalReturnPathPoints[0]).Y - fillSpacing) > 0.0000001)
                    {
                        originalReturnPathPoints.Insert(0, _returnPathPoints[_returnPathPoints.Count - 1]);
                    }
                    _returnPathPoints.RemoveAt(_returnPathPoints.Count - 1);

                    //Correct the dynamic spacing
                    double distanceToW0 = walkingLine.DistanceTo(originalReturnPathPoints[0]);
                    // The first guide point is raised along ndirWalkingLine to the second point's
                    // distance from the start guide line, or by a token 1e-5 when the second is
                    // not farther.
                    double distanceToW1 = walkingLine.DistanceTo(originalReturnPathPoints[1]) - distanceToW0;

                    double offset1 = 0.00001;

                    if (distanceToW1 > offset1)
                    {
                        originalReturnPathPoints[0] = originalReturnPathPoints[0] + ndirWalkingLine * distanceToW1;
                    }
                    else
                    {
                        originalReturnPathPoints[0] = originalReturnPathPoints[0] + ndirWalkingLine * offset1;
                    }

                    // The last guide point gets the same treatment against its predecessor.
                    double distanceToW2 = walkingLine.DistanceTo(originalReturnPathPoints[originalReturnPathPoints.Count - 2]);
                    double distanceToW3 = walkingLine.DistanceTo(originalReturnPathPoints[originalReturnPathPoints.Count - 1]);

                    double diff = distanceToW2 - distanceToW3;

                    if (diff > offset1)
                    {
                        originalReturnPathPoints[originalReturnPathPoints.Count - 1] = originalReturnPathPoints[originalReturnPathPoints.Count - 1] + ndirWalkingLine * diff;
                    }
                    else
                    {
                        originalReturnPathPoints[originalReturnPathPoints.Count - 1] = originalReturnPathPoints[originalReturnPathPoints.Count - 1] + ndirWalkingLine * offset1;
                    }
                    // The last guide point then replaces the serpentine's first point, so path and
                    // return path meet.
                    _returnPathPoints[0] = originalReturnPathPoints[originalReturnPathPoints.Count - 1];


                    //add points to insert the line and correct it
                    for (int i = 1; i < originalReturnPathPoints.Count; i++)
                    {
                        Vector3 point1 = originalReturnPathPoints[i - 1];
                        double distA = walkingLine.DistanceTo(point1);

                        double distB = walkingLine.DistanceTo(originalReturnPathPoints[i]);

                        // Flags a jump of more than two spacings in distance from the start guide
                        // line between consecutive guide points.
                        bool closeDist = (distB > distA && distB - distA > 2 * fillSpacing);

                        bool closeDist2 = (distA > distB && distA - distB > 2 * fillSpacing);


                        outline.Add(point1);

                        //This should reduce sudden angles
                        if (closeDist)
                        {
                            // The extra point is one spacing along the start guide line from
                            // whichever point is nearer that line: backward from the first,
                            // forward from the second.
                            normalA = dirWalkingLine * -fillSpacing + point1;
                        }
                        else if (closeDist2)
                        {
                            normalA = dirWalkingLine * fillSpacing + originalReturnPathPoints[i];
                        }

                        if (closeDist2 || closeDist)
                        {
                            // The extra point snaps onto the room outline if within a quarter
                            // spacing of it.
                            Vector3 newPoint = openPolygonObstacles[roomIndex].Item1.ClosestPoint(normalA);

                            Vector3 closestPoint = openPolygonObstacles[roomIndex].Item1.ClosestPoint(normalA);
                            if (closestPoint.DistanceTo(normalA) < 0.25 * fillSpacing)
                            {
                                normalA = newPoint;
                            }

                            // The extra point is kept only when inside a room polygon and not
                            // inside a non-room obstacle. A point within 0.001 of such an
                            // obstacle's outline still counts as outside.
                            bool insideOtherPolygon = false;
                            bool insideRoom = false;

                            foreach (var item in openPolygonObstacles)
                            {
                                if (!item.Item2 && item.Item1.IsInsidePolygon(normalA, true))
                                {
                                    closestPoint = item.Item1.ClosestPoint(normalA);

                                    if (closestPoint.DistanceTo(normalA) > 0.001)
                                    {
                                        insideOtherPolygon = true;
                                    }
                                }
                                else if (item.Item2 && item.Item1.IsInsidePolygon(normalA, true))
                                {
                                    insideRoom = true;
                                }
                            }
                            if (!insideOtherPolygon && insideRoom)
                            {
                                outline.Add(normalA);
                            }

                        }
                    }
                    // Closes the guide list on the serpentine's first point unless it already ends
                    // there.
                    if (!outline[outline.Count - 1].ApproximatelyEquals(_returnPathPoints[0], 0.0000001))
                    {
                        outline.Add(_returnPathPoints[0]);
                    }
                }


                // Routes along the guide points, detouring around obstacle outlines, and appends
                // the result to the path; it can also clear the whole path.
                AddReturnPath(openPolygonObstacles, outline);

                // Outlines are built only when more than one step's points remain.
                if (_returnPathPoints.Count > 3)
                {
                    // Angles below 90 change how ExtendOutline offsets the last bend and where it
                    // stops along the return path.
                    bool isLPattern = angle < 90;
                    // The first call gives the footprint with zero extension; the second grows it
                    // by just under CollisionDistance.
                    ExtendOutline(ref _simplifiedFilledShape, numDents, dirWalkingLine, ndirWalkingLine, dirPwLine, ndirWalkingLine2, dirWalkingLine2, 0, indexBeforeReturnPath, offset, isLPattern, walkingLine.StartPoint);
                    ExtendOutline(ref _simplifiedObstacleShape, numDents, dirWalkingLine, ndirWalkingLine, dirPwLine, ndirWalkingLine2, dirWalkingLine2, _patternOptions.CollisionDistance * 0.99, indexBeforeReturnPath, offset, isLPattern, walkingLine.StartPoint);

                    // Simplification comes after both outlines because ExtendOutline reads path
                    // points by step position.
                    SimplyfyShape(ref _returnPathPoints);
                    SimplyfyShape(ref _simplifiedFilledShape);
                    SimplyfyShape(ref _simplifiedObstacleShape);
                }
            }
            else
            {
                // Fewer than one full step pair leaves nothing to publish.
                _returnPathPoints.Clear();
            }
            prepared = true;
        }



        /// <summary>
        /// Removes collinear points in place. A middle point is kept only where the direction turns
        /// and the next point is not within 0.001 of it; both ends are kept. Because the absolute
        /// dot product is used, a straight reversal along the same line counts as straight. For
        /// example, (0,0),(1,0),(2,0),(2,1) becomes (0,0),(2,0),(2,1).
        /// </summary>
        public void SimplyfyShape(ref List<Vector3> targetList)
        {
            // Lists of three points or fewer are left as they are, apart from the closing check
            // below.
            if (targetList.Count > 3)
            {
                List<Vector3> simplePoints = new List<Vector3>();

                simplePoints.Add(targetList[0]);

                Vector3 lastPoint = targetList[0];
                Vector3 midPoint = targetList[1];
                Vector3 testPoint = new Vector3();

                Vector3 lastDirection = midPoint - lastPoint;
                lastDirection.Normalize();
                Vector3 direction = new Vector3();

                foreach (var item in targetList.GetRange(2, targetList.Count - 2))
                {
                    testPoint = item;
                    direction = testPoint - midPoint;
                    direction.Normalize();

                    // A turn counts when the absolute cosine between this segment and the last
                    // kept direction differs from 1 by more than 0.001.
                    double angleDA = System.Math.Abs(System.Math.Abs(direction.DotProduct(lastDirection)) - 1);

                    bool cooldofPointApprox = testPoint.ApproximatelyEquals(midPoint, 0.001);

                    if (angleDA > 0.001 && !cooldofPointApprox)
                    {
                        simplePoints.Add(midPoint);
                        lastDirection = direction;
                    }
                    // A dropped point is replaced by the next, so near-duplicates collapse and
                    // lastDirection stays that of the last kept turn.
                    midPoint = testPoint;
                }

                // The original last point is always kept.
                simplePoints.Add(targetList[targetList.Count - 1]);

                targetList.Clear();
                for (int i = 0; i < simplePoints.Count; i++)
                {
                    targetList.Add(simplePoints[i]);
                }
            }

            // A list whose last point repeats its first, within 1e-7, loses that closing
            // duplicate.
            if (targetList[0].ApproximatelyEquals(targetList[targetList.Count - 1], 0.0000001))
            {
                targetList.RemoveAt(targetList.Count - 1);
            }
        }

        /// <summary>
        /// Creates an outline for a obstacle region surrounding the return path.
        /// </summary>
        /// <param name="targetList"></param>
        /// <param name="numDents"></param>
        /// <param name="startLineDirection"></param>
        /// <param name="startToBendLineDirection"></param>
        /// <param name="bendLineDirection"></param>
        /// <param name="bendLineToEndLineDirection"></param>
        /// <param name="endLineDirection"></param>
        /// <param name="extensionDistance"></param>
        /// <param name="indexBeforeReturnPath"></param>
        /// <param name="distanceLimit"></param>
        /// <param name="isLPattern"></param>
        /// <param name="startPoint"></param>
        public void ExtendOutline(ref List<Vector3> targetList, int numDents, Vector3 startLineDirection, Vector3 startToBendLineDirection, Vector3 bendLineDirection, Vector3 bendLineToEndLineDirection, Vector3 endLineDirection, double extensionDistance, int indexBeforeReturnPath, double distanceLimit, bool isLPattern, Vector3 startPoint)
        {
            // Builds a closed outline around the serpentine by offsetting chosen path points by
            // extensionDistance. It takes the first step's points and its junction, then the
            // second-leg-side junction of each step pair, the last bend, and the return-path
            // points. With extensionDistance 0 the outline passes through the path points
            // themselves.
            targetList.Add(_returnPathPoints[0] + startLineDirection * (-extensionDistance) + startToBendLineDirection * (-extensionDistance));
            targetList.Add(_returnPathPoints[1] + bendLineDirection * (-extensionDistance));
            targetList.Add(_returnPathPoints[2] + bendLineToEndLineDirection * extensionDistance + endLineDirection * (-extensionDistance));
            targetList.Add(_returnPathPoints[3] + bendLineToEndLineDirection * extensionDistance);
            // Middle step pairs add their second-leg-side junction pushed along
            // bendLineToEndLineDirection.
            for (int i = 1; i < numDents - 1; i++)
            {
                targetList.Add(_returnPathPoints[i * 6 + 2] + bendLineToEndLineDirection * extensionDistance);
                targetList.Add(_returnPathPoints[i * 6 + 3] + bendLineToEndLineDirection * extensionDistance);
            }
            targetList.Add(_returnPathPoints[(numDents - 1) * 6 + 2] + bendLineToEndLineDirection * extensionDistance);
            targetList.Add(_returnPathPoints[(numDents - 1) * 6 + 3] + bendLineToEndLineDirection * extensionDistance + endLineDirection * extensionDistance);
            // The last bend point is offset like the start corner for angles below 90, and only
            // along the bend line otherwise.
            int pointIndex = indexBeforeReturnPath - 1;
            if (isLPattern)
            {
                targetList.Add(_returnPathPoints[pointIndex] + startLineDirection * extensionDistance + startToBendLineDirection * (-extensionDistance));
            }
            else
            {
                targetList.Add(_returnPathPoints[pointIndex] + bendLineDirection * extensionDistance);
            }
            pointIndex++;
            // The point after the last bend is offset back across the legs and forward along the
            // start line.
            targetList.Add(_returnPathPoints[pointIndex] + startToBendLineDirection * (-extensionDistance) + startLineDirection * extensionDistance);
            Vector3 normalA = new Vector3();
            pointIndex++;
            // Stop-point search: startPoint is the start guide line's start.
            double distStartToPA = _returnPathPoints[0].DistanceTo(startPoint);
            bool longExtensionDist = extensionDistance > 1;
            bool distStartSmallerExtensionDist = distStartToPA < extensionDistance;
            int closestIndex = 0;
            double shortestDirDist = distStartToPA;
            // For non-L patterns with an extension above one unit and a first point at least that
            // far from startPoint, the return path is walked only up to the point nearest
            // startPoint. Index 0 wins unless another point is strictly closer.
            if (!distStartSmallerExtensionDist && longExtensionDist && !isLPattern)
            {
                for (int i = 0; i < _returnPathPoints.Count; i++)
                {
                    double distance = _returnPathPoints[i].DistanceTo(startPoint);

                    if (distance < shortestDirDist)
                    {
                        shortestDirDist = distance;
                        closestIndex = i;
                    }
                }
            }

            int finalIterationValue = _returnPathPoints.Count;

            if (longExtensionDist && !distStartSmallerExtensionDist && !isLPattern)
            {
                finalIterationValue = closestIndex;
            }

            for (int i = pointIndex; i < finalIterationValue; i++)
            {
                // Interior points next to a segment shorter than one spacing (half of
                // distanceLimit) are only pushed back along startToBendLineDirection.
                if (i > pointIndex && i < _returnPathPoints.Count - 1)
                {
                    normalA = _returnPathPoints[i] - _returnPathPoints[i - 1];
                    Vector3 normalB = _returnPathPoints[i + 1] - _returnPathPoints[i];
                    bool insideCSD = normalB.Norm() < distanceLimit * 0.5;
                    bool insideCSF = normalA.Norm() < distanceLimit * 0.5;

                    if (insideCSD | insideCSF)
                    {
                        targetList.Add(_returnPathPoints[i] + startToBendLineDirection * (-extensionDistance));
                    }
                    else
                    {
                        // The four tests look for corners where one neighbouring segment runs
                        // along the start line and the other crosses it by more than
                        // distanceLimit. They then add a plus or minus startLineDirection offset,
                        // chosen by which way the crossing goes.
                        double aAngle = normalB.DotProduct(startToBendLineDirection);

                        double aAngle2 = normalA.DotProduct(startToBendLineDirection);

                        normalB.Normalize();
                        normalA.Normalize();

                        //pick extended points based on an angle match
                        if (System.Math.Abs(normalA.DotProduct(startLineDirection)) > 0.9 && aAngle > distanceLimit && normalB.DotProduct(startToBendLineDirection) > 0.9)
                        {
                            targetList.Add(_returnPathPoints[i] + startToBendLineDirection * (-extensionDistance) + startLineDirection * (-1 * extensionDistance));
                        }
                        else if (System.Math.Abs(normalB.DotProduct(startLineDirection)) > 0.9 && aAngle2 < -distanceLimit && normalA.DotProduct(startToBendLineDirection) < -0.9)
                        {
                            targetList.Add(_returnPathPoints[i] + startToBendLineDirection * (-extensionDistance) + startLineDirection * (1 * extensionDistance));
                        }
                        else if (System.Math.Abs(normalB.DotProduct(startLineDirection)) > 0.9 && aAngle2 > distanceLimit && normalA.DotProduct(startToBendLineDirection) > 0.9)
                        {
                            targetList.Add(_returnPathPoints[i] + startToBendLineDirection * (-extensionDistance) + startLineDirection * (-1 * extensionDistance));
                        }
                        else if (System.Math.Abs(normalA.DotProduct(startLineDirection)) > 0.9 && aAngle < -distanceLimit && normalB.DotProduct(startToBendLineDirection) < -0.9)
                        {
                            targetList.Add(_returnPathPoints[i] + startToBendLineDirection * (-extensionDistance) + startLineDirection * (1 * extensionDistance));
                        }
                        else
                        {
                            targetList.Add(_returnPathPoints[i] + startToBendLineDirection * (-extensionDistance));
                        }
                    }
                }
                else
                {
                    targetList.Add(_returnPathPoints[i] + startToBendLineDirection * (-extensionDistance));
                }
            }

            // Closes the outline, either at the stop point offset like the first corner or by
            // repeating the first entry. For L patterns closestIndex stays 0, so both choices give
            // the same point.
            if (longExtensionDist && !distStartSmallerExtensionDist)
            {
                targetList.Add(_returnPathPoints[closestIndex] + startLineDirection * (-extensionDistance) + startToBendLineDirection * (-extensionDistance));
            }
            else
            {
                targetList.Add(targetList[0]);
            }

        }


        /// <summary>
        /// Joins needed points together before the final assembly.
        /// </summary>
        /// <param name="polygonObstacles"></param>
        /// <param name="guidingPoints"></param>
        private void AddReturnPath(List<(PolyLine3 polyLine3, bool isRoom, bool canBeCrossed)> polygonObstacles, List<Vector3> guidingPoints)
        {
            // Joins consecutive guide points with straight segments. Where a segment crosses an
            // outline twice in a row, the two crossings are bridged by walking along that outline
            // with MoveAlongPolygon.
            if (_returnPathPoints.Count > 1 && guidingPoints.Count > 1)
            {
                Vector3 previousPoint = guidingPoints.First();

                List<Vector3> extraRoutingPoints = new List<Vector3>() { previousPoint };

                foreach (Vector3 curPoint in guidingPoints.GetRange(1, guidingPoints.Count - 1))
                {
                    LineSegment3 directConnection = new LineSegment3(previousPoint, curPoint);

                    List<Vector3> intersections = new List<Vector3>();
                    //Helper list connecting wall index and crossing points with the closest points being at the beginning.
                    List<(Vector3, int)> indexAndPositionList = new List<(Vector3, int)>();

                    for (int k = 0; k < polygonObstacles.Count; k++)
                    {
                        // The shared intersections list is cleared after each obstacle, so every
                        // hit is tagged with its own obstacle index.
                        polygonObstacles[k].polyLine3.IntersectWithLine(directConnection, ref intersections, true);
                        if (intersections.Count > 0)
                        {
                            //Index and position list is used to determine the distance to the polyline so this is proper order of the points
                            foreach (var item in intersections)
                            {
                                indexAndPositionList.Add((item, k));
                            }
                            intersections.Clear();
                        }
                    }

                    //Sort list
                    indexAndPositionList.Sort((x, y) =>
                    {
                        // Crossings are sorted by distance from the segment start, so adjacent
                        // entries are consecutive along the segment.
                        double distanceX = x.Item1.DistanceTo(directConnection.StartPoint);
                        double distanceY = y.Item1.DistanceTo(directConnection.StartPoint);
                        return distanceX.CompareTo(distanceY);
                    });

                    //Iterate through the sorted list. Use the indexes to determine which way to go,
                    //when index is different between points use the direct connection points
                    //Add point in between.
                    if (indexAndPositionList.Count > 0)
                    {
                        for (int i = 0; i < indexAndPositionList.Count - 1; i++)
                        {
                            // Adjacent crossings on two different outlines are skipped when
                            // neither is a room. If either is a room, the whole path is cleared,
                            // so no outlines are built and nothing is published.
                            if (indexAndPositionList[i].Item2 != indexAndPositionList[i + 1].Item2)
                            {
                                bool room = polygonObstacles[indexAndPositionList[i].Item2].isRoom;
                                bool room2 = polygonObstacles[indexAndPositionList[i + 1].Item2].isRoom;

                                if (!room && !room2)
                                {
                                    continue;
                                }

                                _returnPathPoints.Clear();
                                return;
                            }

                            // Both crossings are on the same outline, so the route follows that
                            // outline between them.
                            Vector3 pointA = indexAndPositionList[i].Item1;
                            Vector3 pointB = indexAndPositionList[i + 1].Item1;
                            int index = indexAndPositionList[i].Item2;

                            List<Vector3> movePoints = MoveAlongPolygon(pointA, pointB, polygonObstacles[index].polyLine3);
                            extraRoutingPoints.AddRange(movePoints);
                        }
                    }

                    // Each guide point is added after any detour that precedes it.
                    extraRoutingPoints.Add(curPoint);
                    previousPoint = curPoint;
                }

                // The routed points are appended after the existing path points.
                for (int i = 0; i < extraRoutingPoints.Count; i++)
                {
                    _returnPathPoints.Add(extraRoutingPoints[i]);
                }
            }
        }

        /// <summary>
        /// Returns lPoint, the outline vertices between the edges nearest to lPoint and nPoint
        /// along the shorter way round, and nPoint. Nearest edges are chosen with strict less-than,
        /// so the lower index wins ties.
        /// </summary>
        private List<Vector3> MoveAlongPolygon(Vector3 lPoint, Vector3 nPoint, PolyLine3 polygon)
        {
            int startEdge = 0;
            double startDist = float.MaxValue;
            double endDist = float.MaxValue;
            int endEdge = 0;
            double[] edgeLengths = new double[polygon.Edges.Count];

            //Find the closest edges and save their indexes, also save edge lengths
            for (int j = 0; j < polygon.Edges.Count; j++)
            {
                LineSegment3 edge = polygon.Edges[j];
                double distance = edge.DistanceTo(lPoint);
                edge = polygon.Edges[j];
                double distance2 = edge.DistanceTo(nPoint);
                if (distance < startDist)
                {
                    startEdge = j;
                    startDist = distance;
                }
                if (distance2 < endDist)
                {
                    endEdge = j;
                    endDist = distance2;
                }
                edgeLengths[j] = polygon.Edges[j].Length();
            }

            //Dummy variables for tracking progress
            //Sum of all edges length
            double polygonLength = edgeLengths.Sum();
            //Distance to travel if this path is followed
            double tempConnectionLength = 0;
            // Forward length is the rest of the start edge, every whole edge strictly between, and
            // the end edge's start to nPoint; backward is the perimeter minus that. For example,
            // perimeter 40 and forward 12 give backward 28, so the forward vertices are used.
            tempConnectionLength += polygon.Edges[startEdge].EndPoint.DistanceTo(lPoint);

            //Length of the path when travelling forward along the polygon
            for (int i = startEdge + 1; i % polygon.Edges.Count != endEdge; i++)
            {
                int index = i % polygon.Edges.Count;
                tempConnectionLength += edgeLengths[index];
            }
            tempConnectionLength += polygon.Edges[endEdge].StartPoint.DistanceTo(nPoint);

            //Length of the path when travelling backward along the polygon
            double tempConnectionLength2 = polygonLength - tempConnectionLength;

            List<Vector3> newPoints = new List<Vector3>();
            newPoints.Add(lPoint);

            //Travel in both directions. End points are chained together to form a path.
            if (tempConnectionLength < tempConnectionLength2)
            {
                // The forward walk adds each edge's end point from startEdge up to, but not
                // including, endEdge. If both points lie nearest the same edge, this loop and the
                // backward one end at once, and only the two points are returned.
                for (int i = startEdge; i % polygon.Edges.Count != endEdge; i++)
                {
                    int index = i % polygon.Edges.Count;
                    newPoints.Add(polygon.Edges[index].EndPoint);
                }
            }
            else
            {
                // Starting at startEdge plus the edge count keeps i positive while counting down,
                // so the modulo never goes negative; each visited edge adds its start point.
                for (int i = startEdge + polygon.Edges.Count; i % polygon.Edges.Count != endEdge; i--)
                {
                    int index = i % polygon.Edges.Count;
                    newPoints.Add(polygon.Edges[index].StartPoint);
                }
            }
            newPoints.Add(nPoint);
            return newPoints;
        }
        /// <summary>
        /// Publishes the prepared section: filled boundary first, then obstacle boundary, then the
        /// path, after which the lists are cleared. Returns false when any list is empty, which
        /// includes every later call until SetPatternDirector resets preparation.
        /// </summary>
        public bool GenerateNextSection()
        {
            if (_patternDirector == null)
            {
                throw new InvalidOperationException("Initialization not done.");
            }

            if (!prepared)
            {
                PrepareGeneration();
            }

            // All three lists must be non-empty; an early exit or a cleared path in
            // PrepareGeneration leaves at least the path empty.
            if (_simplifiedFilledShape.Count > 0 && _simplifiedObstacleShape.Count > 0 && _returnPathPoints.Count > 0)
            {
                //Reverse fill direction means that the image is rotated 180 degrees 
                if (_patternOptions.ReverseFillDirection)
                {
                    // The lists are reversed in place, so the published path starts from its other
                    // end.
                    _simplifiedFilledShape.Reverse();
                    _simplifiedObstacleShape.Reverse();
                    _returnPathPoints.Reverse();

                    _patternDirector.UpdateFilledBoundary(_simplifiedFilledShape);
                    _patternDirector.UpdateObstacleBoundary(_simplifiedObstacleShape);
                    _patternDirector.AddNewPatternSection(_returnPathPoints);

                }
                else
                {
                    _patternDirector.UpdateFilledBoundary(_simplifiedFilledShape);
                    _patternDirector.UpdateObstacleBoundary(_simplifiedObstacleShape);
                    _patternDirector.AddNewPatternSection(_returnPathPoints);
                }

                // After clearing, prepared stays true, so the next call finds empty lists and
                // returns false without recomputing.
                _simplifiedFilledShape.Clear();
                _simplifiedObstacleShape.Clear();
                _returnPathPoints.Clear();
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}

/*
 * Generates one back-and-forth L-shaped pattern section inside the filled area supplied by an
 * LShapePatternDirector, and hands it to the director as route points plus a collision outline.
 * GenerateNextSection prepares lazily: PrepareGeneration steps along a diagonal base line,
 * alternating between its two ends toward the middle, and for each step builds a vertical and a
 * horizontal leg clipped by obstacles, storing three points per accepted step. Those points are
 * copied into the collision-shape buffer, which ExtendOutline can rewrite as an offset outline.
 * After one hand-over both buffers are emptied while prepared stays set, so later calls return
 * false until SetPatternDirector is called again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Domain.UFH.Routing.Interfaces;
using BelviLix.AutoDesign.Domain.UFH.Routing.WorldBoundaries;
using BelviLix.AutoDesign.Math.Models;
using Space = BelviLix.AutoDesign.Domain.Models.Space;

namespace BelviLix.AutoDesign.Domain.UFH.Routing
{
    internal class SpiralPatternGenerator : IPatternGenerator
    {
        private PatternOptions _patternOptions;
        private LShapePatternDirector _patternDirector;


        /// <summary>
        /// Fixed buffers of 256 points; _patternEndIdx and _collisionShapeEndIdx give how many
        /// entries are in use, and entries past them are left over from earlier runs.
        /// </summary>
        private Vector3[] _returnPathPoints = new Vector3[256]; // 256
        private Vector3[] _simplifiedCollisionShape = new Vector3[256]; // 256

        /// <summary>
        /// Set once PrepareGeneration has run, even when it found nothing to add; cleared by
        /// SetPatternDirector so a new director triggers a fresh generation.
        /// </summary>
        private bool prepared;

        private int _patternEndIdx;
        private int _collisionShapeEndIdx;

        /// <summary>
        /// Create pattern generator
        /// </summary>
        public SpiralPatternGenerator(PatternOptions po)
        {
            _patternOptions = po;
        }

        public void SetPatternDirector(LShapePatternDirector patternDirector)
        {
            this._patternDirector = patternDirector;
            prepared = false;
        }

        /// <summary>
        /// Each obstacle the segment hits moves its end point to the hit, and later obstacles are
        /// tested against the already shortened segment. Hits at the start point are ignored so
        /// that a segment starting on an outline is not cut to zero length.
        /// </summary>
        private void IntersectAndModifySegment(ref LineSegment3 testSegment, List<(PolyLine3, bool)> polygonObstacles)
        {
            var intersection = new Vector3();
            for (int i = 0; i < polygonObstacles.Count; i++)
            {
                if (polygonObstacles[i].Item1.Intersects(testSegment, ref intersection) && !intersection.ApproximatelyEquals(testSegment.StartPoint))
                {
                    testSegment.EndPoint = intersection;
                }
            }
        }
        /// <summary>
        /// Fills _returnPathPoints with three points per accepted step and then copies them into
        /// the collision shape. The loop stops at the first step after the first accepted one that
        /// leaves the filled area, touches another obstacle or gets clipped.
        /// </summary>
        private void PrepareGeneration()
        {
            _patternEndIdx = 0;
            _collisionShapeEndIdx = 0;

            // INPUTS

            double w_room = 2550;
            // The base line's lower end sits at this height above the x axis.
            double b_room = 3000;
            double b_filled = 3000;

            var w_pe = _patternOptions.FillSpacing;
            // Number of steps along the base line; a FillSpacing of 150 gives 2550 / 150 = 17,
            // plus 1, so 18 steps.
            var P_P_N = (int)(w_room / w_pe) + 1;

            // With no steps both buffer counts stay 0, so GenerateNextSection returns false.
            if (P_P_N < 1) // not even the first test segment fits
            {
                prepared = true;
                return;
            }

            // Item4 holds each entry's outline points and Item2 marks the filled area; at least
            // one entry is needed because the filled-area polyline is indexed directly below.
            var allPolygonObstacles = _patternDirector.PatternRouteConstrains.GetObstacles();
            var polylineObstaclesList = new List<(PolyLine3, bool)>();

            int filledAreaIndex = 0;

            for (int j = 0; j < allPolygonObstacles.Count; j++)
            {
                // Repeated points are dropped before the polyline is built.
                polylineObstaclesList.Add((new PolyLine3(allPolygonObstacles[j].Item4.Distinct().ToList(), true), allPolygonObstacles[j].Item2));

                // If several entries are marked, the last one wins; if none is, entry 0 is treated
                // as the filled area.
                if (allPolygonObstacles[j].Item2) // remember the filled area entry
                {
                    filledAreaIndex = j;
                }
            }




            // create the segment to base the generation on
            var segment = new LineSegment3(new Vector3(0, 0, 0), new Vector3(w_room, 0, 0));
            var segDir = segment.Direction();
            // angle from C_Total.X
            var alpha = 0.0;
            double b_empty = 0.0;
            double extendLength = 0.0;
            // With alpha at 0 the first branch runs: extendLength is 2550 and b_empty is 0.
            if (alpha < 90.0)
            {
                extendLength = w_room * (90.0 - alpha) / 90.0;
                b_empty = (0);
            }
            else if (alpha >= 90.0)
            {
                extendLength = 0.0;
                b_empty = (w_room * (alpha - 90.0) / 90.0);
            }

            // newStart is (0, 5550) and newEnd is (2550, 3000), so the base line falls at 45
            // degrees from left to right.
            var newStart = new Vector3(0, b_room + extendLength, 0);
            var newEnd = new Vector3(w_room, b_room + b_empty, 0);

            var baseSegment = new LineSegment3(newStart, newEnd);
            // The base line is 2550·√2 long, so d_v is w_pe·√2 and each step along it moves
            // exactly w_pe in x; a w_pe of 150 gives about 212.13.
            var d_v = w_pe * (baseSegment.Length() / w_room);
            var baseDir = baseSegment.Direction();
            var angle = alpha / 180 * System.Math.PI;
            var angleVector = new Vector3(System.Math.Cos(angle), System.Math.Sin(angle), 0);

            // With angleVector (1, 0, 0) this gives a line from (5550, 5550) down to (5550, 3000),
            // to the right of the base line, running in the direction (0, -1, 0).
            var toColliderStart = newStart + angleVector * (extendLength + 3000.0);
            var toColliderEnd = newEnd + angleVector * (b_empty + 3000);
            var toColliderVector = new LineSegment3(toColliderStart, toColliderEnd);

            var toColliderDir = toColliderVector.Direction();

            // The reference points must match with the vector in the opposite direction of the SL-direction
            var baseVector = baseSegment.StartPoint - segment.StartPoint;
            // baseVector works out to (0, 1, 0) and thirdVector to (1, 0, 0); they shift the ends
            // of the vertical and horizontal legs by whole spacings.
            baseVector.Normalize();

            var thirdVector = toColliderVector.StartPoint - baseSegment.StartPoint;
            thirdVector.Normalize();

            // A leg shorter than two spacings after clipping ends generation.
            var shortestLength = 2 * w_pe;
            LineSegment3 directConnection = new LineSegment3();
            LineSegment3 testSegment = new LineSegment3();
            LineSegment3 collidingSegment = new LineSegment3();

            var firstSection = true;
            var previousReturnPath = new List<Vector3>();
            int offsetCounter = 0;

            int helperGeneratedIterationCounter = 0;
            // The midpoint step and whether the step count is a multiple of 4 choose how
            // offsetCounter turns from rising to falling.
            int helperZeroDistanceFromCollider = (int)P_P_N / 2;
            bool isEvenNumberedIteration = P_P_N % 4 == 0;
            List<(int, int)> helperOffsetCorrectionCounters = new List<(int, int)>();

            for (int k = 0; k < P_P_N; k++)
            {
                var switchPoints = 0;
                // Even k counts up from the start and odd k down from the end; with 18 steps
                // switchPoints runs 0, 17, 2, 15, 4, 13 and so on toward the middle.
                if (k % 2 == 0)
                {
                    switchPoints = (int)P_P_N - (P_P_N - k);
                }
                else
                {
                    switchPoints = (int)P_P_N - k;
                }

                // Keeps offsetCounter's value from before this step's update; each section takes
                // one value for its vertical leg and the other for its horizontal leg.
                int offsetCounterAlignmentHelper = offsetCounter;

                // With 18 steps the midpoint is 9 and 18 is not a multiple of 4, so offsetCounter
                // gains 2 at k = 2, 4, 6, 8 (reaching 8), drops 1 at k = 9 (7), drops 2 at k = 11,
                // 13, 15 (1), and drops 1 at the last step, k = 17 (0).
                if (k < helperZeroDistanceFromCollider)
                {
                    if (k != 0 && k % 2 == 0)
                    {
                        offsetCounter += 2;
                    }
                }
                else if (k == helperZeroDistanceFromCollider)
                {
                    if (isEvenNumberedIteration)
                    {
                        offsetCounter += 1;
                    }
                    else
                    {
                        offsetCounter -= 1;
                    }
                }
                else if (k == P_P_N - 1)
                {
                    offsetCounter -= 1;
                }
                else
                {
                    if (k % 2 != 0)
                    {
                        offsetCounter -= 2;
                    }
                }

                helperOffsetCorrectionCounters.Add((offsetCounterAlignmentHelper, offsetCounter));

                // test to the end of the line
                testSegment.StartPoint = baseSegment.StartPoint + baseDir * (d_v * switchPoints);
                // The test segment covers exactly one step along the base line, starting at this
                // step's point.
                testSegment.EndPoint = baseSegment.StartPoint + baseDir * (d_v * (switchPoints + 1));

                // if the end of the room was reached
                var startPointToBeInPolygonObstacle = polylineObstaclesList[filledAreaIndex].Item1.IsInsidePolygon(testSegment.StartPoint, true);
                // A step is accepted only if both ends lie inside the filled area and neither end
                // lies inside a non-filled obstacle.
                var endPointToBeInPolygonObstacle = polylineObstaclesList[filledAreaIndex].Item1.IsInsidePolygon(testSegment.EndPoint, true);
                bool testSegmentInAreaCollider = false;

                foreach (var poly in polylineObstaclesList)
                {
                    if (!poly.Item2)
                    {
                        if (poly.Item1.IsInsidePolygon(testSegment.StartPoint, true))
                        {
                            testSegmentInAreaCollider = true;
                            break;
                        }

                        if (poly.Item1.IsInsidePolygon(testSegment.EndPoint, true))
                        {
                            testSegmentInAreaCollider = true;
                            break;
                        }
                    }
                }

                // Before anything is stored, an outside step is skipped and the next one is tried.
                // Once a single section of three points is stored, an outside step discards it;
                // with more stored, the loop stops and keeps them.
                if (!(startPointToBeInPolygonObstacle && endPointToBeInPolygonObstacle) || testSegmentInAreaCollider)
                {
                    if (_patternEndIdx == 0)
                    {
                        /* Every other segment would cause crossings between spirals of different parts! */
                        helperGeneratedIterationCounter++;
                        continue;
                    }
                    else if (_patternEndIdx == 3) // Recently added section actually caused crossing - scuppering it
                    {
                        _patternEndIdx = 0;
                    }
                    break;
                }

                // Doesn't cross the border of the total area
                IntersectAndModifySegment(ref testSegment, polylineObstaclesList);
                // Any change in length means an obstacle cuts into this step, which ends the loop.
                if (System.Math.Abs(testSegment.Length() - d_v) > 1e-7)
                {
                    break;
                }

                // test to the beginning
                directConnection.StartPoint = baseSegment.StartPoint + baseDir * (d_v * switchPoints);
                // The base point for this step is (w_pe·s, 5550 − w_pe·s) and this end lies below
                // it on the x axis at (w_pe·s, 0), where s is switchPoints, so the leg runs
                // straight down from the diagonal.
                directConnection.EndPoint = segment.StartPoint + segDir * (w_pe * switchPoints);

                // The end is raised by offset times w_pe; the first section takes the counter from
                // before this step's update, the second the updated one.
                if (firstSection)
                {
                    if (k != 0)
                    {
                        directConnection.EndPoint += baseVector * offsetCounterAlignmentHelper * w_pe;
                    }
                }
                else
                {
                    directConnection.EndPoint += baseVector * offsetCounter * w_pe;
                }

                IntersectAndModifySegment(ref directConnection, polylineObstaclesList);

                // if the length of the connection is too small, we should remove the last added segments if they were generated
                if (directConnection.Length() < shortestLength)
                {
                    //no need to remove, because it has not been added yet!!!!
                    break;
                }

                // calculate second return
                collidingSegment.StartPoint = baseSegment.StartPoint + baseDir * (d_v * switchPoints);
                // This end lies on the x = 5550 line at height 5550 − w_pe·s, level with the base
                // point, so the leg runs right from the diagonal; it is then pulled left by offset
                // times w_pe.
                collidingSegment.EndPoint = toColliderVector.StartPoint + toColliderDir * (w_pe * switchPoints);

                if (firstSection)
                {
                    // The counter choice here is the opposite of the vertical leg's for the same
                    // section.
                    collidingSegment.EndPoint += thirdVector * (-1 * offsetCounter) * w_pe;
                }
                else
                {
                    collidingSegment.EndPoint += thirdVector * (-1 * offsetCounterAlignmentHelper) * w_pe;
                }

                IntersectAndModifySegment(ref collidingSegment, polylineObstaclesList);

                // if the length of the connection is too small, we should remove the last added segments if they were generated
                if (collidingSegment.Length() < shortestLength)
                {
                    //no need to remove, because it has not been added yet!!!!
                    break;
                }

                // we can almost certainly add the segment now
                if (firstSection)
                {
                    // First sections are stored as vertical end, corner, horizontal end; the other
                    // sections reverse that order, so the stored route alternates direction from
                    // one section to the next.
                    _returnPathPoints[_patternEndIdx] = directConnection.EndPoint;
                    _patternEndIdx++;
                    _returnPathPoints[_patternEndIdx] = directConnection.StartPoint;
                    _patternEndIdx++;
                    _returnPathPoints[_patternEndIdx] = collidingSegment.EndPoint;
                    _patternEndIdx++;
                }
                else
                {
                    _returnPathPoints[_patternEndIdx] = collidingSegment.EndPoint;
                    _patternEndIdx++;
                    _returnPathPoints[_patternEndIdx] = directConnection.StartPoint;
                    _patternEndIdx++;
                    _returnPathPoints[_patternEndIdx] = directConnection.EndPoint;
                    _patternEndIdx++;
                }

                // Toggled only when a step is stored, so skipped steps do not change which order
                // comes next.
                firstSection = !firstSection;
            }

            // Add data to the simplified data array
            for (int j = 0; j < _patternEndIdx; j++)
            {
                // The collision shape starts as a copy of the route points.
                _simplifiedCollisionShape[_collisionShapeEndIdx] = _returnPathPoints[j];
                _collisionShapeEndIdx++;
            }

            prepared = true;
        }

        /// <summary>
        /// Rewrites the collision shape as the route outline pushed outward by extensionDistance,
        /// using the given unit directions. It reads route points at fixed indices: 0 to 3, then
        /// i·6 + 2 and i·6 + 3 for each dent, then from indexBeforeReturnPath − 1 to the end. The
        /// route buffer must already hold points at all of those indices.
        /// </summary>
        public void ExtendOutline(int numDents, Vector3 startLineDirection, Vector3 startToBendLineDirection, 
            Vector3 bendLineDirection, Vector3 bendLineToEndLineDirection, 
            Vector3 endLineDirection, double extensionDistance, int indexBeforeReturnPath)
        {
            //first 4 points
            _simplifiedCollisionShape[0] = _returnPathPoints[0] 
                                           + startLineDirection * -extensionDistance
                                           + startToBendLineDirection * -extensionDistance;
            // Slot 0 is written directly; every later write goes to the current
            // _collisionShapeEndIdx and then advances it.
            _collisionShapeEndIdx++;
            // This point moves along bendLineDirection by extensionDistance times √2.
            _simplifiedCollisionShape[_collisionShapeEndIdx] = _returnPathPoints[1] + bendLineDirection * (- 1.41421356237310*extensionDistance);
            _collisionShapeEndIdx++;
            _simplifiedCollisionShape[_collisionShapeEndIdx] = _returnPathPoints[2] 
                                                               + bendLineToEndLineDirection * extensionDistance
                                                               + endLineDirection * -extensionDistance;
            _collisionShapeEndIdx++;
            _simplifiedCollisionShape[_collisionShapeEndIdx] = _returnPathPoints[3] + bendLineToEndLineDirection * extensionDistance;
            _collisionShapeEndIdx++;

            // first tip
            for (int i = 1; i < numDents - 1; i++)
            {
                // Inner dents push two points each outward along bendLineToEndLineDirection; with
                // numDents = 3 only i = 1 runs, reading points 8 and 9, and the last tip below
                // reads 14 and 15.
                _simplifiedCollisionShape[_collisionShapeEndIdx] = _returnPathPoints[i * 6 + 2] + bendLineToEndLineDirection * extensionDistance;
                _collisionShapeEndIdx++;
                _simplifiedCollisionShape[_collisionShapeEndIdx] = _returnPathPoints[i * 6 + 3] + bendLineToEndLineDirection * extensionDistance;
                _collisionShapeEndIdx++;
            }

            // last tip
            _simplifiedCollisionShape[_collisionShapeEndIdx] = _returnPathPoints[(numDents - 1) * 6 + 2] + bendLineToEndLineDirection * extensionDistance;
            _collisionShapeEndIdx++;
            // The last tip's second point also moves along endLineDirection.
            _simplifiedCollisionShape[_collisionShapeEndIdx] = _returnPathPoints[(numDents - 1) * 6 + 3] 
                                                               + bendLineToEndLineDirection * extensionDistance
                                                               + endLineDirection * extensionDistance;
            _collisionShapeEndIdx++;

            // go back to index
            var counter = indexBeforeReturnPath - 1;
            // Two corner points just before indexBeforeReturnPath are moved by their own offsets
            // before the rest of the return path is shifted.
            _simplifiedCollisionShape[_collisionShapeEndIdx] = _returnPathPoints[counter] + bendLineDirection * (1.41421356237310 * extensionDistance);
            _collisionShapeEndIdx++;
            counter++;
            _simplifiedCollisionShape[_collisionShapeEndIdx] = _returnPathPoints[counter]
                                                               + startToBendLineDirection * -extensionDistance
                                                               + startLineDirection * extensionDistance;
            _collisionShapeEndIdx++;
            counter++;
            // offset return path exactly the same as before
            for (int i = counter; i < _patternEndIdx; i++)
            {
                // Every remaining point up to _patternEndIdx moves against
                // startToBendLineDirection by extensionDistance.
                _simplifiedCollisionShape[_collisionShapeEndIdx] = _returnPathPoints[i] + startToBendLineDirection * -extensionDistance;
                _collisionShapeEndIdx++;
            }
        }


        /// <summary>
        /// Adds the return path through the guiding points, going around the obstacles on the way.
        /// </summary>
        /// <param name="polygonObstacles"></param>
        /// <param name="guidingPoints"></param>
        private void AddReturnPath(List<(PolyLine3, bool)> polygonObstacles, List<Vector3> guidingPoints)
        {
            // Needs at least two stored points, and starts from the last one.
            if (_patternEndIdx > 1)
            {
                var lastPoint = _returnPathPoints[_patternEndIdx - 1];
                var pathPoints = new List<Vector3>() { lastPoint };

                // Each guiding point is reached by a straight line from the previous one,
                // detouring around obstacle outlines where the line crosses them.
                foreach (var systemPoint in guidingPoints)
                {

                    var directConnection = new LineSegment3(lastPoint, systemPoint);
                    var possibleCrossingPoints = new List<Vector3>();
                    var sortedCrossCrossingPoints = new List<(Vector3 crossingPoint, int polygonObstacleIdx)>();


                    // Find all the crossing-points
                    for (int i = 0; i < polygonObstacles.Count; i++)
                    {
                        polygonObstacles[i].Item1.IntersectWithLine(directConnection, ref possibleCrossingPoints);
                        foreach (var cp in possibleCrossingPoints)
                        {
                            sortedCrossCrossingPoints.Add((cp, i));
                        }
                        possibleCrossingPoints.Clear();
                    }

                    // sort by the distance to the starting point of the systemPoint, ascending
                    sortedCrossCrossingPoints.Sort((x, y) => x.crossingPoint.DistanceTo(directConnection.StartPoint).CompareTo(y.crossingPoint.DistanceTo(directConnection.StartPoint)));

                    // For loop to generate outlines of the crossing-points until the end

                    if (sortedCrossCrossingPoints.Count > 0)
                    {
                        // Crossing points are taken in consecutive pairs ordered by distance, and
                        // each pair is joined along the outline of the obstacle that owns the
                        // first point of the pair.
                        for (int i = 0; i < sortedCrossCrossingPoints.Count - 1; i++)
                        {
                            var start = sortedCrossCrossingPoints[i].crossingPoint;
                            var end = sortedCrossCrossingPoints[i + 1].crossingPoint;
                            var obstacleIdx = sortedCrossCrossingPoints[i].polygonObstacleIdx;

                            // Go through the outline from one crossing point to the next, returning the shortest path
                            var shortestPathFound = MoveAlongPolygon(start, end, polygonObstacles[obstacleIdx].Item1);
                            pathPoints.AddRange(shortestPathFound);
                        }
                    }
                    // The guiding point becomes the start of the next leg.
                    pathPoints.Add(systemPoint);
                    // save the next segment start point
                    lastPoint = systemPoint;
                }

                var finalPath = new List<Vector3>();
                // Points on a straight run are merged into one. With two or fewer path points
                // finalPath stays empty and nothing is appended; one guiding point with no
                // crossings is such a case.
                if (pathPoints.Count > 2)
                {
                    var prevDir = pathPoints[1] - pathPoints[0];
                    prevDir.Normalize();
                    finalPath.Add(pathPoints[0]);
                    var linePoint = pathPoints[1];
                    for (int i = 2; i < pathPoints.Count; i++)
                    {
                        var dir = pathPoints[i] - pathPoints[i - 1];
                        dir.Normalize();
                        // A point is kept only where the unit direction changes by more than 1e-7
                        // in the dot product; points matching _returnPathPoints[0] in X and Y are
                        // never kept.
                        if (System.Math.Abs(dir.DotProduct(prevDir) - 1.0) > 1e-7)
                        {
                            prevDir = dir;
                            if (linePoint.X != _returnPathPoints[0].X || linePoint.Y != _returnPathPoints[0].Y)
                            {
                                finalPath.Add(linePoint);
                            }
                            linePoint = pathPoints[i];
                        }
                        else
                        {
                            linePoint = pathPoints[i];
                        }
                    }

                    if (linePoint.X != _returnPathPoints[0].X || linePoint.Y != _returnPathPoints[0].Y)
                    {
                        finalPath.Add(linePoint);
                    }
                }

                // Index 0 is skipped because it is the last point already stored.
                for (int i = 1; i < finalPath.Count; i++)
                {
                    _returnPathPoints[_patternEndIdx] = finalPath[i];
                    _patternEndIdx++;
                }
            }
        }

        /// <summary>
        /// Walks a polygon outline from lPoint to nPoint in the shorter direction. Each point is
        /// matched to its nearest edge, and the forward distance between them is measured along the
        /// outline. The result starts with lPoint, lists the corners passed, and ends with nPoint.
        /// If both points match the same edge, both loops add nothing and only [lPoint, nPoint] is
        /// returned.
        /// </summary>
        private List<Vector3> MoveAlongPolygon(Vector3 lPoint, Vector3 nPoint, PolyLine3 polygon)
        {
            int firstPointClosest = 0;
            double firstPointDist = float.MaxValue;
            double secondPointDist = float.MaxValue;
            int secondPointClosest = 0;
            double[] edgeDistances = new double[polygon.Edges.Count];
            for (int j = 0; j < polygon.Edges.Count; j++)
            {
                var firstDist = polygon.Edges[j].DistanceTo(lPoint);
                var secondDist = polygon.Edges[j].DistanceTo(nPoint);

                if (firstDist < firstPointDist)
                {
                    firstPointClosest = j;
                    firstPointDist = firstDist;
                }
                if (secondDist < secondPointDist)
                {
                    secondPointClosest = j;
                    secondPointDist = secondDist;
                }

                edgeDistances[j] = polygon.Edges[j].Length();
            }

            // Total perimeter; the backward distance is this minus the forward one.
            var edgesLength = edgeDistances.Sum();

            var lengthFirstPoint = 0.0;
            // The forward distance is lPoint to the end of its edge, plus every full edge in
            // between, plus the start of nPoint's edge to nPoint.
            lengthFirstPoint += polygon.Edges[firstPointClosest].EndPoint.DistanceTo(lPoint);
            for (int j = firstPointClosest + 1; j % polygon.Edges.Count != secondPointClosest; j++)
            {
                var usedIdx = j % polygon.Edges.Count;
                lengthFirstPoint += edgeDistances[usedIdx];
            }
            lengthFirstPoint += polygon.Edges[secondPointClosest].StartPoint.DistanceTo(nPoint);

            var lengthSecondPoint = edgesLength - lengthFirstPoint;

            var resultPoints = new List<Vector3>();
            resultPoints.Add(lPoint);
            if (lengthFirstPoint < lengthSecondPoint)
            {
                // Going forward adds each edge's end point; going backward adds start points while
                // the index counts down, offset by the edge count so it stays non-negative.
                for (int j = firstPointClosest; j % polygon.Edges.Count != secondPointClosest; j++)
                {
                    var usedIdx = j % polygon.Edges.Count;
                    resultPoints.Add(polygon.Edges[usedIdx].EndPoint);
                }
            }
            else
            {
                for (int j = firstPointClosest + polygon.Edges.Count; j % polygon.Edges.Count != secondPointClosest; j--)
                {
                    var usedIdx = j % polygon.Edges.Count;
                    resultPoints.Add(polygon.Edges[usedIdx].StartPoint);
                }
            }
            resultPoints.Add(nPoint);

            return resultPoints;
        }

        /// <summary>
        /// Throws if no director is set. Otherwise it runs preparation once and passes the
        /// collision outline and route to the director, returning true. It returns false when there
        /// is nothing to pass.
        /// </summary>
        public bool GenerateNextSection()
        {
            if (_patternDirector == null)
                throw new InvalidOperationException("Initialization not done.");

            if (!prepared)
                PrepareGeneration();

            // An empty result, or a section already passed on, makes this return false.
            if (_collisionShapeEndIdx > 0 && _patternEndIdx > 0)
            {
                _patternDirector.UpdateFilledBoundary(_simplifiedCollisionShape.Take(_collisionShapeEndIdx).ToList());
                _patternDirector.AddNewPatternSection(_returnPathPoints.Take(_patternEndIdx).ToList());
                // Both counts are reset while prepared stays true, so the next call returns false
                // unless SetPatternDirector is called in between.
                _collisionShapeEndIdx = 0;
                _patternEndIdx = 0;
            }
            else
            {
                return false;
            }

            return true;

        }
    }
}

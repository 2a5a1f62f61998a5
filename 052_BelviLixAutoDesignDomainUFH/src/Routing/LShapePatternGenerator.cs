/*
 * Builds an L-shaped snake pattern of points inside a room boundary and hands it to a director as
 * one section. GenerateNextSection runs PrepareGeneration once per director. That pass reads
 * corner points and spacing from PatternOptions and obstacle polygons from the director. It lays
 * out rows of three points (a leg end, the corner, another leg end) and alternates their order so
 * consecutive rows join into a snake, trimming legs against obstacles. It then adjusts row spacing
 * and the links between rows, collects a return route along one side and routes it around
 * obstacles with MoveAlongPolygon, then simplifies the path and the boundary outline. The results
 * sit in three list fields, which GenerateNextSection passes to the director and then clears.
 */
using BelviLix.AutoDesign.Domain.Common;
using BelviLix.AutoDesign.Domain.UFH.Routing.Interfaces;
using BelviLix.AutoDesign.Math;
using BelviLix.AutoDesign.Math.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Domain.UFH.Routing
{
    using Math = System.Math;

    /// <summary>
    /// Holds the prepared pattern in fields between PrepareGeneration and GenerateNextSection, so
    /// one instance carries one pending section at a time.
    /// </summary>
    internal class LShapePatternGenerator : IPatternGenerator
    {
        /// <summary>
        /// Supplies spacing, width, leg lengths, corner points and mode flags; its values are read
        /// only when PrepareGeneration runs.
        /// </summary>
        private PatternOptions _patternOptions;
        /// <summary>
        /// Null when SetPatternDirector received a director of another type, because of the as
        /// cast; GenerateNextSection then throws.
        /// </summary>
        private LShapePatternDirector _patternDirector;
        /// <summary>
        /// The generated path: groups of three points per row (leg end, corner, leg end), later
        /// followed by the return route. Cleared once it has been handed to the director.
        /// </summary>
        private List<Vector3> _returnPathPoints = new List<Vector3>(64);
        /// <summary>
        /// Separate copy of the simplified outer boundary, passed to the director as the filled
        /// boundary.
        /// </summary>
        private List<Vector3> _simplifiedFilledShape = new List<Vector3>(32);
        /// <summary>
        /// Simplified outer boundary vertices, passed to the director as the obstacle boundary.
        /// </summary>
        private List<Vector3> _simplifiedObstacleShape = new List<Vector3>(32);
        /// <summary>
        /// Set by every exit of PrepareGeneration, including the early one; reset by
        /// SetPatternDirector so a new director triggers a new preparation.
        /// </summary>
        private bool prepared = false;


        /// <summary>
        /// Stores the options only; no geometry is computed until GenerateNextSection runs.
        /// </summary>
        public LShapePatternGenerator(PatternOptions po)
        {
            _patternOptions = po;
        }

        /// <summary>
        /// Must be called before GenerateNextSection. Only an LShapePatternDirector is kept; any
        /// other type leaves the field null.
        /// </summary>
        public void SetPatternDirector(IPatternDirector patternDirector)
        {
            _patternDirector = patternDirector as LShapePatternDirector;
            prepared = false;
        }

        /// <summary>
        /// Trims testSegment against every obstacle in list order. Entries of both kinds (second
        /// item true or false) trim it, and later obstacles are tested against the already
        /// shortened segment.
        /// </summary>
        private void IntersectAndModifySegment(ref LineSegment3 testSegment, List<(PolyLine3, bool, bool)> polygonObstacles)
        {
            Vector3 intersection = new ();
            for (int ll = 0; ll < polygonObstacles.Count; ++ll)
            {
                if (polygonObstacles[ll].Item1.Intersects(testSegment, ref intersection))
                {
                    // The end point moves to the hit, so each later hit can only shorten the
                    // segment further.
                    testSegment.EndPoint = intersection;
                }
            }
        }

        /// <summary>
        /// Returns false if nothing is hit, and false at the first hit on an entry whose second
        /// item is false, possibly after earlier hits have already trimmed the segment. Returns
        /// true only when every hit is on an entry whose second item is true. Dynamic spacing uses
        /// this to require that a probe stops at a boundary polygon and not at an inner one.
        /// </summary>
        private bool IntersectAndModifySpaceCollision(ref LineSegment3 testSegment, List<(PolyLine3, bool, bool)> polygonObstacles)
        {
            bool hit = false;
            Vector3 intersection = new();
            for (int ll = 0; ll < polygonObstacles.Count; ++ll)
            {
                if (polygonObstacles[ll].Item1.Intersects(testSegment, ref intersection))
                {
                    if (polygonObstacles[ll].Item2 == false)
                    {
                        // Stops at once; later obstacles are not tested.
                        return false;
                    }
                    testSegment.EndPoint = intersection;
                    hit = true;
                }
            }
            return hit;
        }

        /// <summary>
        /// Builds the whole section in stages that share local state. It lays out rows, optionally
        /// shifts the first or last row and lays the rows out again, shortens row links near
        /// obstacles, caps and levels the links, and collects and routes the return path. It then
        /// simplifies the path and the boundary outline. Any stage can leave _returnPathPoints
        /// empty, in which case nothing is handed to the director.
        /// </summary>
        private void PrepareGeneration()
        {
            bool reverse = _patternOptions.ReverseFillDirection;
            double width = _patternOptions.Width;
            double firstLength = _patternOptions.FirstLength;
            double secondLength = _patternOptions.SecondLength;

            // Each entry holds an int, a flag marking a boundary polygon, a flag that widens the
            // separation used in the 90 degree pass, and the polygon's points.
            var polys = _patternDirector.PatternRouteConstrains.GetObstacles();
            PolyLine3 boundPoly = new();
            // When several entries are flagged as boundary the last one wins; with none, boundPoly
            // stays an empty PolyLine3. Duplicate points are removed before the closed polyline is
            // built.
            for (int ii = 0; ii < polys.Count; ++ii)
            {
                if (polys[ii].Item2 == true)
                {
                    boundPoly = new PolyLine3(polys[ii].Item4.Distinct().ToList(), true);
                }
            }

            var outerBoundary = boundPoly;
            double N = _patternOptions.FillSpacing;

            // Both leg lengths are raised to at least one spacing; they are used only for rows
            // snapped to a boundary edge.
            if (firstLength < N) { firstLength = N; }
            if (secondLength < N) { secondLength = N; }

            // Number of candidate rows across the width. Example: width 1000 and spacing 150 give
            // 6 + 1 = 7 rows; a width below one spacing gives 1.
            int n = (int)(width / N) + 1;
            if (n < 2)//at least two, otherwise task not possible or worth it
            {
                // Marks preparation as done with empty lists, so GenerateNextSection returns false
                // now and on later calls.
                prepared = true;
                return;
            }
            List<(PolyLine3, bool, bool)> polygonObstacles = new List<(PolyLine3, bool, bool)>();
            int boundIndex = 0;
            // boundIndex ends on the last boundary-flagged entry, matching boundPoly; it stays 0
            // if none is flagged.
            for (int ii = 0; ii < polys.Count; ++ii)
            {
                polygonObstacles.Add((new PolyLine3(polys[ii].Item4.Distinct().ToList(), true), polys[ii].Item2, polys[ii].Item3));
                if (polys[ii].Item2 == true)
                {
                    boundIndex = ii;
                }
            }

            // Largest offset allowed along a row's leg direction between the two ends that join
            // consecutive rows; also the jump in return-route distance that triggers an extra
            // point.
            var buffer = N * 2.0;

            double generationAngleDeg = _patternOptions.GenerationAngleDegrees;

            //one is placed at the start, the others are processed as they are from this one

            //define lines based on domain knowledge
            LineSegment3 verticalLine = new (_patternOptions.TwoColdWallGenerationCorners[0], _patternOptions.TwoColdWallGenerationCorners[5]);
            // Corner points 1 and 4 define the line along which row corners are stepped; the lines
            // from 0 to 5 and from 2 to 3 are the lines the two legs run toward.
            LineSegment3 horizontalLine = new (_patternOptions.TwoColdWallGenerationCorners[1], _patternOptions.TwoColdWallGenerationCorners[4]);
            // Row step along horizontalLine, scaled so that the width maps onto the line's length.
            // Example: spacing 150, line length 3000 and width 1000 give a step of 450.
            double dentSpacingVertical = N * (horizontalLine.Length() / width);
            Vector3 horizontalDir = horizontalLine.Direction();
            LineSegment3 horizontalLine2 = new (_patternOptions.TwoColdWallGenerationCorners[2], _patternOptions.TwoColdWallGenerationCorners[3]);

            // Matching steps along the two leg lines, so each row's legs end proportionally
            // further along those lines.
            double dentSpacingHorizontal = N * (verticalLine.Length() / width);
            double dentSpacingHorizontal2 = N * (horizontalLine2.Length() / width);
            Vector3 horizontalDir2 = horizontalLine2.Direction();


            // Reversal swaps the two leg lines and their steps; horizontalLine, the row line, is
            // unchanged.
            if (reverse)
            {
                //reverse filling direction
                var tmpLine = horizontalLine2;
                horizontalLine2 = verticalLine;
                verticalLine = tmpLine;

                var tmp = dentSpacingHorizontal2;
                dentSpacingHorizontal2 = dentSpacingHorizontal;
                dentSpacingHorizontal = tmp;
            }

            // Directions are recomputed after the possible swap. horzDirVert and horzDirHoriz are
            // unit vectors between line start points, used later to move points toward or away
            // from the leg lines.
            Vector3 verticalDir = verticalLine.Direction();
            horizontalDir2 = horizontalLine2.Direction();
            Vector3 horzDirVert = horizontalLine.StartPoint - verticalLine.StartPoint;
            horzDirVert.Normalize();
            Vector3 horzDirHoriz = horizontalLine2.StartPoint - horizontalLine.StartPoint;
            horzDirHoriz.Normalize();

            // Both flags stay true until a probe fails; the else branch further down clears them
            // when dynamic spacing is not tried.
            bool tryDynamicSpacing = _patternOptions.DynamicFillSpacing;
            bool firstSpacingIterationOK = true;
            bool secondSpacingIterationOK = true;
            // A leg shorter than one spacing either skips a row or ends the layout.
            double minSegmentLength = N;
            LineSegment3 spacingTestSegment = new();
            LineSegment3 fwdTest = new();
            LineSegment3 revTest = new();
            bool forward = true;


            List<Vector3> tempReturnPoints = new List<Vector3>();

            int tryIndex = 0;

            // Distance from the row line's start to the first row's corner. It is overwritten
            // during dynamic spacing, the only path that reads it.
            double distanceCornerVertScndLine0 = N * 2;


            if (generationAngleDeg != 90)//30 and 45 optimization
            {
                // Snaps all six line end points to boundary vertices. Each point is first
                // projected onto the outer boundary and then replaced by the nearest boundary
                // vertex.
                List<Vector3> boundaryPoints = outerBoundary.Edges.Select(x => x.StartPoint).ToList();
                var startPointsTests = new Vector3[]{verticalLine.StartPoint,
                    horizontalLine.StartPoint,
                    horizontalLine2.StartPoint,
                    verticalLine.EndPoint,
                    horizontalLine.EndPoint,
                    horizontalLine2.EndPoint};
                startPointsTests[0] = outerBoundary.ClosestPoint(startPointsTests[0]);
                startPointsTests[1] = outerBoundary.ClosestPoint(startPointsTests[1]);
                startPointsTests[2] = outerBoundary.ClosestPoint(startPointsTests[2]);
                startPointsTests[3] = outerBoundary.ClosestPoint(startPointsTests[3]);
                startPointsTests[4] = outerBoundary.ClosestPoint(startPointsTests[4]);
                startPointsTests[5] = outerBoundary.ClosestPoint(startPointsTests[5]);

                var startPointTestsProjections = new Vector3[6];
                var closestNodesToGenerationStartTests = new double[] { double.MaxValue, double.MaxValue, double.MaxValue, double.MaxValue, double.MaxValue, double.MaxValue };

                for (int gg = 0; gg < boundaryPoints.Count; gg++)
                {
                    for (int ll = 0; ll < closestNodesToGenerationStartTests.Length; ++ll)
                    {
                        // Nearest vertex per end point, kept as a distance and a position.
                        double dist = startPointsTests[ll].DistanceTo(boundaryPoints[gg]);
                        if (dist < closestNodesToGenerationStartTests[ll])
                        {
                            closestNodesToGenerationStartTests[ll] = dist;
                            startPointTestsProjections[ll] = boundaryPoints[gg];
                        }
                    }
                }


                // Despite its name this is the largest of the six snap distances, so the snapped
                // lines are used only when every end point has a vertex within the limit. Example:
                // spacing 150 caps the limit at 100, so a single end 120 away from any vertex
                // keeps the original lines.
                double minClosestDist = closestNodesToGenerationStartTests.Max();
                double spacingCheck = Math.Min(_patternOptions.FillSpacing, 100.0f);//if spacing is big, no use to do this.
                if (minClosestDist < spacingCheck)
                {
                    //there is a point i can use as starting point and test it.
                    verticalLine = new LineSegment3(startPointTestsProjections[0], startPointTestsProjections[3]);
                    verticalDir = verticalLine.Direction();
                    horizontalLine = new LineSegment3(startPointTestsProjections[1], startPointTestsProjections[4]);
                    horizontalDir = horizontalLine.Direction();
                    horizontalLine2 = new LineSegment3(startPointTestsProjections[2], startPointTestsProjections[5]);
                    horizontalDir2 = horizontalLine2.Direction();
                    horzDirVert = horizontalLine.StartPoint - verticalLine.StartPoint;
                    horzDirVert.Normalize();
                    horzDirHoriz = horizontalLine2.StartPoint - horizontalLine.StartPoint;
                    horzDirHoriz.Normalize();

                    //make it so that first start is about same as the other three.
                    //the above methods check for this difference

                    double spacingTest = 0.01;
                    // Moves each snapped end 0.01 off its vertex along its line toward the other
                    // end. The two leg lines also move along horzDirVert or against horzDirHoriz.
                    verticalLine.StartPoint += (verticalDir + horzDirVert) * (spacingTest);
                    verticalLine.EndPoint += (verticalDir * (-1) + horzDirVert) * (spacingTest);
                    horizontalLine.StartPoint += horizontalDir * (spacingTest);
                    horizontalLine.EndPoint += horizontalDir * (-1) * (spacingTest);
                    horizontalLine2.StartPoint += (horizontalDir2 - horzDirHoriz) * (spacingTest);
                    horizontalLine2.EndPoint += (horizontalDir2 * (-1) - horzDirHoriz) * (spacingTest);

                    // Steps are recomputed from the snapped lengths minus 1; dentSpacingHorizontal
                    // keeps its earlier value.
                    dentSpacingVertical = N * (horizontalLine.Length() / width) - 1;
                    dentSpacingHorizontal2 = N * (horizontalLine2.Length() / width) - 1;
                }
            }
            else//rectangular optimization
            {
                // Offset along the row direction from the row line's start to its closest point on
                // the boundary polygon.
                var directionalNodes = polygonObstacles[boundIndex].Item1.ClosestPoint(horizontalLine.StartPoint) - horizontalLine.StartPoint;
                var xtoV0direction = directionalNodes.DotProduct(horizontalDir);

                var absDirX = Math.Abs(xtoV0direction);
                double limitClosePoints = 20;
                // Adding 1 puts the row line's start one unit beyond that closest point along the
                // row direction. Example: an offset of -5 is within the limit of 20 and shifts all
                // three starts by -4 along their own directions.
                xtoV0direction += 1;
                if (absDirX < limitClosePoints)
                {
                    verticalLine.StartPoint += verticalDir * xtoV0direction;
                    horizontalLine.StartPoint += horizontalDir * xtoV0direction;
                    horizontalLine2.StartPoint += horizontalDir2 * xtoV0direction;
                }
            }



            // First layout, one L-shaped row per step. A failing row before any row is accepted is
            // skipped and counted in tryIndex. A failure after rows exist stops the loop, and a
            // single accepted row is then discarded.
            for (int ll = 0; ll < n; ++ll)
            {
                bool isLast = false;
                if (ll == n - 1)//case for adjusting the width if last one has leftover space
                {
                    isLast = true;
                }

                // Row corner on the row line; only StartPoint is used in this loop.
                spacingTestSegment.StartPoint = horizontalLine.StartPoint + horizontalDir * (dentSpacingVertical * ll);
                spacingTestSegment.EndPoint = horizontalLine.StartPoint + horizontalDir * (dentSpacingVertical * (ll + 1));


                // The corner must lie inside the boundary polygon and outside every non-boundary
                // polygon.
                bool firstPointInside = polygonObstacles[boundIndex].Item1.IsInsidePolygon(spacingTestSegment.StartPoint, true);
                bool otherBoundsCollide = false;
                foreach ((PolyLine3, bool, bool) bound in polygonObstacles)
                {
                    if (bound.Item2 == false)
                    {
                        if (bound.Item1.IsInsidePolygon(spacingTestSegment.StartPoint, true))
                        {
                            otherBoundsCollide = true;
                            break;
                        }
                    }
                }
                if (firstPointInside == false || otherBoundsCollide)
                {
                    if (_returnPathPoints.Count == 0)
                    {
                        tryIndex += 1;
                        continue;
                    }
                    // One accepted row cannot form a pair with another, so it is dropped before
                    // stopping.
                    if (_returnPathPoints.Count == 3)
                    {
                        _returnPathPoints.Clear();
                    }

                    break;
                }
                bool optimizedSpacing = false;

                // Forward leg from the corner toward the point ll steps along verticalLine.
                fwdTest.StartPoint = spacingTestSegment.StartPoint;
                fwdTest.EndPoint = verticalLine.StartPoint + verticalDir * (dentSpacingHorizontal * ll);

                //generation start direction is about sharp a bit, then process with reversed direction
                Vector3 orthogonalProjectionDirection = new();
                double dirDotTest = 0;
                double dist = 0;
                // Only the first accepted row, or the last candidate once more than two rows
                // exist, may be snapped to a nearby boundary edge, and only at 90 degrees.
                if (_returnPathPoints.Count == 0 || (_returnPathPoints.Count > 6 && isLast))
                {
                    if (generationAngleDeg == 90.0)//generation angle optimizing kept to be done with 90deg currently... 
                    {
                        (var node, var edge) = outerBoundary.ClosestPointAndEdge(fwdTest.StartPoint);
                        var e = outerBoundary.Edges[edge];
                        orthogonalProjectionDirection = e.Direction();
                        dist = node.DistanceTo(spacingTestSegment.StartPoint);
                        // Snapping needs the corner within half a spacing of the boundary and the
                        // nearest edge within 0.1 degree of horzDirVert, in either sense. A dot
                        // below -0.9 is measured against the flipped direction; other dots give
                        // large angles and no snapping.
                        if (dist < minSegmentLength * 0.5)
                        {
                            dirDotTest = orthogonalProjectionDirection.DotProduct(horzDirVert);
                            double angle = double.MaxValue;
                            if (dirDotTest < -0.9)
                            {
                                angle = Math.Acos(orthogonalProjectionDirection.DotProduct(horzDirVert * -1));
                            }
                            else
                            {
                                angle = Math.Acos(dirDotTest);
                            }

                            if (Math.Abs(angle) * 180.0 / Math.PI < 0.1)
                            {
                                // A corner closer than 1 to the boundary is moved by 1 minus that
                                // distance along the row direction: forward for the first row,
                                // backward for the last.
                                optimizedSpacing = true;
                                if (dist < 1.0 && isLast == false)
                                {
                                    fwdTest.StartPoint += horizontalDir * (1 - dist);
                                }
                                else if (dist < 1.0 && isLast == true)
                                {
                                    fwdTest.StartPoint -= horizontalDir * (1 - dist);
                                }
                                // Both branches put the leg end at about the corner minus
                                // horzDirVert times firstLength, because the edge direction
                                // carries the sign of dirDotTest. The reverse leg below goes the
                                // opposite way, using secondLength.
                                if (dirDotTest > 0)
                                {
                                    fwdTest.EndPoint = spacingTestSegment.StartPoint - orthogonalProjectionDirection * firstLength;
                                }
                                else
                                {
                                    fwdTest.EndPoint = spacingTestSegment.StartPoint + orthogonalProjectionDirection * firstLength;
                                }
                            }
                        }
                    }
                }

                // The forward leg now ends at the last obstacle hit. A leg shorter than one
                // spacing is handled like a corner outside the boundary.
                IntersectAndModifySegment(ref fwdTest, polygonObstacles);

                // Same skip, discard and stop rules as for a corner outside the boundary.
                if (fwdTest.Length() < minSegmentLength)
                {
                    if (_returnPathPoints.Count == 0)
                    {
                        tryIndex += 1;
                        continue;
                    }
                    else if (_returnPathPoints.Count == 3)
                    {
                        _returnPathPoints.Clear();
                    }
                    break;
                }

                //fwd vs rev
                revTest.StartPoint = spacingTestSegment.StartPoint;
                // Reverse leg from the corner toward the point ll steps along horizontalLine2.
                revTest.EndPoint = horizontalLine2.StartPoint + horizontalDir2 * (dentSpacingHorizontal2 * ll);

                if (optimizedSpacing == true)
                {
                    if (dist < 1.0 && isLast == false)
                    {
                        fwdTest.StartPoint += horizontalDir * (1 - dist);
                    }
                    else if (dist < 1.0 && isLast == true)
                    {
                        fwdTest.StartPoint -= horizontalDir * (1 - dist);
                    }

                    // The reverse leg of a snapped row runs along the edge, away from the forward
                    // leg, for secondLength.
                    if (dirDotTest > 0)
                    {
                        revTest.EndPoint = spacingTestSegment.StartPoint + orthogonalProjectionDirection * secondLength;
                    }
                    else
                    {
                        revTest.EndPoint = spacingTestSegment.StartPoint - orthogonalProjectionDirection * secondLength;
                    }
                }

                IntersectAndModifySegment(ref revTest, polygonObstacles);
                if (revTest.Length() < minSegmentLength)
                {
                    if (_returnPathPoints.Count == 0)
                    {
                        tryIndex += 1;
                        continue;
                    }
                    else if (_returnPathPoints.Count == 3)
                    {
                        _returnPathPoints.Clear();
                    }
                    break;
                }

                // Rows alternate their point order, so the last point of one row and the first of
                // the next lie on the same leg side, forming a snake. Each accepted row adds
                // exactly three points.
                if (forward)
                {
                    _returnPathPoints.Add(fwdTest.EndPoint);
                    _returnPathPoints.Add(fwdTest.StartPoint);
                    _returnPathPoints.Add(revTest.EndPoint);
                }
                else
                {
                    _returnPathPoints.Add(revTest.EndPoint);
                    _returnPathPoints.Add(fwdTest.StartPoint);
                    _returnPathPoints.Add(fwdTest.EndPoint);
                }

                forward = !forward;
            }


            // Reset so that the second layout, if it runs, starts with the forward order again.
            forward = true;
            double modifiedFirst = 0.0;
            double modifiedSecond = 0.0;
            // Probe length for dynamic spacing, just under two spacings.
            double maxNr = N * 2 - 1;
            // The count is always a multiple of three, so this drops the last row when the row
            // count is odd, leaving complete pairs of rows.
            if((_returnPathPoints.Count % 6) != 0 )
            {
                _returnPathPoints.RemoveAt(_returnPathPoints.Count - 1);
                _returnPathPoints.RemoveAt(_returnPathPoints.Count - 1);
                _returnPathPoints.RemoveAt(_returnPathPoints.Count - 1);
            }

            // Dynamic spacing needs at least two pairs of rows. It probes backward from the first
            // row and forward from the last row to find how far that row can slide toward the
            // boundary.
            if (tryDynamicSpacing && _returnPathPoints.Count >= 12)
            {
                //please note this has been 90deg optimized... not generation angle
                //meaning V and H lines

                Vector3[] dirs= new Vector3[]{verticalDir,horizontalDir,horizontalDir2};

                // The first row's points in forward order: forward leg end, corner, reverse leg
                // end.
                Vector3[] upwardPoints = new Vector3[]
                {
                    _returnPathPoints[0],
                    _returnPathPoints[1],
                    _returnPathPoints[2]
                };

                // Recorded before any shift; the second layout uses it to move the line starts
                // onto the first corner.
                distanceCornerVertScndLine0 = horizontalLine.StartPoint.DistanceTo(_returnPathPoints[1]);

                // Both leg ends are moved half a spacing toward horizontalLine before probing.
                upwardPoints[0] += horzDirVert * (0.5 * N);
                upwardPoints[2] -= horzDirHoriz * (0.5 * N);

                // With an even row count the last row was stored in reversed order, so reading it
                // backward gives the same order as upwardPoints.
                Vector3[] downwardPoints = new Vector3[3];
                downwardPoints[0] = _returnPathPoints[_returnPathPoints.Count - 1];
                downwardPoints[1] = _returnPathPoints[_returnPathPoints.Count - 2];
                downwardPoints[2] = _returnPathPoints[_returnPathPoints.Count - 3];

                downwardPoints[0] += horzDirVert * (0.5 * N);
                downwardPoints[2] -= horzDirHoriz * (0.5 * N);

                // Each probe runs from a point along its own line's direction for maxNr. A probe
                // that hits nothing, hits a non-boundary polygon, or ends more than a spacing from
                // the outer boundary marks this side unusable. The shortest probe becomes the
                // slide distance.
                double distFromCornerToTestForUpwards = double.MaxValue;
                for (int ll = 0; ll < upwardPoints.Length; ++ll)
                {
                    // Probes for the first row go against the line directions, toward the line
                    // starts.
                    LineSegment3 upOptTest = new LineSegment3(upwardPoints[ll], upwardPoints[ll] + dirs[ll] * (-maxNr)) ;
                    if (IntersectAndModifySpaceCollision(ref upOptTest, polygonObstacles) == false)
                    {
                        firstSpacingIterationOK = false;
                        break;
                    }
                    else
                    {
                        var boundProj = outerBoundary.ClosestPoint(upOptTest.EndPoint);
                        double sepDist = boundProj.DistanceTo(upOptTest.EndPoint);
                        if (sepDist > N)
                        {
                            firstSpacingIterationOK = false;
                            break;
                        }
                        
                    }
                    double len = upOptTest.Length();
                    if (len < distFromCornerToTestForUpwards)
                    {
                        distFromCornerToTestForUpwards = len;
                    }
                }
                // If the loop broke before any probe finished, the minimum is still MaxValue and
                // becomes 0.
                if (distFromCornerToTestForUpwards > maxNr)
                {
                    distFromCornerToTestForUpwards = 0;
                }

                // The same probes are made from the last row, this time along the line directions.
                double distFromCornerToTestForDowards = double.MaxValue;
                for (int ll = 0; ll < downwardPoints.Length; ++ll)
                {
                    LineSegment3 downOptTest = new LineSegment3(downwardPoints[ll], downwardPoints[ll] + dirs[ll] * (maxNr));
                    if (IntersectAndModifySpaceCollision(ref downOptTest, polygonObstacles) == false)
                    {
                        secondSpacingIterationOK = false;
                        break;
                    }
                    else
                    {
                        var boundProj = outerBoundary.ClosestPoint(downOptTest.EndPoint);
                        double sepDist = boundProj.DistanceTo(downOptTest.EndPoint);
                        if (sepDist > N)
                        {
                            secondSpacingIterationOK = false;
                            break;
                        }
                    }
                    double len = downOptTest.Length();
                    if (len < distFromCornerToTestForDowards)
                    {
                        distFromCornerToTestForDowards = len;
                    }
                }
                if (distFromCornerToTestForDowards > maxNr)
                {
                    distFromCornerToTestForDowards = 0;
                }

                // Two units of clearance are taken from each slide, and a side whose slide would
                // go negative is dropped. Example: probes of 40 and 1.5 give slides of 38 and 0,
                // and the second side is marked unusable.
                if (firstSpacingIterationOK == true || secondSpacingIterationOK == true)
                {
                    distFromCornerToTestForUpwards -= 2;
                    if (distFromCornerToTestForUpwards < 0)
                    {
                        distFromCornerToTestForUpwards = 0;
                        firstSpacingIterationOK = false;
                    }
                    distFromCornerToTestForDowards -= 2;
                    if (distFromCornerToTestForDowards < 0)
                    {
                        distFromCornerToTestForDowards = 0;
                        secondSpacingIterationOK=false;
                    }
                }

                modifiedFirst = distFromCornerToTestForUpwards;
                modifiedSecond = distFromCornerToTestForDowards;

                // When both sides are usable, only the side whose unshifted corner is nearer the
                // room entry point is kept; a tie keeps the first-row side.
                if (firstSpacingIterationOK == true && secondSpacingIterationOK == true)
                {
                    var generationDirectionCornerPoint = _patternDirector.PatternRouteConstrains.GetRoomEntryPoint();
                    double dot = generationDirectionCornerPoint.DistanceTo(upwardPoints[1]);
                    double dotOpposite = generationDirectionCornerPoint.DistanceTo(downwardPoints[1]);

                    if (dot <= dotOpposite)
                    {
                        firstSpacingIterationOK = true;
                        secondSpacingIterationOK = false;
                    }
                    else
                    {
                        firstSpacingIterationOK = false;
                        secondSpacingIterationOK = true;
                    }
                }
            }
            else
            {
                // Without dynamic spacing, or with fewer than two pairs of rows, the first layout
                // stands.
                firstSpacingIterationOK = false;
                secondSpacingIterationOK = false;
            }

            // Second layout: rows are rebuilt, and the chosen side is moved by its slide distance.
            if (firstSpacingIterationOK == true || secondSpacingIterationOK == true)
            {

                // n is the row count of the first layout, so this pass produces at most that many
                // rows.
                n = _returnPathPoints.Count / 3;
                _returnPathPoints.Clear();
                tryIndex = 0;

                double modifiedDist = 0f;

                // Starts move onto the first corner. When the first-row side is chosen they are
                // then pulled back by the slide; rows 1 and up add the slide again below, so only
                // row 0 moves and the others keep their step offsets from the first corner.
                verticalLine.StartPoint += verticalDir * distanceCornerVertScndLine0;
                horizontalLine.StartPoint += horizontalDir * distanceCornerVertScndLine0;
                horizontalLine2.StartPoint += horizontalDir2 * distanceCornerVertScndLine0;

                if (firstSpacingIterationOK == true)
                {
                    modifiedDist = modifiedFirst;
                    verticalLine.StartPoint -= verticalDir * modifiedFirst;
                    horizontalLine.StartPoint -= horizontalDir * modifiedFirst;
                    horizontalLine2.StartPoint -= horizontalDir2 * modifiedFirst;
                }
                else if(secondSpacingIterationOK == true)
                {
                    // When the last-row side is chosen the starts are not pulled back; only the
                    // last row is pushed forward by the slide.
                    modifiedDist = modifiedSecond;
                }

                for (int ll = 0; ll < n; ++ll)
                {
                    //since end was modified n-1 times, reduce it from all of it
                    bool isLast = false;
                    // isLast also needs forward to be false. Since n is even, this holds on the
                    // final row whenever no earlier row was skipped.
                    if (ll == n - 1 && forward == false)//case for reducing on last nr
                    {
                        isLast = true;
                    }

                    // Corner offset: slide plus steps for rows 1 and up on the first side, slide
                    // plus steps for the last row on the second side, plain steps otherwise.
                    if (ll >= 1 & firstSpacingIterationOK == true)
                    {
                        spacingTestSegment.StartPoint = horizontalLine.StartPoint + horizontalDir * (modifiedDist + (dentSpacingVertical * ll));
                    }
                    else if (secondSpacingIterationOK == true & isLast == true)
                    {
                        spacingTestSegment.StartPoint = horizontalLine.StartPoint + horizontalDir * ((dentSpacingVertical * ll) + modifiedDist);
                    }
                    else
                    {
                        spacingTestSegment.StartPoint = horizontalLine.StartPoint + horizontalDir * (dentSpacingVertical * ll);
                    }
                    spacingTestSegment.EndPoint = horizontalLine.StartPoint + horizontalDir * (dentSpacingVertical * (ll + 1));

                    // Same inside and collision rules as the first layout.
                    bool firstPointInside = polygonObstacles[boundIndex].Item1.IsInsidePolygon(spacingTestSegment.StartPoint, true);
                    bool otherBoundsCollide = false;
                    foreach ((PolyLine3, bool, bool) bound in polygonObstacles)
                    {
                        if (bound.Item2 == false)
                        {
                            if (bound.Item1.IsInsidePolygon(spacingTestSegment.StartPoint, true))
                            {
                                otherBoundsCollide = true;
                                break;
                            }
                        }
                    }
                    if (firstPointInside == false || otherBoundsCollide)
                    {
                        if (_returnPathPoints.Count == 0)
                        {
                            tryIndex += 1;
                            continue;
                        }
                        else if (_returnPathPoints.Count == 3)
                        {
                            _returnPathPoints.Clear();
                        }
                        break;
                    }


                    fwdTest.StartPoint = spacingTestSegment.StartPoint;
                    // Leg ends here step by one spacing per row instead of the proportional steps
                    // of the first layout, with the same slide rule as the corner.
                    if (ll >= 1 & firstSpacingIterationOK == true)
                    {
                        fwdTest.EndPoint = verticalLine.StartPoint + verticalDir * (modifiedDist + ll * N);//last one needs modding back for area filling
                    }
                    else if (secondSpacingIterationOK == true & isLast == true)
                    {
                        fwdTest.EndPoint = verticalLine.StartPoint + verticalDir * ((N * ll) + modifiedDist);//last one needs modding back for area filling
                    }
                    else
                    {
                        fwdTest.EndPoint = verticalLine.StartPoint + verticalDir * (N * ll);//last one needs modding back for area filling
                    }


                    IntersectAndModifySegment(ref fwdTest, polygonObstacles);
                    if (fwdTest.Length() < minSegmentLength)
                    {
                        if (_returnPathPoints.Count == 0)
                        {
                            tryIndex += 1;
                            continue;
                        }
                        else if (_returnPathPoints.Count == 3)
                        {
                            _returnPathPoints.Clear();
                        }
                        break;
                    }

                    revTest.StartPoint = spacingTestSegment.StartPoint;
                    if (ll >= 1 & firstSpacingIterationOK == true)
                    {
                        revTest.EndPoint = horizontalLine2.StartPoint + horizontalDir2 * (modifiedDist + N * ll);//last one needs fixing back to original size

                    }
                    else if (secondSpacingIterationOK == true & isLast == true)
                    {
                        revTest.EndPoint = horizontalLine2.StartPoint + horizontalDir2 * ((N * ll) + modifiedDist);//last one needs fixing back to original size
                    }
                    else
                    {
                        revTest.EndPoint = horizontalLine2.StartPoint + horizontalDir2 * (N * ll);//last one needs fixing back to original size
                    }

                    IntersectAndModifySegment(ref revTest, polygonObstacles);
                    if (revTest.Length() < minSegmentLength)
                    {
                        if (_returnPathPoints.Count == 0)
                        {
                            tryIndex += 1;
                            continue;
                        }
                        else if (_returnPathPoints.Count == 3)
                        {
                            _returnPathPoints.Clear();
                        }
                        break;
                    }

                    // Same alternating order as the first layout, so the list again consists of
                    // three-point rows.
                    if (forward == true)
                    {
                        _returnPathPoints.Add(fwdTest.EndPoint);
                        _returnPathPoints.Add(fwdTest.StartPoint);
                        _returnPathPoints.Add(revTest.EndPoint);
                    }
                    else
                    {
                        _returnPathPoints.Add(revTest.EndPoint);
                        _returnPathPoints.Add(fwdTest.StartPoint);
                        _returnPathPoints.Add(fwdTest.EndPoint);
                    }

                    forward = !forward;
                }
            }

            // At 90 degrees each pair of adjacent rows is checked, stepping three points at a time
            // with ll + 1 and ll + 4 as the two corners. Linked legs are shortened to stay clear
            // of polygon points that lie near them.
            if (generationAngleDeg == 90)
            {
                for (int ll = 0; ll + 4 < _returnPathPoints.Count; ll += 3)
                {
                    // Unit direction of this row's second leg, from its corner to the end linked
                    // to the next row.
                    Vector3 generationDirection = _returnPathPoints[ll + 2] - _returnPathPoints[ll + 1];
                    generationDirection.Normalize();
                    double normalDistInside = double.MaxValue;
                    bool foundNormalObstacle = false;

                    LineSegment3 normalTest = new(_returnPathPoints[ll + 1], _returnPathPoints[ll + 4]);
                    List<LineSegment3> edgesToTest = new List<LineSegment3>();
                    // The first pair tests only the next row's first leg, the last pair only this
                    // row's second leg, and every other pair tests both.
                    if (ll == 0)
                    {
                        edgesToTest.Add(new LineSegment3(_returnPathPoints[ll + 3], _returnPathPoints[ll + 4]));
                    }
                    else if (ll == _returnPathPoints.Count - 6)
                    {
                        edgesToTest.Add(new LineSegment3(_returnPathPoints[ll + 1], _returnPathPoints[ll + 2]));
                    }
                    else
                    {
                        edgesToTest.Add(new LineSegment3(_returnPathPoints[ll + 1], _returnPathPoints[ll + 2]));
                        edgesToTest.Add(new LineSegment3(_returnPathPoints[ll + 3], _returnPathPoints[ll + 4]));
                    }

                    // Each polygon point within sepDist of a tested leg contributes its nearest
                    // point on that leg. Entries with the third flag use a full spacing, others
                    // just over half a spacing.
                    for (int hh = 0; hh < polys.Count; ++hh)
                    {
                        double sepDist = 0;
                        if (polys[hh].Item3 == true)
                        {
                            sepDist = N;
                        }
                        else
                        {
                            sepDist = N * 0.51;
                        }
                        // Collects one leg point for every polygon point close to a tested leg.
                        List<Vector3> sharedPoints = new List<Vector3>();
                        foreach (var p in polys[hh].Item4)
                        {
                            foreach (var edge in edgesToTest)
                            {
                                var e = edge.ClosestPoint(p);
                                if (e.DistanceTo(p) < sepDist)
                                {
                                    sharedPoints.Add(e);
                                }
                            }
                        }

                        // The closest contributed point to the line between the two corners sets
                        // how long the linked legs may be.
                        foreach (var share in sharedPoints)
                        {
                            foundNormalObstacle = true;
                            var sdist = normalTest.DistanceTo(share);
                            if (sdist < normalDistInside)
                            {
                                normalDistInside = sdist;
                            }
                        }
                    }


                    // The legs are never lengthened beyond their current lengths.
                    normalDistInside = Math.Min(Math.Min(_returnPathPoints[ll + 1].DistanceTo(_returnPathPoints[ll + 2]), _returnPathPoints[ll + 3].DistanceTo(_returnPathPoints[ll + 4])), normalDistInside);

                    if (foundNormalObstacle == true)
                    {
                        if (normalDistInside < N * 1.5)//so that there is room for path
                        {
                            // Rows from this pair on are dropped: the list keeps its first ll
                            // points, which can leave an odd row count, handled further down.
                            _returnPathPoints = _returnPathPoints.Take(ll).ToList();
                            break;
                        }
                        // Both linked ends are placed at the same distance along the leg direction
                        // from their own corners.
                        _returnPathPoints[ll + 2] = _returnPathPoints[ll + 1] + generationDirection * normalDistInside;
                        _returnPathPoints[ll + 3] = _returnPathPoints[ll + 4] + generationDirection * normalDistInside;
                    }


                    forward = !forward;
                }
            }

            // Second pass over adjacent rows. It caps, clears and levels the link between points
            // ll + 2 and ll + 3, and sets aside every other link for the return route.
            forward = true;

            for (int ll = 0; ll + 4 < _returnPathPoints.Count; ll += 3)
            {
                Vector3 generationDirection = _returnPathPoints[ll + 2] - _returnPathPoints[ll + 1];
                generationDirection.Normalize();
                Vector3 reverseDirection = generationDirection * (-1);
                Vector3 restDirection = _returnPathPoints[ll + 3] - _returnPathPoints[ll + 2];

                // How far the next row's linked end lies beyond this row's along the leg
                // direction. Example: spacing 150 gives a buffer of 300, so a projection of 500
                // moves ll + 3 back by 200 and a projection of -500 moves ll + 2 back by 200.
                double projectedRestDir = generationDirection.DotProduct(restDirection);
                if (Math.Abs(projectedRestDir) > buffer)
                {
                    double overDistance = Math.Abs(projectedRestDir);
                    overDistance -= buffer;

                    if (projectedRestDir > 0)
                    {
                        _returnPathPoints[ll + 3] = _returnPathPoints[ll + 3] - generationDirection * overDistance;
                    }
                    else
                    {
                        _returnPathPoints[ll + 2] = _returnPathPoints[ll + 2] - generationDirection * overDistance;
                    }

                    restDirection = _returnPathPoints[ll + 3] - _returnPathPoints[ll + 2];
                }

                restDirection.Normalize();

                // Quad spanned by the two corners and the linked ends. Any polygon point inside it
                // pulls each linked end back toward its corner until the end is level with that
                // point along the leg direction.
                PolyLine3 testBounds = new (new List<Vector3>() { _returnPathPoints[ll + 1], _returnPathPoints[ll + 2], _returnPathPoints[ll + 3], _returnPathPoints[ll + 4] }, true);

                foreach ((int, bool, bool, List<Vector3>) poly in polys)
                {
                    foreach (var node in poly.Item4)
                    {
                        if (testBounds.IsInsidePolygon(node, true))
                        {
                            var dist = node - _returnPathPoints[ll + 2];
                            var bla = dist.DotProduct(reverseDirection);

                            if (bla > 0)
                            {
                                _returnPathPoints[ll + 2] = _returnPathPoints[ll + 2] + reverseDirection * bla;
                            }
                            dist = node - _returnPathPoints[ll + 3];
                            var bla2 = dist.DotProduct(reverseDirection);
                            if (bla2 > 0)
                            {
                                _returnPathPoints[ll + 3] = _returnPathPoints[ll + 3] + reverseDirection * bla2;
                            }
                        }
                    }
                }

                // On alternate links (ll = 3, 9, ...) the ends' positions are saved for the return
                // route, and both ends are pulled back by one spacing to leave room beside them.
                if (forward == false)
                {
                    tempReturnPoints.Add(_returnPathPoints[ll + 2]);
                    tempReturnPoints.Add(_returnPathPoints[ll + 3]);
                    _returnPathPoints[ll + 2] = _returnPathPoints[ll + 2] + reverseDirection * N;
                    _returnPathPoints[ll + 3] = _returnPathPoints[ll + 3] + reverseDirection * N;
                }

                // Levels the link so both ends sit at the same distance along the leg direction,
                // by pulling the farther end back to the nearer one.
                if (_patternOptions.RevitAnglesMode)
                {
                    Vector3 tmp = _returnPathPoints[ll + 3] - _returnPathPoints[ll + 2];
                    double tmpdot = tmp.DotProduct(reverseDirection);

                    if (tmpdot > 0)
                    {
                        _returnPathPoints[ll + 2] = _returnPathPoints[ll + 2] + reverseDirection * tmpdot;
                    }
                    else
                    {
                        _returnPathPoints[ll + 3] = _returnPathPoints[ll + 3] - reverseDirection * tmpdot;
                    }
                }


                forward = !forward;
            }

            // The saved points are reversed so the route runs back from the far rows, and it ends
            // at the path's first point.
            if (tempReturnPoints.Count > 0 && _returnPathPoints.Count > 0)
            {
                tempReturnPoints.Reverse();
                tempReturnPoints.Add(_returnPathPoints[0]);
            }



            // Fewer than two rows leaves nothing to hand over, and the list is cleared.
            if (_returnPathPoints.Count >= 6)
            {
                // An odd row count left by the truncation above drops the last row, and the first
                // entry of the reversed route with it.
                if (_returnPathPoints.Count % 6 != 0)
                {
                    _returnPathPoints.RemoveAt(_returnPathPoints.Count - 1);
                    _returnPathPoints.RemoveAt(_returnPathPoints.Count - 1);
                    _returnPathPoints.RemoveAt(_returnPathPoints.Count - 1);

                    if (tempReturnPoints.Count > 2)
                    {
                        tempReturnPoints.RemoveAt(0);
                    }
                }
                List<Vector3> newPoints = new();
                Vector3 pushBack = new();
                if (tempReturnPoints.Count > 2)
                {
                    // Unless the path's final point lies exactly one spacing from temp[0] in Y, it
                    // is put in front of the route; either way it is removed from the path.
                    if (Math.Abs((_returnPathPoints.Last() - tempReturnPoints[0]).Y - N) > 0.0000001)
                    {
                        tempReturnPoints.Insert(0, _returnPathPoints.Last());
                    }
                    _returnPathPoints.RemoveAt(_returnPathPoints.Count - 1);


                    // The route's first point moves along horzDirVert by how much farther its
                    // second point lies from verticalLine, or by 0.00001 when that difference is
                    // not positive.
                    var distproj0 = verticalLine.DistanceTo(tempReturnPoints[0]);
                    var distproj1 = verticalLine.DistanceTo(tempReturnPoints[1]) - distproj0;

                    var tol = 0.00001;
                    if (distproj1 > tol)
                    {
                        tempReturnPoints[0] = tempReturnPoints[0] + horzDirVert * distproj1;
                    }
                    else
                    {
                        tempReturnPoints[0] = tempReturnPoints[0] + horzDirVert * tol;
                    }

                    // The route's last point gets the same treatment against its predecessor.
                    var distproj0End = verticalLine.DistanceTo(tempReturnPoints[tempReturnPoints.Count - 2]);
                    var distproj1End = verticalLine.DistanceTo(tempReturnPoints[tempReturnPoints.Count - 1]);
                    var distprojEnd = distproj0End - distproj1End;

                    if (distprojEnd > tol)
                    {
                        tempReturnPoints[tempReturnPoints.Count - 1] = tempReturnPoints[tempReturnPoints.Count - 1] + horzDirVert * distprojEnd;
                    }
                    else
                    {
                        tempReturnPoints[tempReturnPoints.Count - 1] = tempReturnPoints[tempReturnPoints.Count - 1] + horzDirVert * tol;
                    }

                    // The path now starts at the adjusted end of the route, so path and route stay
                    // joined.
                    _returnPathPoints[0] = tempReturnPoints[tempReturnPoints.Count - 1];

                    //Reversal of abssurd "artist cruising" if generated inside
                    for (int ii = 1; ii < tempReturnPoints.Count; ++ii)
                    {
                        // When a step changes its distance from verticalLine by more than buffer,
                        // an extra point is tried. Moving away, it sits one spacing against
                        // verticalDir from the current point; moving closer, one spacing along
                        // verticalDir from the next point.
                        Vector3 firstP = tempReturnPoints[ii - 1];
                        var firstPdist = verticalLine.DistanceTo(firstP);
                        var secondPdist = verticalLine.DistanceTo(tempReturnPoints[ii]);

                        bool gotoUpper = false;
                        if (secondPdist > firstPdist)
                        {
                            if (secondPdist - firstPdist > buffer)
                            {
                                gotoUpper = true;
                            }
                        }

                        bool gotoLower = false;
                        if (firstPdist > secondPdist)
                        {
                            if (firstPdist - secondPdist > buffer)
                            {
                                gotoLower = true;
                            }
                        }

                        // Every route point except the last is copied; the last is the path start,
                        // added after the loop if needed.
                        newPoints.Add(firstP);
                        if (gotoUpper == true)
                        {
                            pushBack = verticalDir * (-1 * N) + firstP;
                        }
                        else if (gotoLower == true)
                        {
                            pushBack = verticalDir * N + tempReturnPoints[ii];
                        }
                        if (gotoUpper == true || gotoLower == true)
                        {
                            // A point within a quarter spacing of the boundary polygon is snapped
                            // onto it.
                            var projected = polygonObstacles[boundIndex].Item1.ClosestPoint(pushBack);
                            var diss = polygonObstacles[boundIndex].Item1.ClosestPoint(pushBack);
                            if (diss.DistanceTo(pushBack) < (0.25 * N))
                            {
                                pushBack = projected;
                            }

                            // The extra point is kept only if it lies inside some boundary-flagged
                            // polygon and not more than 0.001 inside a non-boundary one.
                            bool freeSpaceTest = false;
                            bool testCollision = false;
                            foreach ((PolyLine3, bool, bool) bound in polygonObstacles)
                            {
                                if (bound.Item2 == false)
                                {
                                    if (bound.Item1.IsInsidePolygon(pushBack, true))
                                    {
                                        var nearest = bound.Item1.ClosestPoint(pushBack);
                                        if (nearest.DistanceTo(pushBack) > 0.001)
                                        {
                                            freeSpaceTest = true;
                                        }
                                    }
                                }
                                else if (bound.Item2 == true)
                                {
                                    if (bound.Item1.IsInsidePolygon(pushBack, true))
                                    {
                                        testCollision = true;
                                    }
                                }
                            }

                            if (freeSpaceTest == false && testCollision == true)
                            {
                                newPoints.Add(pushBack);
                            }
                        }

                    }

                    if (newPoints[newPoints.Count - 1].ApproximatelyEquals(_returnPathPoints[0], 0.0000001) == false)//in case of close method
                    {
                        newPoints.Add(_returnPathPoints[0]);
                    }
                }

                // Routes the guide points around obstacles and appends them to the path; fewer
                // than two guide points add nothing.
                AddReturnPath(polygonObstacles, newPoints);

                // When the path has more than three points, the outer boundary's vertices are
                // simplified once and used for both outlines. The filled outline is a separate
                // list, so clearing one leaves the other intact.
                if (_returnPathPoints.Count > 3)
                {
                    _simplifiedObstacleShape = outerBoundary.Edges.Select(x => x.StartPoint).ToList();
                    SimplyfyShape(ref _simplifiedObstacleShape);

                    _simplifiedFilledShape = _simplifiedObstacleShape.ToArray().ToList();

                    SimplyfyShape(ref _returnPathPoints);
                }
            }
            else
            {
                _returnPathPoints.Clear();
            }

            // Set on every exit, so a failed preparation is not retried until a new director is
            // set.
            prepared = true;

            return;
        }

        /// <summary>
        /// Removes points that continue in a straight line and points within 0.001 of the previous
        /// one, keeping the first and last points. It then drops the last point if it repeats the
        /// first. Example: (0,0), (1,0), (2,0), (2,1) becomes (0,0), (2,0), (2,1).
        /// </summary>
        public void SimplyfyShape(ref List<Vector3> targetList)
        {
            if (targetList.Count > 3)
            {
                List<Vector3> newSimplex = new List<Vector3>();

                newSimplex.Add(targetList[0]);
                // p1p2dir is the direction into the current candidate p2 and changes only when a
                // point is kept.
                Vector3 p1 = targetList[0];
                Vector3 p2 = targetList[1];
                Vector3 p3 = new Vector3();

                Vector3 p1p2dir = p2 - p1;
                p1p2dir.Normalize();

                Vector3 p2p3dir = new Vector3();

                for (int ll = 2; ll < targetList.Count; ++ll)
                {
                    p3 = targetList[ll];

                    p2p3dir = p3 - p2;
                    p2p3dir.Normalize();

                    bool test4 = p3.ApproximatelyEquals(p2, 0.001);//overlapping generated points are skipped

                    // Because the absolute dot is compared, a point where the path turns straight
                    // back counts as collinear and is dropped too.
                    if (Math.Abs(Math.Abs(p2p3dir.DotProduct(p1p2dir)) - 1) > 0.001 && !test4)
                    {
                        newSimplex.Add(p2);
                        p1p2dir = p2p3dir;
                    }
                    p2 = p3;
                }
                // The last point is always kept, even when it duplicates the point before it.
                newSimplex.Add(targetList[targetList.Count - 1]);


                targetList.Clear();

                for (int ll = 0; ll < newSimplex.Count; ++ll)
                {
                    targetList.Add(newSimplex[ll]);
                }
            }

            // Runs for any count, including lists of three or fewer points, which skip the
            // simplification above.
            if (targetList[0].ApproximatelyEquals(targetList[targetList.Count - 1], 0.0000001) == true)//edge if it should be removed
            {
                targetList.RemoveAt(targetList.Count - 1);
            }
        }

        /// <summary>
        /// Appends an offset outline around the path to targetList and never clears it. Each dent
        /// covers six path points (two rows), so the path needs at least (numDents - 1) * 6 + 4
        /// points. Points are offset by extensionDistance along combinations of the given
        /// directions.
        /// </summary>
        public void ExtendOutline(ref List<Vector3> targetList, int numDents, Vector3 startLineDirection, 
            Vector3 startToBendLineDirection, Vector3 bendLineDirection, Vector3 bendLineToEndLineDirection, Vector3 endLineDirection, 
            double extensionDistance, int indexBeforeReturnPath, double distanceLimit, bool isLPattern, Vector3 startPoint)
        {
            // The first four path points, offset along the first dent's directions.
            targetList.Add(_returnPathPoints[0] + startLineDirection * -extensionDistance + startToBendLineDirection * -extensionDistance);
            targetList.Add(_returnPathPoints[1] + bendLineDirection * -extensionDistance); 
            targetList.Add(_returnPathPoints[2] + bendLineToEndLineDirection * extensionDistance + endLineDirection * -extensionDistance);
            targetList.Add(_returnPathPoints[3] + bendLineToEndLineDirection * extensionDistance);  

            // Extend T-intersections
            for (int i = 1; i < numDents - 1; i++)
            {
                // Inner dents contribute only their two linking points, ll + 2 and ll + 3 of their
                // first row.
                targetList.Add(_returnPathPoints[i*6 + 2] + bendLineToEndLineDirection * extensionDistance);
                targetList.Add(_returnPathPoints[i*6 + 3] + bendLineToEndLineDirection * extensionDistance);
            }

            targetList.Add(_returnPathPoints[(numDents-1) * 6 + 2] + bendLineToEndLineDirection * extensionDistance);
            targetList.Add(_returnPathPoints[(numDents - 1) * 6 + 3] + bendLineToEndLineDirection * extensionDistance + endLineDirection * extensionDistance);
            // Last point, add extension here, if this is row for the snake
            var i0 = indexBeforeReturnPath - 1;
            // The point before indexBeforeReturnPath gets a start-line offset in the L pattern and
            // a bend-line offset otherwise.
            if(isLPattern)
            {
                targetList.Add(_returnPathPoints[i0] + startLineDirection * extensionDistance + startToBendLineDirection * -extensionDistance);
            }
            else
            {
                targetList.Add(_returnPathPoints[i0] + bendLineDirection * extensionDistance);
            }
            i0 = i0 + 1;
            // First point after the return path. Either in the snake bend, L-pattern, or right after end-point snake - only on the very last block
            targetList.Add(_returnPathPoints[i0] + startToBendLineDirection * -extensionDistance + startLineDirection * extensionDistance);

            Vector3 directionTest = new Vector3();
            i0 = i0 + 1;
            // For non-L patterns with extensionDistance above 1 and startPoint at least that far
            // from the path's first point, the walk stops at the path point nearest startPoint.
            // index stays 0 if no point is nearer than the first.
            double distFromStartToReturnPath = _returnPathPoints[0].DistanceTo(startPoint);
            bool needToTest = extensionDistance > 1.0;
            bool smallerFrom = distFromStartToReturnPath < extensionDistance;
            int index = 0;
            double minimumDistToProjectedStart = distFromStartToReturnPath;
            if (smallerFrom == false && needToTest == true && isLPattern == false)
            {
                for (int ii = 0; ii < _returnPathPoints.Count; ++ii)
                {
                    double distpoint = _returnPathPoints[ii].DistanceTo(startPoint);
                    if (distpoint < minimumDistToProjectedStart)
                    {
                        minimumDistToProjectedStart = distpoint;
                        index = ii;
                    }
                }
            }

            int lastIndex = _returnPathPoints.Count;
            if (needToTest == true && smallerFrom == false && isLPattern == false)
            {
                lastIndex = index;
            }
            // Each remaining point is offset against startToBendLineDirection. At an interior
            // point between two long enough segments, a turn between the start-line direction and
            // the start-to-bend direction adds an offset along the start line, with the sign
            // depending on which way the turn goes.
            for (int ii = i0; ii < lastIndex; ++ii)
            {
                if (ii > i0 && ii < (_returnPathPoints.Count - 1))
                {
                    directionTest = _returnPathPoints[ii] - _returnPathPoints[ii - 1];
                    Vector3 next = _returnPathPoints[ii + 1] - _returnPathPoints[ii];

                    // A segment shorter than half the distance limit on either side gives only the
                    // plain offset.
                    bool nextVerySmall = next.Norm() < (distanceLimit * 0.5);
                    bool prevVerySmall = directionTest.Norm() < (distanceLimit * 0.5);

                    if (nextVerySmall || prevVerySmall)
                    {
                        targetList.Add(_returnPathPoints[ii] + startToBendLineDirection * -extensionDistance);
                        continue;
                    }
                    // Projections are taken before normalizing so they compare with distanceLimit
                    // in length units; the normalized dots above 0.9 require nearly aligned
                    // segments.
                    double projectedNext = (next).DotProduct(startToBendLineDirection);
                    double projecteddirectionTest = (directionTest).DotProduct(startToBendLineDirection);

                    next.Normalize();
                    directionTest.Normalize();

                    if (Math.Abs(directionTest.DotProduct(startLineDirection)) > 0.9 && projectedNext > distanceLimit && next.DotProduct(startToBendLineDirection) > 0.9)
                    {
                        targetList.Add(_returnPathPoints[ii] + startToBendLineDirection * -extensionDistance + startLineDirection * (-1 * extensionDistance));
                    }
                    else if (Math.Abs(next.DotProduct(startLineDirection)) > 0.9 && projecteddirectionTest < -distanceLimit && directionTest.DotProduct(startToBendLineDirection) < -0.9)
                    {
                        targetList.Add(_returnPathPoints[ii] + startToBendLineDirection * -extensionDistance + startLineDirection * (1 * extensionDistance));
                    }
                    else if (Math.Abs(next.DotProduct(startLineDirection)) > 0.9 && projecteddirectionTest > distanceLimit && directionTest.DotProduct(startToBendLineDirection) > 0.9)
                    {
                        targetList.Add(_returnPathPoints[ii] + startToBendLineDirection * -extensionDistance + startLineDirection * (-1 * extensionDistance));
                    }
                    else if (Math.Abs(directionTest.DotProduct(startLineDirection)) > 0.9 && projectedNext < -distanceLimit && next.DotProduct(startToBendLineDirection) < -0.9)
                    {
                        targetList.Add(_returnPathPoints[ii] + startToBendLineDirection * -extensionDistance + startLineDirection * (1 * extensionDistance));
                    }
                    else
                    {
                        targetList.Add(_returnPathPoints[ii] + startToBendLineDirection * -extensionDistance);
                    }
                }
                else
                {
                    targetList.Add(_returnPathPoints[ii] + startToBendLineDirection * -extensionDistance);
                }
            }

            // In the stop-at-startPoint case the outline ends at that point's offset and is left
            // open; otherwise it is closed by repeating its first point.
            if (needToTest == true)
            {
                if (smallerFrom == false)
                {
                    targetList.Add(_returnPathPoints[index] + startLineDirection * -extensionDistance + startToBendLineDirection * -extensionDistance);
                    return;
                }
            }
            targetList.Add(targetList[0]);
        }

        /// <summary>
        /// Appends the guide points to _returnPathPoints, replacing each straight step that crosses
        /// one polygon twice in a row with a walk along that polygon. Needs at least two path
        /// points and two guide points; otherwise nothing is added.
        /// </summary>
        void AddReturnPath(List<(PolyLine3, bool, bool)> polygonObstacles, List<Vector3> guidingPoints)
        {
            if (_returnPathPoints.Count > 1 && guidingPoints.Count > 1)
            {
                Vector3 last = guidingPoints.First();
                List<Vector3> newPoints = new List<Vector3>() { last };
                foreach (var point in guidingPoints.GetRange(1, guidingPoints.Count - 1))
                {
                    // Each step runs from the previous guide point to the current one.
                    LineSegment3 directConnection = new LineSegment3(last, point);
                    List<Vector3> intersections = new List<Vector3>();
                    List<(Vector3, int)> pointsAndOthers = new List<(Vector3, int)>();
                    for (int ii = 0; ii < polygonObstacles.Count; ++ii)
                    {
                        polygonObstacles[ii].Item1.IntersectWithLine(directConnection, ref intersections, false);
                        if (intersections.Count > 0)
                        {
                            foreach (var crossing in intersections)
                            {
                                pointsAndOthers.Add((crossing, ii));
                            }
                            intersections.Clear();
                        }
                    }
                    // Crossings from all polygons are ordered by distance from the step's start,
                    // so they pair up as entry and exit.
                    pointsAndOthers.Sort((x, y) => { var distX = x.Item1.DistanceTo(directConnection.StartPoint); var distY = y.Item1.DistanceTo(directConnection.StartPoint); return distX.CompareTo(distY); });
                    if (pointsAndOthers.Count > 0)
                    {
                        for (int p = 0; p < (pointsAndOthers.Count - 1); ++p)
                        {
                            // Consecutive crossings on different polygons: if either polygon is
                            // boundary-flagged the pair is skipped, otherwise the whole path is
                            // cleared and the section is abandoned.
                            if (pointsAndOthers[p].Item2 != pointsAndOthers[p + 1].Item2)
                            {
                                bool inHole = polygonObstacles[pointsAndOthers[p].Item2].Item2;
                                bool otherInHole = polygonObstacles[pointsAndOthers[p + 1].Item2].Item2;
                                if(inHole || otherInHole)
                                {
                                    continue;
                                }
                                _returnPathPoints.Clear(); return;
                            }
                            //now the points are both from the same polygon -> need to get around it with the shorter route
                            Vector3 p1 = pointsAndOthers[p].Item1;
                            Vector3 p2 = pointsAndOthers[p + 1].Item1;
                            int polyIndex = pointsAndOthers[p].Item2;

                            // Both crossings of one polygon are replaced by the shorter walk
                            // around it, and the exit crossing is consumed.
                            List<Vector3> goAlongPolygon = MoveAlongPolygon(p1, p2, polygonObstacles[polyIndex].Item1);//returns the points projected along poly and also p1 and p2. correct order

                            newPoints.AddRange(goAlongPolygon);
                            ++p;

                        }
                    }

                    // The guide point follows any detours of its step.
                    newPoints.Add(point);

                    last = point;
                }
                // Points are appended after the existing path, so the list holds the snake
                // followed by the return route.
                for (int ii = 0; ii < newPoints.Count; ++ii)
                {
                    _returnPathPoints.Add(newPoints[ii]);
                }
            }
        }

        /// <summary>
        /// Walks the polygon outline from lPoint to nPoint the shorter way round and returns
        /// lPoint, the outline vertices passed and nPoint. Each point is assigned to its nearest
        /// edge.
        /// </summary>
        List<Vector3> MoveAlongPolygon(Vector3 lPoint, Vector3 nPoint, PolyLine3 polygon)
        {
            int shortEdge = 0;
            double shortDist = float.MaxValue;
            int nidge = 0;
            double shortNedge = float.MaxValue;

            double[] edgelengths = new double[polygon.Edges.Count];
            for (int ii = 0; ii < polygon.Edges.Count; ++ii)
            {
                var e=polygon.Edges[ii];
                double distShort = e.DistanceTo(lPoint);
                e = polygon.Edges[ii];
                double distNedge = e.DistanceTo(nPoint);
                if (distShort < shortDist)
                {
                    shortEdge = ii;
                    shortDist = distShort;
                }
                if (distNedge < shortNedge)
                {
                    nidge = ii;
                    shortNedge = distNedge;
                }
                edgelengths[ii] = polygon.Edges[ii].Length();
            }
            double sumLengths = edgelengths.Sum();
            double goalDist0 = 0;
            double goalDist1 = 0;
            //goalDist0 is from l to n
            goalDist0 += polygon.Edges[shortEdge].EndPoint.DistanceTo(lPoint);
            // goalDist0 is the forward length: the rest of lPoint's edge, every full edge in
            // between, and the start of nPoint's edge. If both points share an edge, this sums
            // every other edge, and goalDist1 becomes their separation along it, negative when
            // lPoint lies nearer the edge start.
            for (int k = shortEdge + 1; (k % polygon.Edges.Count) != nidge; ++k)
            {
                uint kVal = (uint)(k % polygon.Edges.Count);
                goalDist0 += edgelengths[kVal];
            }
            goalDist0 += polygon.Edges[nidge].StartPoint.DistanceTo(nPoint);
            //goalDist1 is from l to n
            goalDist1 = sumLengths - goalDist0;

            List<Vector3> points = new List<Vector3>();
            points.Add(lPoint);

            // Forward adds the end points of edges from lPoint's edge up to the one before
            // nPoint's; backward adds start points from lPoint's edge down to the one after
            // nPoint's. Example: on four edges with lPoint on edge 0 and nPoint on edge 2, forward
            // adds the ends of edges 0 and 1, backward the starts of edges 0 and 3. On a shared
            // edge neither loop adds a vertex.
            if (goalDist0 < goalDist1)
            {
                for (int k = shortEdge; (k % polygon.Edges.Count) != nidge; ++k)
                {
                    int kVal = k % polygon.Edges.Count;
                    points.Add(polygon.Edges[kVal].EndPoint);
                }
            }
            else
            {
                for (int k = shortEdge + polygon.Edges.Count; (k % polygon.Edges.Count) != nidge; --k)
                {
                    int kVal = k % polygon.Edges.Count;
                    points.Add(polygon.Edges[kVal].StartPoint);
                }
            }

            points.Add(nPoint);


            return points;
        }

        /// <summary>
        /// The first call after SetPatternDirector prepares the section and hands it over; later
        /// calls find empty lists and return false.
        /// </summary>
        public bool GenerateNextSection()
        {
            if (_patternDirector == null) throw new InvalidOperationException("Initialization not done.");
            
            if (prepared == false)
            {
                PrepareGeneration();
            }

            // A section is handed over only when all three lists have content, for example not
            // after the early exit for a width below one spacing. The two outlines go to the
            // director before the path, and all three lists are cleared afterward.
            if (_simplifiedFilledShape.Count > 0 && _simplifiedObstacleShape.Count > 0 && _returnPathPoints.Count > 0)
            {
                _patternDirector.UpdateFilledBoundary(_simplifiedFilledShape);
                _patternDirector.UpdateObstacleBoundary(_simplifiedObstacleShape);

                _patternDirector.AddNewPatternSection(_returnPathPoints);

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

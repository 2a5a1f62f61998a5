/*
 * Lays out a serpentine pipe route for a room as one ordered list of points and hands it to a
 * RowPatternDirector. PrepareGeneration drives the work. It turns the director's obstacle outlines
 * into edges and polygons, cuts evenly spaced vertical columns at those edges and keeps the usable
 * column pieces. It then builds blocks pass by pass, each block pairing neighbouring columns into
 * up-and-down runs. Every pass removes the pieces it routes from the shared roomColumns lists.
 * Later blocks that can hang off the first one at one pipe spacing are spliced into it, and the
 * result is simplified and stored. GenerateNextSection needs a director from SetPatternDirector,
 * prepares once and sends the stored route a single time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Domain.UFH.Routing.Interfaces;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Routing
{
    /// <summary>
    /// Implements IPatternGenerator for a row layout. The test columns are built in the plane Z =
    /// 0, start at the origin and step along +X.
    /// </summary>
    internal class RowPatternGenerator : IPatternGenerator
    {
        /// <summary>
        /// Supplies Width, FirstLength, FillSpacing, MinSegmentLength, ReverseFillDirection and
        /// RevitAnglesMode; only the constructor sets it.
        /// </summary>
        private PatternOptions? _patternOptions;
        /// <summary>
        /// Null when no director was set, or when the one given is not a RowPatternDirector,
        /// because SetPatternDirector casts with 'as'; GenerateNextSection then throws.
        /// </summary>
        private RowPatternDirector? _patternDirector;
        /// <summary>
        /// Holds the finished route. After PrepareGeneration this field and the two below refer to
        /// the same list, so reversing or clearing any one of them changes all three.
        /// </summary>
        private List<Vector3> _returnPathPoints = new List<Vector3>(64);
        private List<Vector3> _simplifiedFilledShape = new List<Vector3>(64);
        private List<Vector3> _simplifiedObstacleShape = new List<Vector3>(64);

        public RowPatternGenerator(PatternOptions po)
        {
            _patternOptions = po;
        }

        /// <summary>
        /// False until PrepareGeneration has run for the current director.
        /// </summary>
        private bool prepared = false;

        public void SetPatternDirector(IPatternDirector patternDirector)
        {
            _patternDirector = patternDirector as RowPatternDirector;
            // Resetting the flag makes the next GenerateNextSection rebuild the route from the new
            // director's obstacles.
            prepared = false;
        }

        /// <summary>
        /// Turns every obstacle outline, the room boundary included, into closed-loop edges: each
        /// point joins the next and the last joins the first. Example: outline
        /// (0,0),(10,0),(10,10),(0,10) gives four edges, the last running from (0,10) to (0,0).
        /// </summary>
        private List<LineSegment3> GetLineSegmentObstacles()
        {
            List<LineSegment3> list = new();

            // The obstacle tuples are read by position: the fourth item is the outline's point
            // list, and GetPolygonObstacles also reads the second item as the room flag.
            var obstacles = _patternDirector.PatternRouteConstrains.GetObstacles();
            for (int i = 0; i < obstacles.Count; i++)
            {
                if ((obstacles[i].Item4.Count == 0))
                {
                    continue;
                }

                for (int j = 0; j < obstacles[i].Item4.Count; j++)
                {
                    Vector3 first = obstacles[i].Item4[j];
                    // The modulo wraps the last index back to 0 so the outline is closed.
                    Vector3 second = obstacles[i].Item4[(j + 1) % obstacles[i].Item4.Count];
                    // Edges whose ends coincide or lie at most 1 unit apart are not added, so they
                    // can never produce column cut points or block a connection.
                    if (first.ApproximatelyEquals(second) || first.DistanceTo(second) <= 1.0)
                    {
                        continue;
                    }

                    list.Add(new LineSegment3(first, second));
                }
            }

            return list;
        }

        /// <summary>
        /// Splits the obstacle list by its second flag: a flagged outline becomes the room polygon
        /// and every other outline becomes a polygon obstacle. If several are flagged the last one
        /// wins; if none is, an empty PolyLine3 is returned as the room. Repeated points are
        /// removed with Distinct before each closed polyline is built.
        /// </summary>
        private (PolyLine3 buildablePolygon, List<PolyLine3> otherPolygons) GetPolygonObstacles()
        {
            List<PolyLine3> polyObstacles = new();
            PolyLine3 firstPoly = new();

            List<(int, bool, bool, List<Vector3>)> obstacles = _patternDirector.PatternRouteConstrains.GetObstacles();

            for (int i = 0; i < obstacles.Count; i++)
            {
                if (obstacles[i].Item2)
                {
                    firstPoly = new PolyLine3(obstacles[i].Item4.Distinct().ToList(), true);
                }
                else
                {
                    polyObstacles.Add(new PolyLine3(obstacles[i].Item4.Distinct().ToList(), true));
                }
            }

            return (firstPoly, polyObstacles);
        }

        /// <summary>
        /// Finds where a column crosses obstacle edges and returns the cut points ordered from the
        /// column's StartPoint, so that consecutive points bound candidate pieces. Example on
        /// (0,0)-(0,1000): hits at 600 and 300 give [(0,300),(0,600)]; a single hit at 300 gives
        /// [(0,300),(0,1000)]; a single hit at 800 gives [(0,0),(0,800)]. With two or more hits no
        /// column ends are added, so the stretches below the first hit and above the last are never
        /// candidates.
        /// </summary>
        private List<Vector3> GetSortedIntersectionsPartsOnLineSegment(LineSegment3 testSegment,
            List<LineSegment3> lineSegmentObstacles, PolyLine3 roomPolygon)
        {
            List<Vector3> intersections = new List<Vector3>();
            Vector3 intersectionPoint = new Vector3();

            for (int i = 0; i < lineSegmentObstacles.Count; i++)
            {
                LineSegment3 obstacle = lineSegmentObstacles[i];
                // Edges parallel to the column, within 1E-3, are skipped, so a wall running along
                // the column produces no cut points.
                if (testSegment.IsParallelTo(ref obstacle, 1E-3))
                {
                    continue;
                }

                if (testSegment.Intersects(ref obstacle, ref intersectionPoint, 1E-5))
                {
                    // A hit at an edge's end point is a corner where two edges of a closed outline
                    // meet; when that corner lies inside the room polygon it is dropped, so
                    // obstacle corners inside the room do not cut the column.
                    if (lineSegmentObstacles[i].StartPoint.DistanceTo(intersectionPoint) < 1E-5 ||
                        lineSegmentObstacles[i].EndPoint.DistanceTo(intersectionPoint) < 1E-5)
                    {
                        if (roomPolygon.IsInsidePolygon(intersectionPoint, false))
                        {
                            continue;
                        }
                    }

                    intersections.Add(intersectionPoint);
                }
            }

            // Sorting by distance from StartPoint means sorting by rising Y for the columns from
            // GetAllColumns, which all start at y = 0.
            intersections.Sort((x, y) =>
                testSegment.StartPoint.DistanceTo(x).CompareTo(testSegment.StartPoint.DistanceTo(y)));

            // No hit: the whole column is a single candidate piece.
            if (intersections.Count == 0)
            {
                intersections.Add(testSegment.StartPoint);
                intersections.Add(testSegment.EndPoint);
            }

            if (intersections.Count == 1)
            {
                if (intersections[0].DistanceTo(testSegment.StartPoint) < intersections[0].DistanceTo(testSegment.EndPoint))
                {
                    intersections.Add(testSegment.EndPoint);
                }
            }

            // After the previous step adds a point the count is 2, so at most one of these two
            // padding steps runs.
            if (intersections.Count == 1)
            {
                if (intersections[0].DistanceTo(testSegment.StartPoint) >= intersections[0].DistanceTo(testSegment.EndPoint))
                {
                    intersections.Insert(0, testSegment.StartPoint);
                }
            }

            return intersections;
        }

        /// <summary>
        /// Builds the vertical test lines the room is sliced into. Width and FirstLength are raised
        /// to at least FillSpacing, and the column count is floor(width / spacing) + 1. Example:
        /// Width 1000 and FillSpacing 300 give floor(3.33) + 1 = 4 columns at x = 0, 300, 600 and
        /// 900, each running from y = 0 to y = FirstLength.
        /// </summary>
        private List<LineSegment3> GetAllColumns()
        {
            double roomRouteWidth = _patternOptions!.Width;
            if (roomRouteWidth < _patternOptions.FillSpacing)
            {
                roomRouteWidth = _patternOptions.FillSpacing;
            }

            double firstLength = _patternOptions!.FirstLength;
            if (firstLength < _patternOptions.FillSpacing)
            {
                firstLength = _patternOptions.FillSpacing;
            }

            int columns = (int)(roomRouteWidth / _patternOptions!.FillSpacing) + 1;
            List<LineSegment3> columnShapes = new List<LineSegment3>(columns);

            // With fewer than two columns no pair can form; the empty list makes the rest of the
            // preparation yield an empty route.
            if (columns < 2)
            {
                return new List<LineSegment3>();
            }

            double tx = 0;
            double ty = 0;

            double fy = firstLength;
            double z = 0;
            for (int i = 0; i < columns; i++)
            {
                columnShapes.Add(new LineSegment3(new Vector3(tx, ty, z), new Vector3(tx, fy, z)));
                tx += _patternOptions.FillSpacing;
            }

            return columnShapes;
        }

        /// <summary>
        /// Classifies a point against the polygon obstacles and the room polygon. Obstacles are
        /// checked in order, and the first one the point lies on or inside stops the scan, so at
        /// most one of the two obstacle flags is true. The two room flags are tested independently,
        /// and both can be set.
        /// </summary>
        private (
            bool intersectsObstacles,
            bool insidePolyObstacle,
            bool intersectsRoomObstacle,
            bool insideRoomObstacle)
            InsideObstacleOrOutsideRoomBoundary(ref List<PolyLine3> polyObstacles, ref PolyLine3 roomObstacle, Vector3 midPoint)
        {
            bool intersectPolyObstacle = false;
            bool insidePolyObstacle = false;
            bool intersectRoomObstacle = false;
            bool insideRoomObstacle = false;
            for (int i = 0; i < polyObstacles.Count; i++)
            {
                if (polyObstacles[i].Intersects(midPoint))
                {
                    intersectPolyObstacle = true;
                    break;
                }

                if (polyObstacles[i].IsInsidePolygon(midPoint, false))
                {
                    insidePolyObstacle = true;
                    break;
                }
            }

            if (roomObstacle.Intersects(midPoint))
            {
                intersectRoomObstacle = true;
            }

            if (roomObstacle.IsInsidePolygon(midPoint, false))
            {
                insideRoomObstacle = true;
            }

            return (intersectPolyObstacle, insidePolyObstacle, intersectRoomObstacle, insideRoomObstacle);
        }

        /// <summary>
        /// Turns each column's cut points into kept pieces and returns a contiguous run of columns.
        /// A piece between consecutive points is kept when it is at least 1 long, its midpoint is
        /// inside or on the room and not inside an obstacle, and, where it sits on both a room edge
        /// and an obstacle edge, a free side exists. Leading columns without a piece of at least
        /// pipeSpacing are skipped, and the first such column after a valid one ends the scan.
        /// Example: flags [no,no,yes,yes,no,yes] keep only the third and fourth columns.
        /// </summary>
        private List<List<LineSegment3>> GetValidSegments(List<List<Vector3>> allIntersections, List<PolyLine3> polyObstacles, PolyLine3 roomObstacle, double pipeSpacing)
        {
            List<List<LineSegment3>> roomColumns = new List<List<LineSegment3>>(allIntersections.Count);

            bool foundFirstValidColumn = false;
            // Pieces shorter than this are discarded whatever the other tests say; this also drops
            // the zero-length pieces that appear when two edges report the same cut point.
            double minimumDistance = 1;

            for (int i = 0; i < allIntersections.Count; i++)
            {
                List<LineSegment3> column = new List<LineSegment3>();
                for (int j = 0; j < allIntersections[i].Count - 1; j++)
                {
                    bool validCheck = true;
                    Vector3 point1 = allIntersections[i][j];
                    Vector3 point2 = allIntersections[i][j + 1];
                    if (point1.DistanceTo(point2) < minimumDistance)
                    {
                        validCheck = false;
                    }
                    else
                    {
                        Vector3 midPoint = (point1 + point2) * 0.5;
                        var (intersectPolyObstacle,
                            insidePolyObstacle,
                            intersectRoomObstacle,
                            insideRoomObstacle) = InsideObstacleOrOutsideRoomBoundary(ref polyObstacles, ref roomObstacle, midPoint);
                        // Inside an obstacle outright: the piece runs through the obstacle.
                        if (insidePolyObstacle)
                        {
                            validCheck = false;
                        }
                        else if (!(insideRoomObstacle || intersectRoomObstacle))
                        {
                            validCheck = false;
                        }
                        else if (intersectRoomObstacle && intersectPolyObstacle)
                        {
                            //If midpoint falls between roomconstrain and poly constrain, the buildable area is too small to be usable
                            Vector3 testOnLeft = midPoint + new Vector3(-pipeSpacing - 0.00001, 0, 0);
                            Vector3 testOnRight = midPoint + new Vector3(pipeSpacing + 0.00001, 0, 0);

                            // The probes sit pipeSpacing plus 0.00001 to each side of the
                            // midpoint, and a side counts as free only when its probe is inside
                            // the room and not inside an obstacle. Example: pipeSpacing 200 and
                            // midpoint (400,500) give probes at x = 199.99999 and x = 600.00001.
                            var (_, have_constrainRoomObstacle_roomObstacle_onleft, _, have_roomObstacle_onleft) = InsideObstacleOrOutsideRoomBoundary(ref polyObstacles, ref roomObstacle, testOnLeft);
                            bool leftSideRoom = false;
                            if (have_roomObstacle_onleft && !have_constrainRoomObstacle_roomObstacle_onleft)
                            {
                                leftSideRoom = true;
                            }

                            bool rightSideRoom = false;
                            var (_, have_constrainRoomObstacle_roomObstacle_onright, _, have_roomObstacle_onright) = InsideObstacleOrOutsideRoomBoundary(ref polyObstacles, ref roomObstacle, testOnRight);
                            if (have_roomObstacle_onright && !have_constrainRoomObstacle_roomObstacle_onright)
                            {
                                rightSideRoom = true;
                            }

                            // With no free side the gap between wall and obstacle is rejected.
                            if (!(leftSideRoom || rightSideRoom))
                            {
                                validCheck = false;
                            }
                        }
                    }

                    if (validCheck)
                    {
                        column.Add(new LineSegment3(point1, point2));
                    }
                }

                // Only pieces at least pipeSpacing long count toward keeping the column, but
                // shorter kept pieces stay in it and are handled later.
                int validCount = 0;
                foreach (LineSegment3 segment in column)
                {
                    if (segment.Length() >= pipeSpacing)
                    {
                        validCount++;
                    }
                }

                if (validCount == 0 && !foundFirstValidColumn)
                {
                    continue;
                }

                if (validCount > 0 && !foundFirstValidColumn)
                {
                    foundFirstValidColumn = true;
                    roomColumns.Add(column);
                }
                else if (validCount > 0 && foundFirstValidColumn)
                {
                    roomColumns.Add(column);
                }
                else if (validCount == 0)
                {
                    // A gap ends the run, so columns beyond an invalid one are never routed, even
                    // if they would be valid. Indices of the returned list therefore no longer
                    // match the original column positions.
                    break;
                }
            }

            return roomColumns;
        }

        /// <summary>
        /// Chains the column steps: builds the columns, cuts each at the obstacle edges and filters
        /// the pieces into the contiguous column run that routing works on.
        /// </summary>
        private List<List<LineSegment3>> GetFreeSpaceSegments(List<LineSegment3> lineSegmentObstacles, List<PolyLine3> polyObstacles, PolyLine3 roomObstacle, double pipeSpacing)
        {
            List<LineSegment3> columnShapes = GetAllColumns();

            List<List<Vector3>> allIntersections = new List<List<Vector3>>(columnShapes.Count);
            foreach (var column in columnShapes)
            {
                //insert points along the column if no intersections are found. 
                //If only one found, get buildable area.
                allIntersections.Add(GetSortedIntersectionsPartsOnLineSegment(column, lineSegmentObstacles, roomObstacle));
            }

            return GetValidSegments(allIntersections, polyObstacles, roomObstacle, pipeSpacing);
        }

        /// <summary>
        /// Upper bound on routing passes: half the total number of kept pieces, truncated. Example:
        /// columns holding 3, 2 and 2 pieces give (int)(7 / 2.0) = 3 passes. PrepareGeneration also
        /// stops earlier once every column is empty.
        /// </summary>
        private int GetMaxIterations(in List<List<LineSegment3>> roomColumns)
        {
            int maxIterations = 0;

            for (int i = 0; i < roomColumns.Count; i++)
            {
                maxIterations += roomColumns[i].Count;
            }

            maxIterations = (int)(maxIterations / 2.0);

            return maxIterations;
        }

        private (Vector3 closestPoint, double distance) GetClosestCornerPoint(Vector3 point, ref List<LineSegment3> lineSegmentObstacles, bool findOnLeft)
        {
            Vector3 closestPoint = new();
            double closestDistance = double.MaxValue;
            foreach (LineSegment3 item in lineSegmentObstacles)
            {
                LineSegment3 line = item;
                if (findOnLeft && (line.StartPoint.X > point.X))
                {
                    continue;
                }

                if (!findOnLeft && (line.StartPoint.X < point.X))
                {
                    continue;
                }

                double dist = line.StartPoint.DistanceTo(point);
                if (!(dist < closestDistance) || !(System.Math.Abs(line.StartPoint.Y - point.Y) < 1E-3))
                {
                    continue;
                }

                closestDistance = dist;
                closestPoint = line.StartPoint;
            }

            foreach (LineSegment3 item in lineSegmentObstacles)
            {
                LineSegment3 line = item;
                if (findOnLeft && (line.StartPoint.X > point.X))
                {
                    continue;
                }

                if (!findOnLeft && (line.StartPoint.X < point.X))
                {
                    continue;
                }

                double dist = line.EndPoint.DistanceTo(point);
                if (!(dist < closestDistance) || !(System.Math.Abs(line.EndPoint.Y - point.Y) < 1E-3))
                {
                    continue;
                }

                closestDistance = dist;
                closestPoint = line.EndPoint;
            }

            return (closestPoint, closestDistance);
        }

        private List<Vector3> GoOverRectangle(LineSegment3 testSegment, ref List<LineSegment3> lineSegmentObstacles,
            PolyLine3 roomObstacle, double pipeSpacing, double distanceFromWall, double ruleMinSegmentLength)
        {
            List<Vector3> returnPath = new List<Vector3>();

            Vector3 start = new Vector3();
            bool isStartPointTop = false;
            if (testSegment.StartPoint.Y >= testSegment.EndPoint.Y)
            {
                start = testSegment.StartPoint;
                isStartPointTop = false;
            }
            else
            {
                start = testSegment.EndPoint;
                isStartPointTop = true;
            }

            double pipeDistToConnectionPoint = distanceFromWall;
            double spaceForPipeReturn = pipeSpacing - pipeDistToConnectionPoint;
            if (spaceForPipeReturn < 0 || pipeSpacing <= ruleMinSegmentLength)
            {
                spaceForPipeReturn = 0;
            }

            var (_, distanceToPoint) = GetClosestCornerPoint(start, ref lineSegmentObstacles, isStartPointTop);
            bool buildableArea = true;
            Vector3 testRight = new Vector3(1, 0, 0);

            Vector3 closestCornerStartPoint = testSegment.StartPoint;
            Vector3 closestCornerEndPoint = testSegment.EndPoint;
            Vector3 newSegmentDirection = new Vector3(0, -1, 0);
            if (isStartPointTop)
            {
                testRight = new Vector3(-1, 0, 0);
                closestCornerStartPoint = testSegment.EndPoint;
                closestCornerEndPoint = testSegment.StartPoint;
            }

            double distanceToGoRight = pipeSpacing;
            bool goOverWall = false;
            //ensure minimum distance from wall while also going over the closest wall corner point
            if (distanceToPoint < spaceForPipeReturn && distanceToPoint < ruleMinSegmentLength)
            {
                distanceToGoRight = ruleMinSegmentLength;
                goOverWall = true;
            }

            if (goOverWall)
            {
                //go over wall 
                //check if moving under wall would result in good point placement
                Vector3 offset = new Vector3(0, 1, 0) * 0.001;
                Vector3 testPoint1 = closestCornerStartPoint + testRight * distanceToGoRight;
                LineSegment3 test1 = new LineSegment3(closestCornerStartPoint + testRight * 0.001 + offset, testPoint1 + offset);
                double testDropDown = System.Math.Abs(testSegment.StartPoint.Y - testSegment.EndPoint.Y);
                Vector3 testPoint2 = testPoint1 + newSegmentDirection * testDropDown;
                LineSegment3 test2 = new LineSegment3(testPoint1 + offset, testPoint2 + offset);
                bool inRoom1 = roomObstacle.IsInsidePolygon(testPoint1);
                bool inRoom2 = roomObstacle.IsInsidePolygon(testPoint2);
                if (inRoom1 && inRoom2)
                {
                    LineSegment3 test3 = new LineSegment3(testPoint2 + offset, closestCornerEndPoint + testRight * (-0.001) + offset);

                    List<LineSegment3> line = new List<LineSegment3>();
                    line.Add(test1);
                    line.Add(test2);
                    line.Add(test3);
                    Vector3 trash = new Vector3();
                    foreach (LineSegment3 i in line)
                    {
                        foreach (LineSegment3 j in lineSegmentObstacles)
                        {
                            var checkLine = j;
                            if (i.Intersects(ref checkLine, ref trash, 0.0000001))
                            {
                                buildableArea = false;
                                break;
                            }
                        }
                    }

                    if (buildableArea)
                    {
                        returnPath.Add(closestCornerStartPoint);
                        returnPath.Add(testPoint1);
                        returnPath.Add(testPoint2);
                        returnPath.Add(closestCornerEndPoint);
                        if (isStartPointTop)
                        {
                            returnPath.Reverse();
                        }
                    }
                }
                else
                {
                    buildableArea = false;
                }
            }
            //Go right over closest corner rectangle corner
            else
            {
                var test1 = new LineSegment3(start + testRight * 0.001 + new Vector3(0, 1, 0) * 0.001,
                    start + testRight * distanceToGoRight + new Vector3(0, 1, 0) * 0.001);
                Vector3 trash = new Vector3();
                foreach (LineSegment3 i in lineSegmentObstacles)
                {
                    var checkLine = i;
                    if (test1.Intersects(ref checkLine, ref trash, 0.0000001))
                    {
                        buildableArea = false;
                        break;
                    }
                }

                if (buildableArea)
                {
                    returnPath.Add(testSegment.StartPoint);
                    returnPath.Add(test1.EndPoint);
                }
            }

            return returnPath;
        }

        /// <summary>
        /// Accepts a connecting line only when it crosses no obstacle edge, its midpoint is inside
        /// the room polygon and the midpoint is inside no polygon obstacle. Callers pass the edges
        /// from GetLineSegmentObstacles, which include the room's own edges, so crossing the room
        /// boundary also fails the first test.
        /// </summary>
        private bool SegmentIsValid(LineSegment3 testSegment, in List<LineSegment3> lineSegmentObstacles, in List<PolyLine3> polyObstacles, in PolyLine3 roomPolygon)
        {
            Vector3 segmentDirection = testSegment.Direction();

            bool intersectRectObstacle = false;
            Vector3 testPoint;
            for (int i = 0; i < lineSegmentObstacles.Count; i++)
            {
                // Edges parallel to the line, within 1E-3, are not tested for crossing, so a line
                // running alongside a wall is not rejected by that wall.
                if (lineSegmentObstacles[i].IsParallelTo(ref segmentDirection, 1E-3))
                {
                    continue;
                }

                testPoint = new Vector3();
                intersectRectObstacle = lineSegmentObstacles[i].Intersects(ref testSegment, ref testPoint, 1E-5);
                if (intersectRectObstacle)
                {
                    break;
                }
            }

            //check midpoint is inside room polygon
            bool insidePolyObstacle = false;
            Vector3 midPoint = testSegment.GetMidPoint();
            bool insideRoomPoly = roomPolygon.IsInsidePolygon(midPoint);

            // The obstacle scan runs only when the first two tests passed; otherwise the result is
            // already false.
            if (!intersectRectObstacle && insideRoomPoly)
            {
                //check that poly obstacles don't intersect the segment
                for (int i = 0; i < polyObstacles.Count; i++)
                {
                    insidePolyObstacle = polyObstacles[i].IsInsidePolygon(midPoint, false);
                    if (insidePolyObstacle)
                    {
                        break;
                    }
                }
            }

            return (!intersectRectObstacle && insideRoomPoly && !insidePolyObstacle);
        }

        /// <summary>
        /// Finds the nearest end point of an edge that the given point lies on (within 1E-3) and
        /// that is level with it (Y within 1E-3). This is either the nearer end of a horizontal
        /// edge the point sits on, or the point itself when it coincides with an end point. Start
        /// points are searched first, and an end point replaces the result only when it is strictly
        /// closer. When no edge qualifies, the default vector and double.MaxValue come back, and
        /// GoAroundRectangles stops on that.
        /// </summary>
        private (Vector3 closestPoint, double distance) GetClosestCornerPoint(Vector3 point, in List<LineSegment3> lineSegmentObstacles)
        {
            Vector3 closestPoint = new();
            double closestDistance = double.MaxValue;
            foreach (LineSegment3 item in lineSegmentObstacles)
            {
                LineSegment3 line = item;
                double dist = line.StartPoint.DistanceTo(point);
                if (!(dist < closestDistance) ||
                    !(line.DistanceTo(point) < 1E-3) ||
                    !(System.Math.Abs(line.StartPoint.Y - point.Y) < 1E-3))
                {
                    continue;
                }

                closestDistance = dist;
                closestPoint = line.StartPoint;
            }

            foreach (LineSegment3 item in lineSegmentObstacles)
            {
                LineSegment3 line = item;
                double dist = line.EndPoint.DistanceTo(point);
                if (!(dist < closestDistance) ||
                    !(line.DistanceTo(point) < 1E-3) ||
                    !(System.Math.Abs(line.EndPoint.Y - point.Y) < 1E-3))
                {
                    continue;
                }

                closestDistance = dist;
                closestPoint = line.EndPoint;
            }

            return (closestPoint, closestDistance);
        }

        /// <summary>
        /// Walks up one column and steps around the obstacles between its pieces. It returns the
        /// path and how many pieces it accounted for. The path starts at the first piece's top. For
        /// each next piece it finds the corner of the horizontal wall the current top sits on,
        /// steps sideways past it, rises to the next piece's bottom height and steps back onto the
        /// column. It stops at the first piece it cannot reach this way.
        /// </summary>
        private (List<Vector3> returnPath, int iterated) GoAroundRectangles(in List<LineSegment3> column, in List<LineSegment3> lineSegmentObstacles,
            PolyLine3 roomObstacle, double pipeSpacing, double distanceFromWall, double ruleMinSegmentLength)
        {
            List<Vector3> returnPath = new List<Vector3>();

            // The first piece counts as handled already; TryGoingAroundObstacles removes this many
            // pieces from the column when it uses the path.
            int iterated = 1;

            int length = column.Count;
            returnPath.Add(column[0].EndPoint);

            double bottomY = column[0].StartPoint.Y;

            Vector3 start = column[0].EndPoint;

            double pipeDistToConnectionPoint = distanceFromWall;
            // Sideways room allowed for a detour: pipeSpacing minus distanceFromWall, floored at
            // 0. It is forced to 0 when pipeSpacing is no larger than the minimum segment length,
            // which makes the loop stop at its first check. Example: spacing 200 with the 50
            // passed in by PrepareGeneration gives 150.
            double spaceForPipeReturn = pipeSpacing - pipeDistToConnectionPoint;
            if (spaceForPipeReturn < 0 || pipeSpacing <= ruleMinSegmentLength)
            {
                spaceForPipeReturn = 0;
            }

            for (int i = 1; i < column.Count; i++)
            {
                var (cornerPoint, distToPoint) = GetClosestCornerPoint(start, in lineSegmentObstacles);

                // A corner farther away than the allowed detour, or no corner at all
                // (double.MaxValue), ends the walk.
                if (!(distToPoint < spaceForPipeReturn))
                {
                    break;
                }

                // A corner at least the minimum segment length away can be used as the turn point
                // directly.
                bool doAvoid = distToPoint >= ruleMinSegmentLength;

                // True when the current piece rises less than pipeSpacing plus the minimum segment
                // length above its bottom; the turn is then lowered to bottomY + pipeSpacing.
                // Example: bottom 0, top 250, spacing 200 and minimum 100 give 250 - 0 - 200 = 50
                // < 100, so the turn moves down to y = 200.
                bool distFromBottomZero = (start.Y - bottomY - pipeSpacing) < ruleMinSegmentLength;
                if (!doAvoid || distFromBottomZero)
                {
                    if (distFromBottomZero)
                    {
                        start = new Vector3(start.X, bottomY + pipeSpacing, start.Z);
                        cornerPoint = new Vector3(cornerPoint.X, bottomY + pipeSpacing, cornerPoint.Z);
                    }

                    // The side step is reset to exactly the minimum segment length, measured from
                    // the current top toward the corner. The stretch between the corner and the
                    // new point, starting 0.001 past the corner, is then checked against every
                    // edge.
                    Vector3 avoidDirection = cornerPoint - start;
                    avoidDirection.Normalize();
                    Vector3 avoidLeftCornerPoint = start + avoidDirection * ruleMinSegmentLength;
                    LineSegment3 movingAround = new LineSegment3(cornerPoint + avoidDirection * 0.001, avoidLeftCornerPoint);

                    Vector3 trash = new Vector3();
                    // Assumed usable until a crossing is found; any edge crossing the side step
                    // cancels the detour and ends the walk below.
                    doAvoid = true;
                    foreach (LineSegment3 j in lineSegmentObstacles)
                    {
                        var checkLine = j;
                        if (movingAround.Intersects(ref checkLine, ref trash, 0.0000001))
                        {
                            doAvoid = false;
                            break;
                        }
                    }

                    if (doAvoid)
                    {
                        cornerPoint = avoidLeftCornerPoint;
                    }
                }

                //Previous point drop down if near bottom
                if (distFromBottomZero)
                {
                    // The previously recorded top is replaced, so the path already built drops to
                    // the lowered turn height.
                    returnPath[returnPath.Count - 1] = start;
                }

                // No usable side step, or a turn point outside the room, ends the walk and leaves
                // the remaining pieces for later passes.
                if (!doAvoid || !roomObstacle.IsInsidePolygon(cornerPoint))
                {
                    break;
                }

                // point2 is point1 shifted by the offset from the current top to the next piece's
                // bottom, so it sits beside the next piece at its bottom height. Example: pieces
                // (0,0)-(0,300) and (0,500)-(0,900), spacing 200, minimum 100, wall
                // (-60,300)-(40,300). The corner (40,300) is closer than 100, so the turn becomes
                // (100,300). The path is (0,300),(100,300),(100,500),(0,500),(0,900) and the count
                // is 2.
                Vector3 point1 = cornerPoint;
                Vector3 point2 = point1 - start + column[i].StartPoint;
                Vector3 midPoint = (column[i].StartPoint + point2) * 0.5;

                // If stepping back to the column at the next piece's bottom leaves the room,
                // nothing is added for that piece, but it is still counted.
                if (roomObstacle.IsInsidePolygon(midPoint, false))
                {
                    returnPath.Add(point1);
                    returnPath.Add(point2);
                    start = column[i].EndPoint;

                    bottomY = column[i].StartPoint.Y;

                    // Pieces shorter than pipeSpacing are climbed only when they are the last in
                    // the column.
                    if (column[i].Length() >= pipeSpacing || i == column.Count - 1)
                    {
                        returnPath.Add(column[i].StartPoint);
                        returnPath.Add(column[i].EndPoint);
                    }
                }

                iterated++;
            }

            return (returnPath, iterated);
        }

        /// <summary>
        /// Tries to close a column pair with detouring climbs. Both columns are walked with
        /// GoAroundRectangles, and the line joining the two path ends, lowered by 0.01, must pass
        /// SegmentIsValid. On success the walked pieces are removed from both columns. The path
        /// returned is the right climb followed by the left climb reversed: up the right column,
        /// across the top, down the left. The flag is then false. On failure nothing is consumed,
        /// the path is empty and the flag is true, so the caller builds a plain closing.
        /// </summary>
        private (List<Vector3> returnPart, bool firstGo) TryGoingAroundObstacles(ref List<List<LineSegment3>> roomColumns, int leftColumn, int rightColumn,
            in List<LineSegment3> lineSegmentObstacles, in List<PolyLine3> polyObstacles, PolyLine3 roomObstacle, double pipeSpacing, double distanceFromWall, double ruleMinSegmentLength, double ruleMaxVerticalRise)
        {
            List<Vector3> returnPath = new List<Vector3>();

            bool nextPartTrySimpleGoRight = true;

            var leftMoreObstacles = GoAroundRectangles(roomColumns[leftColumn], in lineSegmentObstacles, roomObstacle, pipeSpacing, distanceFromWall, ruleMinSegmentLength);
            var rightMoreObstacles = GoAroundRectangles(roomColumns[rightColumn], in lineSegmentObstacles, roomObstacle, pipeSpacing, distanceFromWall, ruleMinSegmentLength);

            // Neither column got past its first piece, so the closing simply joins the two
            // first-piece tops.
            if ((leftMoreObstacles.iterated - 1) + (rightMoreObstacles.iterated - 1) == 0)
            {
                Vector3 offset = new Vector3(0, -0.01, 0);
                Vector3 dropDownPointRight = rightMoreObstacles.returnPath[rightMoreObstacles.returnPath.Count - 1] + offset;
                Vector3 dropDownPointLeft = leftMoreObstacles.returnPath[leftMoreObstacles.returnPath.Count - 1] + offset;
                var checkLine = new LineSegment3(dropDownPointRight, dropDownPointLeft);
                bool validSegment = SegmentIsValid(checkLine, in lineSegmentObstacles, in polyObstacles, in roomObstacle);

                if (validSegment)
                {
                    roomColumns[leftColumn].RemoveRange(0, leftMoreObstacles.iterated);
                    roomColumns[rightColumn].RemoveRange(0, rightMoreObstacles.iterated);

                    returnPath.AddRange(rightMoreObstacles.returnPath);
                    leftMoreObstacles.returnPath.Reverse();
                    returnPath.AddRange(leftMoreObstacles.returnPath);

                    nextPartTrySimpleGoRight = false;
                }
            }
            else
            {
                // At least one column climbed further; the joining line between the two final
                // points is checked and used in the same way.
                Vector3 offset = new Vector3(0, -0.01, 0);
                Vector3 dropDownPointRight = rightMoreObstacles.returnPath[rightMoreObstacles.returnPath.Count - 1] + offset;
                Vector3 dropDownPointLeft = leftMoreObstacles.returnPath[leftMoreObstacles.returnPath.Count - 1] + offset;
                LineSegment3 checkLine = new LineSegment3(dropDownPointRight, dropDownPointLeft);
                double distance = System.Math.Abs(checkLine.StartPoint.Y - checkLine.EndPoint.Y);

                var segmentValid = SegmentIsValid(checkLine, in lineSegmentObstacles, in polyObstacles, roomObstacle);
                if (!segmentValid)
                {
                    return (returnPath, nextPartTrySimpleGoRight);
                }
                else
                {
                    roomColumns[leftColumn].RemoveRange(0, leftMoreObstacles.iterated);
                    roomColumns[rightColumn].RemoveRange(0, rightMoreObstacles.iterated);

                    returnPath.AddRange(rightMoreObstacles.returnPath);

                    leftMoreObstacles.returnPath.Reverse();
                    returnPath.AddRange(leftMoreObstacles.returnPath);
                    nextPartTrySimpleGoRight = false;
                }
            }

            return (returnPath, nextPartTrySimpleGoRight);
        }

        /// <summary>
        /// Builds one block. It pairs adjacent columns, joins each pair's bottoms from left to
        /// right, then closes the pairs from the rightmost back to the leftmost and returns the
        /// points in that order. Pieces it uses are removed from roomColumns, so each call works on
        /// what is left. An empty list comes back when fewer than two columns remain or no pair has
        /// usable first pieces.
        /// </summary>
        private List<Vector3> GetReturnPathPoints(ref List<List<LineSegment3>> roomColumns,
            in List<LineSegment3> lineSegmentObstacles, in List<PolyLine3> polyObstacles, in PolyLine3 roomPolygon,
            double pipeSpacing, double distanceFromWall, double minimumSegmentLength, double maxVerticalRise)
        {
            List<(LineSegment3 firstSegment, int column)> firstPart = new();
            bool foundColumns = false;

            if (roomColumns.Count < 2)
            {
                return new List<Vector3>();
            }

            //even number of columns is needed
            if ((roomColumns.Count % 2) != 0)
            {
                // The unpaired last column is removed from the shared list for good, so every
                // later pass also sees an even count.
                roomColumns.RemoveAt(roomColumns.Count - 1);
            }

            // Pairs are (0,1), (2,3) and so on. A pair contributes only when both columns still
            // have a first piece at least pipeSpacing tall after short leading pieces are dropped.
            for (int i = 0; i < roomColumns.Count; i += 2)
            {
                bool c1 = roomColumns[i].Count > 0;
                bool c2 = roomColumns[i + 1].Count > 0;
                if (c1 && c2)
                {
                    //remove overly short first segments
                    int firstValidIndex = roomColumns[i].Count;
                    // Leading pieces less than pipeSpacing tall are removed permanently;
                    // firstValidIndex starts at Count, so a column with no tall enough piece is
                    // emptied.
                    for (int j = 0; j < roomColumns[i].Count; j++)
                    {
                        if ((roomColumns[i][j].EndPoint.Y - roomColumns[i][j].StartPoint.Y) >= pipeSpacing)
                        {
                            firstValidIndex = j;
                            break;
                        }
                    }
                    roomColumns[i].RemoveRange(0, firstValidIndex);
                    firstValidIndex = roomColumns[i + 1].Count;
                    for (int j = 0; j < roomColumns[i + 1].Count; j++)
                    {
                        if ((roomColumns[i + 1][j].EndPoint.Y - roomColumns[i + 1][j].StartPoint.Y) >= pipeSpacing)
                        {
                            firstValidIndex = j;
                            break;
                        }
                    }
                    roomColumns[i + 1].RemoveRange(0, firstValidIndex);

                    //Add if not empty
                    if (roomColumns[i].Count > 0 && roomColumns[i + 1].Count > 0)
                    {
                        if (!foundColumns)
                        {
                            foundColumns = true;
                        }

                        // firstPart holds each paired column's bottom piece in left, right order,
                        // so entries k and k + 1 with even k form one pair.
                        firstPart.Add((roomColumns[i][0], i));
                        firstPart.Add((roomColumns[i + 1][0], i + 1));
                    }
                }
                else if (!c1 && !c2)
                {
                    // Two empty columns before any pair was found are skipped; after one was found
                    // they end the pairing, which keeps the pairs contiguous.
                    if (foundColumns)
                    {
                        break;
                    }
                }
                else
                {
                    //Left has valid column, but right has no valid column after some columns
                    if (c1)
                    {
                        // A pair with only one non-empty column empties that column and ends the
                        // pairing.
                        roomColumns[i].Clear();
                        break;
                    }

                    //Left has no valid column, but right has valid column after some columns
                    roomColumns[i + 1].Clear();
                    break;
                }
            }

            if (firstPart.Count < 2)
            {
                return new List<Vector3>();
            }

            List<Vector3> connectionPoints = new List<Vector3>();

            // start is true only on the first step, the only step that may fall back to a level
            // connection.
            bool start = true;
            Vector3 startPoint = new();
            List<Vector3> backupRestart = new List<Vector3>();
            // Steps through consecutive first pieces, including from a pair's right column to the
            // next pair's left column. Even steps join a pair's bottoms and record both points;
            // odd steps only check that the next pair can be reached and then move startPoint.
            // Example with four columns: L0 to R0 is recorded, R0 to L1 is checked, L1 to R1 is
            // recorded.
            for (int i = 0; i < firstPart.Count - 1; i++)
            {
                if (start)
                {
                    startPoint = firstPart[i].firstSegment.StartPoint;
                }

                var (lowerSegment, lowerSegColumn) = firstPart[i];
                var (upperSegment, upperSegColumn) = firstPart[i + 1];
                bool leftHasColumn = roomColumns[lowerSegColumn].Count > 0;
                bool rightHasColumn = roomColumns[upperSegColumn].Count > 0;
                // Stops when the lower piece does not rise at least pipeSpacing above the current
                // start, or when the upper piece is shorter than pipeSpacing.
                if (lowerSegment.EndPoint.Y - startPoint.Y < pipeSpacing ||
                    upperSegment.EndPoint.Y - upperSegment.StartPoint.Y < pipeSpacing)
                {
                    break;
                }

                // The bottom connection, trimmed 0.001 at each end, and a copy raised by
                // pipeSpacing must both pass SegmentIsValid. The height difference must also stay
                // under maxVerticalRise.
                double connectionLength = System.Math.Abs(startPoint.Y - upperSegment.StartPoint.Y);
                Vector3 lowerSegmentConnectionPoint = upperSegment.StartPoint - startPoint;
                lowerSegmentConnectionPoint.Normalize();
                LineSegment3 checkLine = new LineSegment3(startPoint + lowerSegmentConnectionPoint * 0.001,
                    upperSegment.StartPoint + lowerSegmentConnectionPoint * (-0.001));
                var checkLinePoly = new LineSegment3(checkLine.StartPoint + new Vector3(0, pipeSpacing, 0),
                    checkLine.EndPoint + new Vector3(0, pipeSpacing, 0));

                bool validSegment = SegmentIsValid(checkLine, in lineSegmentObstacles, in polyObstacles, roomPolygon);
                bool validPoly = SegmentIsValid(checkLinePoly, in lineSegmentObstacles, in polyObstacles, roomPolygon);
                bool validLength = connectionLength < maxVerticalRise;

                //check first connections
                bool validConnection = validSegment && validPoly && validLength;
                if (validConnection)
                {
                    // Odd steps record nothing; the crossing between pairs is built later, in the
                    // backward phase.
                    if ((i % 2) == 0)
                    {
                        connectionPoints.Add(startPoint);
                        connectionPoints.Add(upperSegment.StartPoint);
                    }

                    startPoint = upperSegment.StartPoint;
                }
                else if (!validConnection && start) //First has some obstacles.
                {
                    // First step only: a level connection is tried at the higher of the two
                    // bottoms, lifted 0.01, together with its copy raised by pipeSpacing. Example:
                    // start (0,0) and upper start (200,80) give a line at about y = 80.01 running
                    // from x ≈ 0 to x ≈ 200.
                    LineSegment3 firstLeftValidPoint = new();
                    Vector3 offsetUp = new Vector3(0, 1, 0) * 0.01;
                    if (checkLine.StartPoint.Y >= checkLine.EndPoint.Y)
                    {
                        firstLeftValidPoint = new LineSegment3(checkLine.StartPoint + offsetUp,
                            new Vector3(checkLine.EndPoint.X, checkLine.StartPoint.Y, checkLine.EndPoint.Z) + offsetUp);
                    }
                    else
                    {
                        firstLeftValidPoint = new LineSegment3(
                            new Vector3(checkLine.StartPoint.X, checkLine.EndPoint.Y, checkLine.StartPoint.Z) + offsetUp, checkLine.EndPoint + offsetUp);
                    }

                    var backupCheckLine = new LineSegment3(firstLeftValidPoint.StartPoint + new Vector3(0, pipeSpacing, 0), firstLeftValidPoint.EndPoint + new Vector3(0, pipeSpacing, 0));

                    var backupValidSegment = SegmentIsValid(firstLeftValidPoint, in lineSegmentObstacles, in polyObstacles, roomPolygon);
                    var backupValidPoly = SegmentIsValid(backupCheckLine, in lineSegmentObstacles, in polyObstacles, roomPolygon);

                    if (backupValidSegment && backupValidPoly)
                    {
                        connectionPoints.Add(firstLeftValidPoint.StartPoint);
                        connectionPoints.Add(firstLeftValidPoint.EndPoint);
                        startPoint = firstLeftValidPoint.EndPoint;
                    }
                    else
                    {
                        // If the level connection also fails, the pair's bottom pieces are dropped
                        // so the next pass starts higher, and this pass returns no points.
                        roomColumns[lowerSegColumn].RemoveAt(0);
                        roomColumns[upperSegColumn].RemoveAt(0);
                        break;
                    }
                }
                else if (!validConnection && !start) //Allow first connection to have some existing issues
                {
                    // A failure after the first step ends the forward phase; the pairs already
                    // joined are still closed below.
                    break;
                }

                start = false;
            }

            //We have first parts connected.
            if (connectionPoints.Count > 0)
            {
                // length is fixed before any points are appended, so rightIndex and leftIndex
                // always address forward-phase points, and connectionPoints[k] belongs to the same
                // column as firstPart[k].
                int length = connectionPoints.Count;
                List<Vector3> backupStartPoints = new List<Vector3>();

                // Pairs are closed from the last joined pair back to the first. Each iteration
                // first appends the raised crossing saved by the previous iteration and then this
                // pair's closing.
                for (int i = 0; i < length; i += 2)
                {
                    if (backupStartPoints.Count > 0)
                    {
                        connectionPoints.AddRange(backupStartPoints);
                        backupStartPoints.Clear();
                    }

                    int rightIndex = length - 1 - (i);
                    int leftIndex = length - 1 - (i + 1);

                    bool rightHasColumn = roomColumns[firstPart[leftIndex].column].Count > 0;
                    bool leftHasColumn = roomColumns[firstPart[rightIndex].column].Count > 0;
                    (List<Vector3> returnPart, bool tryGoingRight)
                        = TryGoingAroundObstacles(ref roomColumns, firstPart[leftIndex].column, firstPart[rightIndex].column, in lineSegmentObstacles, in polyObstacles, roomPolygon,
                            pipeSpacing, distanceFromWall, minimumSegmentLength, maxVerticalRise);

                    // The detour-based closing is used when it succeeded; otherwise the list is
                    // emptied and a plain closing is built from the current pieces.
                    List<Vector3> bottomReturnPart = returnPart;

                    if (tryGoingRight)
                    {
                        bottomReturnPart.Clear();
                        double minimumElevation = double.MaxValue;
                        // For each column of the pair, a current piece that reaches less than
                        // pipeSpacing above the recorded bottom point is replaced by the next
                        // piece, when one exists. The closing height is the lower of the two
                        // resulting piece tops.
                        for (int j = 0; j < 2; j++)
                        {
                            int testIndex = length - 1 - (i + j);
                            int column = firstPart[testIndex].column;
                            if (firstPart[testIndex].firstSegment.EndPoint.Y - connectionPoints[testIndex].Y < pipeSpacing)
                            {
                                if (roomColumns[column].Count > 1)
                                {
                                    //Broken segment skip to next one.
                                    firstPart[testIndex] = (roomColumns[column][1], column);
                                    roomColumns[column].RemoveAt(0);
                                }
                            }
                            double elv = firstPart[testIndex].firstSegment.EndPoint.Y;
                            if (elv < minimumElevation)
                            {
                                minimumElevation = elv;
                            }
                        }

                        if (minimumElevation == double.MaxValue)
                        {
                            break;
                        }

                        bool alreadyRemove1 = false;
                        // The left column is on its last piece and the right column has another.
                        // If at least pipeSpacing of the left piece remains above the bottom of
                        // the right column's next piece, the left piece is cut to start at that
                        // level instead of being removed. Example: left piece 0–900, right's next
                        // piece starts at 500, spacing 200: 900 ≥ 700, so the left piece becomes
                        // 500–900 and remains for a later pass.
                        if ((roomColumns[firstPart[leftIndex].column].Count == 1) && (roomColumns[firstPart[rightIndex].column].Count > 1))
                        {
                            double topElevation = roomColumns[firstPart[rightIndex].column][1].StartPoint.Y;
                            if (roomColumns[firstPart[leftIndex].column][0].EndPoint.Y >= (topElevation + pipeSpacing))
                            {
                                var dayum = roomColumns[firstPart[leftIndex].column][0];
                                roomColumns[firstPart[leftIndex].column][0] = new LineSegment3(new Vector3(dayum.StartPoint.X, topElevation, dayum.StartPoint.Z), dayum.EndPoint);
                                alreadyRemove1 = true;
                            }
                        }

                        bool alreadyRemove2 = false;
                        // Mirror case with the roles of the two columns swapped.
                        if ((roomColumns[firstPart[leftIndex].column].Count > 1) && (roomColumns[firstPart[rightIndex].column].Count == 1))
                        {
                            double topElevation = roomColumns[firstPart[leftIndex].column][1].StartPoint.Y;
                            if (roomColumns[firstPart[rightIndex].column][0].EndPoint.Y >= (topElevation + pipeSpacing))
                            {
                                var dayum = roomColumns[firstPart[rightIndex].column][0];
                                roomColumns[firstPart[rightIndex].column][0] = new LineSegment3(new Vector3(dayum.StartPoint.X, topElevation, dayum.StartPoint.Z), dayum.EndPoint);
                                alreadyRemove2 = true;
                            }
                        }

                        // Otherwise each pair column's current piece is consumed.
                        if (!alreadyRemove1)
                        {
                            roomColumns[firstPart[leftIndex].column].RemoveAt(0);
                        }

                        if (!alreadyRemove2)
                        {
                            roomColumns[firstPart[rightIndex].column].RemoveAt(0);
                        }

                        // The plain closing: two points at the closing height, above the right
                        // bottom point and then above the left one.
                        bottomReturnPart.Add(new Vector3(connectionPoints[rightIndex].X, minimumElevation, connectionPoints[rightIndex].Z));
                        bottomReturnPart.Add(new Vector3(connectionPoints[leftIndex].X, minimumElevation, connectionPoints[leftIndex].Z));
                    }

                    // RevitAnglesMode levels both closing points at the lower of their two
                    // heights.
                    if (_patternOptions.RevitAnglesMode)
                    {
                        double keskiarvo = System.Math.Min(bottomReturnPart[0].Y, bottomReturnPart[1].Y);
                        bottomReturnPart[0] = new Vector3(bottomReturnPart[0].X, keskiarvo, bottomReturnPart[0].Z);
                        bottomReturnPart[1] = new Vector3(bottomReturnPart[1].X, keskiarvo, bottomReturnPart[1].Z);
                    }

                    // A closing point more than one but less than two spacings above its bottom
                    // point (with 0.001 slack) is pulled down to exactly one spacing above it,
                    // with Z set to 0. Example: spacing 200 and bottom at y = 0: a closing at 350
                    // becomes 200, while closings at 200 or 450 are kept.
                    if (connectionPoints[rightIndex].Y + pipeSpacing < bottomReturnPart[0].Y && bottomReturnPart[0].Y < (connectionPoints[rightIndex].Y + pipeSpacing * 2 + 0.001))
                    {
                        bottomReturnPart[0] = new Vector3(connectionPoints[rightIndex].X, connectionPoints[rightIndex].Y + pipeSpacing, 0);
                    }

                    if (connectionPoints[leftIndex].Y + pipeSpacing < bottomReturnPart[1].Y && bottomReturnPart[1].Y < (connectionPoints[leftIndex].Y + pipeSpacing * 2 + 0.001))
                    {
                        bottomReturnPart[1] = new Vector3(connectionPoints[leftIndex].X, connectionPoints[leftIndex].Y + pipeSpacing, 0);
                    }

                    connectionPoints.AddRange(bottomReturnPart);

                    // When another pair lies to the left, a crossing is saved from above this
                    // pair's left bottom to above that pair's right bottom, one spacing up.
                    // RevitAnglesMode puts both ends at the higher bottom plus the spacing.
                    // Example: bottoms at 0 and 40 with spacing 200 give ends at 240 and 240, or
                    // at 200 and 240 without the mode.
                    if (i + 2 < length)
                    {
                        if (_patternOptions.RevitAnglesMode)
                        {
                            int rightIndex2 = length - 1 - (i + 2);
                            double keskiarvo = System.Math.Max(connectionPoints[leftIndex].Y, connectionPoints[rightIndex2].Y);
                            backupStartPoints.Add(new Vector3(connectionPoints[leftIndex].X, pipeSpacing + keskiarvo, connectionPoints[leftIndex].Z));
                            backupStartPoints.Add(new Vector3(connectionPoints[rightIndex2].X, pipeSpacing + keskiarvo, connectionPoints[rightIndex2].Z));
                        }
                        else
                        {
                            backupStartPoints.Add(connectionPoints[leftIndex] + new Vector3(0, pipeSpacing, 0));

                            int rightIndex2 = length - 1 - (i + 2);
                            backupStartPoints.Add(connectionPoints[rightIndex2] + new Vector3(0, pipeSpacing, 0));
                        }
                    }
                }
            }

            return connectionPoints;
        }

        /// <summary>
        /// Returns the first child candidate, in list order, for which some parent segment lies
        /// pipeSpacing (±0.01) from both the candidate and the point one spacing above it. Parent
        /// segments are scanned in order and the first hit wins. Example: spacing 200, candidate
        /// (300,100) and parent segment (100,0)-(100,500) give nearest points (100,100) and
        /// (100,300), both 200 away, so the match has distance 200. Without a match the distance
        /// stays double.MaxValue and the parent index 0.
        /// </summary>
        private (int index, int indexChild, double distance, Vector3 parentConnectionPoint, Vector3 childConnectionPoint, Vector3 parentChildAlignmentCondition, Vector3 parentChildAlignmentCondition1)
            GetLowestConnection(ref List<Vector3> parentPart, ref List<(Vector3 point, int index)> connectionPoints,
            double pipeSpacing)
        {
            (int index,//parent index
            int indexChild,//child index
            double distance,
            Vector3 parentConnectionPoint,
            Vector3 childConnectionPoint,
            Vector3 parentChildAlignmentCondition,
            Vector3 parentChildAlignmentCondition1) returnValues = default;

            returnValues.distance = double.MaxValue;
            returnValues.index = 0;
            LineSegment3 segment = new();

            for (int i = 0; i < connectionPoints.Count; i++)
            {
                Vector3 child = connectionPoints[i].point;
                Vector3 parentCondition = connectionPoints[i].point + new Vector3(0, pipeSpacing, 0);

                for (int j = 0; j < parentPart.Count - 1; j++)
                {
                    segment.StartPoint = parentPart[j];
                    segment.EndPoint = parentPart[j + 1];
                    Vector3 closestPointChild = segment.ClosestPoint(child);
                    Vector3 closestPointParentCondition = segment.ClosestPoint(parentCondition);
                    double dist1 = closestPointChild.DistanceTo(child);
                    double dist2 = closestPointParentCondition.DistanceTo(parentCondition);
                    if (!(System.Math.Abs(dist1 - pipeSpacing) < 0.01) || !(System.Math.Abs(dist2 - pipeSpacing) < 0.01))
                    {
                        continue;
                    }

                    returnValues.index = j;
                    returnValues.indexChild = connectionPoints[i].index;
                    returnValues.distance = dist1;
                    returnValues.parentConnectionPoint = closestPointChild;
                    returnValues.childConnectionPoint = closestPointParentCondition;
                    returnValues.parentChildAlignmentCondition = child;
                    returnValues.parentChildAlignmentCondition1 = parentCondition;
                    return returnValues;
                }
            }

            return returnValues;
        }

        /// <summary>
        /// Looks for a place where the child block can hang off the parent at one pipeSpacing.
        /// Candidates are child points near the child's leftmost or rightmost X with free room half
        /// a spacing above and half a spacing to that side. They are tried lowest first through
        /// GetLowestConnection, and the side with the smaller distance is returned. toSplit carries
        /// the child index of a left match and rest that of a right match, the other being -1.
        /// restIndex holds the parent segment index and whether the match is on the left.
        /// </summary>
        private (double lowestConnection,
        Vector3 parentPoint,
        Vector3 parentPointCondition,
        Vector3 childPoint,
        Vector3 childPointCondition,
        int toSplit,
        int rest,
        (int indx, bool right) restIndex) FindCloserConnection(ref List<Vector3> parentPart, ref List<Vector3> childPart,
            ref List<PolyLine3> polyObstacles, ref PolyLine3 roomObstacle,
            double pipeSpacing)
        {
            List<Vector3> childOfInterest = childPart;
            Vector3 arbitraryChild = childOfInterest[0];
            double delta = 1; //margin for negative move amount

            PolyLine3 parentPoly = new PolyLine3(parentPart, true);
            double minOfPart = childOfInterest.MinBy(val => val.X).X;
            double maxOfPart = childOfInterest.MaxBy(val => val.X).X;

            // Example: child X spanning 100 to 900 with spacing 200 gives left candidates with X
            // below 299 and right candidates with X above 701.
            double farAway = pipeSpacing - delta;
            List<(Vector3 valid, int index)> validLeftPointsChild = new List<(Vector3 valid, int index)>();
            List<(Vector3 valid, int index)> validRightPointsChild = new List<(Vector3 valid, int index)>();
            Vector3 offset = new Vector3(0, 0.01, 0);
            for (int i = 0; i < childOfInterest.Count; i++)
            {
                //Check left
                if (System.Math.Abs(childOfInterest[i].X - minOfPart) < farAway)
                {
                    Vector3 testPointUp = childOfInterest[i] + new Vector3(0, pipeSpacing * 0.5, 0);
                    Vector3 testPointLeft = childOfInterest[i] + new Vector3(-pipeSpacing * 0.5, 0, 0) + offset;
                    // A failed left probe skips the whole point, so the right-side check further
                    // down never runs for it.
                    if (!roomObstacle.IsInsidePolygon(testPointUp, false))
                    {
                        continue;
                    }

                    if (!roomObstacle.IsInsidePolygon(testPointLeft))
                    {
                        continue;
                    }

                    if (polyObstacles.Any(poly => poly.IsInsidePolygon(testPointUp)))
                    {
                        continue;
                    }

                    if (polyObstacles.Any(poly => poly.IsInsidePolygon(testPointLeft, false)))
                    {
                        continue;
                    }

                    validLeftPointsChild.Add((childOfInterest[i], i));
                }

                //Check Right
                if (System.Math.Abs(childOfInterest[i].X - maxOfPart) < farAway)
                {
                    Vector3 testPointUp = childOfInterest[i] + new Vector3(0, pipeSpacing * 0.5, 0);
                    Vector3 testPointRight = childOfInterest[i] + new Vector3(pipeSpacing * 0.5, 0, 0) + offset;
                    if (!roomObstacle.IsInsidePolygon(testPointUp, false))
                    {
                        continue;
                    }

                    if (!roomObstacle.IsInsidePolygon(testPointRight))
                    {
                        continue;
                    }

                    if (polyObstacles.Any(poly => poly.IsInsidePolygon(testPointUp)))
                    {
                        continue;
                    }

                    if (polyObstacles.Any(poly => poly.IsInsidePolygon(testPointRight, false)))
                    {
                        continue;
                    }

                    validRightPointsChild.Add((childOfInterest[i], i));
                }
            }

            var sortedValidLeft = validLeftPointsChild.OrderBy(v => v.valid.Y).ToList();
            var sortedValidRight = validRightPointsChild.OrderBy(v => v.valid.Y).ToList();

            var firstPatternConnectionLeft = GetLowestConnection(ref parentPart, ref sortedValidLeft, pipeSpacing);
            var firstPatternConnectionRight = GetLowestConnection(ref parentPart, ref sortedValidRight, pipeSpacing);
            // Left wins ties. With no match on either side both distances are double.MaxValue and
            // the left result comes back, which MergeBlockParts rejects as too far.
            if (firstPatternConnectionLeft.distance <= firstPatternConnectionRight.distance)
            {
                return (firstPatternConnectionLeft.distance, firstPatternConnectionLeft.parentConnectionPoint, firstPatternConnectionLeft.childConnectionPoint, firstPatternConnectionLeft.parentChildAlignmentCondition, firstPatternConnectionLeft.parentChildAlignmentCondition1, firstPatternConnectionLeft.indexChild, -1, (firstPatternConnectionLeft.index, true));
            }
            else
            {
                return (firstPatternConnectionRight.distance, firstPatternConnectionRight.parentConnectionPoint, firstPatternConnectionRight.childConnectionPoint, firstPatternConnectionRight.parentChildAlignmentCondition, firstPatternConnectionRight.parentChildAlignmentCondition1, -1, firstPatternConnectionRight.indexChild, (firstPatternConnectionRight.index, false));
            }
        }

        /// <summary>
        /// Splices at most one later block into blockParts[0] per call. It takes the first
        /// non-empty block that FindCloserConnection attaches within pipeSpacing + 0.01 in either
        /// role. The merged list is the parent up to the matched segment's start, a two-point link
        /// to the child, the child's points rotated to begin at the link, a link back and the rest
        /// of the parent. The merged list replaces blockParts[0] and the absorbed block is cleared.
        /// </summary>
        private void MergeBlockParts(ref List<List<Vector3>> blockParts, ref List<PolyLine3> polyObstacles, ref PolyLine3 roomObstacle,
            double pipeSpacing, double ruleMinSegmentLength)
        {
            List<Vector3> tempStorage = new List<Vector3>();
            if (blockParts.Count == 0)
            {
                return;
            }
            if (blockParts.Count == 1)
            {
                //just return the first block part - no need for connections.

                return;
            }

            // A copy, so blockParts[0] itself is only replaced by the final assignment.
            List<Vector3> previousPart = new List<Vector3>();
            for (int i = 0; i < blockParts[0].Count; i++)
            {
                previousPart.Add(blockParts[0][i]);
            }

            double maxConnectionDistance = pipeSpacing + 0.01;
            for (int elementIndex = 1; elementIndex < blockParts.Count; elementIndex++)
            {
                if ((blockParts[elementIndex].Count == 0))
                {
                    continue;
                }

                List<Vector3> nextpart = blockParts[elementIndex];

                // Both roles are tried: the growing first block as parent of the new block, and
                // the reverse; the first role is preferred when both fit.
                var connection1Test = FindCloserConnection(ref previousPart, ref nextpart, ref polyObstacles,
                    ref roomObstacle, pipeSpacing);
                var connection2Test = FindCloserConnection(ref nextpart, ref previousPart, ref polyObstacles,
                    ref roomObstacle, pipeSpacing);

                var (dist1, _, _, _, _, _, _, _) = connection1Test;
                var (dist2, _, _, _, _, _, _, _) = connection2Test;
                // Neither role fits within the limit, so this block stays separate for the current
                // call.
                if (dist1 > maxConnectionDistance && dist2 > maxConnectionDistance)
                {
                    continue;
                }

                List<Vector3> parentPart = new List<Vector3>();
                List<Vector3> childPart = new List<Vector3>();

                int parentArrangeStart = 0;
                bool objectOn1 = false;
                Vector3 parentConnectionPoint = new();
                Vector3 childConnectionPoint = new();
                Vector3 parentConnectionPointChild = new();
                Vector3 childConnectionPointChild = new();
                int connectionIndexChild = 0;
                int connectionIndexParent = 0;
                // The names cross over here. childConnectionPoint takes the parent point nearest
                // the child point, and parentConnectionPoint the parent point nearest the raised
                // child point. The two *Child points are the child point itself and its raised
                // copy.
                if (dist1 <= maxConnectionDistance)
                {
                    parentPart = previousPart;
                    childPart = nextpart;
                    parentArrangeStart = connection1Test.restIndex.indx;
                    objectOn1 = connection1Test.restIndex.right;
                    parentConnectionPoint = connection1Test.parentPointCondition;
                    childConnectionPoint = connection1Test.parentPoint;
                    parentConnectionPointChild = connection1Test.childPointCondition;
                    childConnectionPointChild = connection1Test.childPoint;
                    connectionIndexChild = connection1Test.toSplit;
                    connectionIndexParent = connection1Test.rest;
                }
                else if (dist2 <= maxConnectionDistance)
                {
                    parentPart = nextpart;
                    childPart = previousPart;
                    parentArrangeStart = connection2Test.restIndex.indx;
                    objectOn1 = connection2Test.restIndex.right;

                    parentConnectionPoint = connection2Test.parentPointCondition;
                    parentConnectionPointChild = connection2Test.childPointCondition;
                    childConnectionPoint = connection2Test.parentPoint;
                    childConnectionPointChild = connection2Test.childPoint;
                    connectionIndexChild = connection2Test.toSplit;
                    connectionIndexParent = connection2Test.rest;
                }

                // Parent points up to and including the start of the matched parent segment come
                // first.
                for (int i = 0; i <= parentArrangeStart; i++)
                {
                    tempStorage.Add(parentPart[i]);
                }

                // A left-side link leaves at the upper level (parent point, then raised child
                // point) and returns at the lower level; a right-side link leaves low and returns
                // high.
                if (objectOn1)
                {
                    bool wholeConnectionChecked = false;
                    if ((connectionIndexChild + 1 < parentPart.Count) && ((parentPart[connectionIndexChild + 1].Y - parentConnectionPoint.Y) < ruleMinSegmentLength))
                    {
                        wholeConnectionChecked = true;
                    }
                    tempStorage.Add(parentConnectionPoint);
                    tempStorage.Add(parentConnectionPointChild);
                }
                else
                {
                    tempStorage.Add(childConnectionPoint);
                    tempStorage.Add(childConnectionPointChild);
                }

                if (objectOn1)
                {
                    // The child is visited from the point after the matched one to its end, then
                    // from its start up to just before the matched point, which is added as the
                    // first point of the return link. Example: a 5-point child matched at index 2
                    // is visited 3, 4, 0, 1, and the link back starts at point 2.
                    for (int i = connectionIndexChild + 1; i < childPart.Count; i++)
                    {
                        tempStorage.Add(childPart[i]);
                    }

                    if (connectionIndexChild > 0)
                    {
                        for (int i = 0; i < connectionIndexChild; i++)
                        {
                            tempStorage.Add(childPart[i]);
                        }
                    }
                }
                else
                {
                    // Right side: the child is visited from the matched point to its end, then
                    // from its start up to just before it; for a match at index 2 of 5 this gives
                    // 2, 3, 4, 0, 1.
                    for (int i = connectionIndexParent; i < childPart.Count; i++)
                    {
                        tempStorage.Add(childPart[i]);
                    }

                    for (int i = 0; i < connectionIndexParent; i++)
                    {
                        tempStorage.Add(childPart[i]);
                    }
                }

                if (objectOn1)
                {
                    tempStorage.Add(childConnectionPointChild);
                    tempStorage.Add(childConnectionPoint);
                }
                else
                {
                    // The return link is left out when the parent's next point is less than the
                    // minimum segment length above the upper link point.
                    bool wholeConnectionChecked = false;
                    if ((parentArrangeStart + 1 < parentPart.Count) && ((parentPart[parentArrangeStart + 1].Y - parentConnectionPoint.Y) < ruleMinSegmentLength))
                    {
                        wholeConnectionChecked = true;
                    }
                    if (!wholeConnectionChecked)
                    {
                        tempStorage.Add(parentConnectionPointChild);
                        tempStorage.Add(parentConnectionPoint);
                    }
                }

                //add parentpart again
                for (int i = parentArrangeStart + 1; i < parentPart.Count; i++)
                {
                    tempStorage.Add(parentPart[i]);
                }

                // The absorbed block is emptied so later calls skip it, and the loop stops after
                // this single merge.
                blockParts[elementIndex].Clear();
                previousPart = tempStorage.ToList();
                tempStorage.Clear();

                break;
            }

            blockParts[0] = previousPart;
        }

        /// <summary>
        /// Computes the route once. Obstacles are read, columns are cut and filtered, and blocks
        /// are built until the columns are used up or the pass limit is reached. The blocks are
        /// then merged into the first one. The result is de-duplicated, simplified and stored in
        /// all three output fields before prepared is set.
        /// </summary>
        private void PrepareGeneration()
        {

            List<Vector3> guidePointsSimplified = new List<Vector3>();
            double pipeSpacing = _patternOptions.FillSpacing;
            double pipeMaxVerticalRise = 50;
            double pipeMinLength = _patternOptions.MinSegmentLength;
            //Get vertical angle between ceiling and heater pipe
            double maxDistanceFromWall = System.Math.Tan(80 * (System.Math.PI / 180.0)) * pipeSpacing;

            //Get all buildable area above.
            List<LineSegment3> lineSegmentObstacles = GetLineSegmentObstacles();

            (PolyLine3 roomObstacle, List<PolyLine3> polyObstacles) = GetPolygonObstacles();

            // roomColumns is shared by every pass below; each GetReturnPathPoints call removes the
            // pieces it routes.
            List<List<LineSegment3>> roomColumns = GetFreeSpaceSegments(lineSegmentObstacles, polyObstacles, roomObstacle, pipeSpacing);

            //connect points in a single array in a reasonable way.
            int maxIterations = GetMaxIterations(in roomColumns);

            //Goes through external columns to cross-connect points to a return pass
            List<List<Vector3>> segments = new List<List<Vector3>>();

            for (int i = 0; i < maxIterations; i++)
            {
                // The arguments land by position. pipeMaxVerticalRise fills distanceFromWall,
                // pipeMinLength fills minimumSegmentLength, and maxDistanceFromWall fills
                // maxVerticalRise. That last value is tan 80° × spacing, about 5.67 × spacing
                // (1134 for spacing 200), and caps how far a bottom connection may climb.
                List<Vector3> singleIterationSegments =
                GetReturnPathPoints(ref roomColumns, in lineSegmentObstacles, in polyObstacles, in roomObstacle,
                    pipeSpacing, pipeMaxVerticalRise, pipeMinLength, maxDistanceFromWall);

                // A block keeps its first point and reverses the rest. For one pair, [L0 bottom,
                // R0 bottom, R top, L top] becomes [L0 bottom, L top, R top, R0 bottom]: up the
                // left column, across, and down the right.
                if (singleIterationSegments.Count > 1)
                {
                    Vector3 start = singleIterationSegments[0];
                    singleIterationSegments.RemoveAt(0);
                    singleIterationSegments.Reverse();
                    singleIterationSegments.Insert(0, start);

                    segments.Add(singleIterationSegments);
                }

                // Stops early once every column is empty; otherwise the passes end at
                // maxIterations even if pieces remain.
                int empty = 0;
                for (int j = 0; j < roomColumns.Count; j++)
                {
                    empty += roomColumns[j].Count;
                }

                if (empty == 0)
                {
                    break;
                }
            }

            //Go through intermediate blocks to connect.
            for (int i = 0; i < segments.Count - 1; i++)
            {
                // Each call splices at most one further block into segments[0], so Count - 1 calls
                // give every block a chance. Blocks that never attach at one spacing to the
                // growing first block are left out of the route.
                MergeBlockParts(ref segments, ref polyObstacles, ref roomObstacle, pipeSpacing, pipeMinLength);
            }

            //return first block
            List<Vector3> returnWithoutMerging = new List<Vector3>();
            // Only the first block is used; an empty result leaves all three fields empty, and
            // GenerateNextSection then returns false.
            if ((segments.Count > 0) && (segments[0].Count > 0))
            {
                returnWithoutMerging = segments[0];
            }

            guidePointsSimplified = returnWithoutMerging.DistinctPoints().ToList();
            SimplifyShape(ref guidePointsSimplified);//collapse linear lines to points.
            // The same list instance is stored in all three fields.
            _simplifiedObstacleShape = guidePointsSimplified;
            _simplifiedFilledShape = guidePointsSimplified;
            _returnPathPoints = guidePointsSimplified;

            prepared = true;
        }

        /// <summary>
        /// Removes interior points on straight runs, keeping the first, the last and each point
        /// where the direction changes. It returns the shortest remaining segment length, or
        /// double.MaxValue for lists of three or fewer points, which are left unchanged. A point is
        /// also not kept when the following point is within tolerance 1 of it. Because the dot
        /// product is taken in absolute value, a full reversal counts as straight. Example:
        /// (0,0),(0,10),(0,20),(5,20) becomes (0,0),(0,20),(5,20) and returns 5.
        /// </summary>
        public double SimplifyShape(ref List<Vector3> targetList)
        {
            double shortestSegment = double.MaxValue;
            if (targetList.Count > 3)
            {
                List<Vector3> simplifiedPoints = new List<Vector3>();
                simplifiedPoints.Add(targetList[0]);
                Vector3 start = targetList[0];
                Vector3 p1 = targetList[1];
                Vector3 p2 = new();
                Vector3 direction = p1 - start;
                direction.Normalize();
                Vector3 direction2 = new Vector3();
                for (int i = 2; i < targetList.Count; i++)
                {
                    p2 = targetList[i];
                    direction2 = p2 - p1;
                    direction2.Normalize();
                    bool same = p2.ApproximatelyEquals(p1, 1);
                    double distToPoint = targetList[i].DistanceTo(p1);

                    // Zero when the new step is parallel or opposite to the current direction, and
                    // up to 1 when it is perpendicular; more than 0.001 marks a corner.
                    double testValue = System.Math.Abs(System.Math.Abs(direction2.DotProduct(direction)) - 1);
                    if (testValue > 0.001 && !same)
                    {
                        simplifiedPoints.Add(p1);
                        start = p1;
                        direction = direction2;
                    }

                    p1 = p2;
                }

                simplifiedPoints.Add(targetList[targetList.Count - 1]);
                targetList.Clear();
                for (int i = 0; i < simplifiedPoints.Count; i++)
                {
                    targetList.Add(simplifiedPoints[i]);
                    if (i > 0)
                    {
                        double dist = simplifiedPoints[i - 1].DistanceTo(simplifiedPoints[i]);
                        if (dist < shortestSegment)
                        {
                            shortestSegment = dist;
                        }
                    }
                }
            }

            return shortestSegment;
        }
        /// <summary>
        /// Sends the prepared route to the director as filled boundary, obstacle boundary and new
        /// section, then clears it. It returns true when a route was sent and false when none is
        /// left, so after one successful call later calls return false until SetPatternDirector
        /// resets preparation.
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

            if (_simplifiedFilledShape.Count > 0 && _simplifiedObstacleShape.Count > 0 && _returnPathPoints.Count > 0)
            {

                // All three fields share one list, so the three Reverse calls leave it reversed
                // once before it is passed on.
                if (_patternOptions.ReverseFillDirection)
                {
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

                // Clearing the shared list empties all three fields at once.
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

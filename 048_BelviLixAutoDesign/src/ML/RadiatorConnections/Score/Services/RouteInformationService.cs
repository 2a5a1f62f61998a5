/*
 * Computes route-quality measures for one routing solution in a space of rooms, walls and
 * obstacles. ExtractInfo first builds wall outlines, wall line segments and trimmed apartment
 * boundary lines from the parameter. It then walks the routes in order, and each route's segments
 * in order. For every segment it counts crossings with segments already visited, collisions with
 * obstacles, and distance travelled through or inside wall polygons per obstacle type. It also
 * records the distance to the nearest parallel wall and boundary, and straight runs that feed the
 * zigzag and bend counts. Because the list of visited segments is shared across routes, route
 * order decides which segment a crossing is charged to.
 */
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.ML.RadiatorConnections.Score.Extensions.MathNet;
using BelviLix.AutoDesign.ML.RadiatorConnections.Score.Interfaces.Services;
using BelviLix.AutoDesign.ML.RadiatorConnections.Score.Models;
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Data;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Data.Parameter;
using BelviLix.AutoDesign.Models.Extensions;
using BelviLix.AutoDesign.Models.Extensions.Data.Numerics;
using BelviLix.AutoDesign.Models.Extensions.Data.Parameter;
using BelviLix.AutoDesign.Models.Extensions.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Interfaces.Data.Numerics;
using MathNet.Spatial.Euclidean;
using System;
using System.Collections.Generic;
using System.Linq;
using Vector3 = System.Numerics.Vector3;

namespace BelviLix.AutoDesign.ML.RadiatorConnections.Score.Services
{
    /// <summary>
    /// Has no fields; every method works only on its arguments and locals.
    /// </summary>
    public class RouteInformationService : IRouteInformationService
    {
        /// <summary>
        /// Breaks each wall's extrusion outline into line segments. Outlines with fewer than three
        /// vertices add nothing, so flat or point-like footprints are ignored.
        /// </summary>
        List<LineSegment2> GetWallLines(List<Obstacle> walls)
        {
            List<LineSegment2> lines = new List<LineSegment2>();
            var extrusions = walls.Select(w => w.Geometry.Data as ExtrusionGeometryData).Where(gd => gd.Outline.Vertices.Count >= 3).ToList();
            foreach (var ext in extrusions)
            {
                var extLines = ext.Outline.LinefyGeometry();
                lines.AddRange(extLines);
            }
            return lines;
        }

        /// <summary>
        /// Projects pt onto the infinite line through p1 and p2, clamps the projection to the
        /// segment, and returns the distance to the clamped point. Example: p1=(0,0), p2=(10,0),
        /// pt=(4,3) gives t=0.4, closest (4,0) and distance 3. pt=(-2,1) gives t=-0.2, so closest
        /// is p1 and the distance is sqrt(5).
        /// </summary>
        double FindDistanceToSegment(Point2D pt, Point2D p1, Point2D p2, out Point2D closest)
        {
            double dx = p2.X - p1.X;
            double dy = p2.Y - p1.Y;
            // A zero-length segment would make the denominator of t zero, so it is measured as a
            // point.
            if ((dx == 0) && (dy == 0))
            {
                // It's a point not a line segment.
                closest = p1;
                dx = pt.X - p1.X;
                dy = pt.Y - p1.Y;
                return System.Math.Sqrt(dx * dx + dy * dy);
            }

            // Calculate the t that minimizes the distance.
            double t = ((pt.X - p1.X) * dx + (pt.Y - p1.Y) * dy) /
                (dx * dx + dy * dy);

            // See if this represents one of the segment's
            // end points or a point in the middle.
            if (t < 0)
            {
                closest = new Point2D(p1.X, p1.Y);
                dx = pt.X - p1.X;
                dy = pt.Y - p1.Y;
            }
            else if (t > 1)
            {
                closest = new Point2D(p2.X, p2.Y);
                dx = pt.X - p2.X;
                dy = pt.Y - p2.Y;
            }
            else
            {
                closest = new Point2D(p1.X + t * dx, p1.Y + t * dy);
                dx = pt.X - closest.X;
                dy = pt.Y - closest.Y;
            }

            return System.Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Returns room outline edges that have a room on at most one side at a probe point, that
        /// is, edges not shared by two rooms. Probe points come from GetOffsettedPoints. From each
        /// one, the code steps 500 units to both sides and tests which rooms contain the stepped
        /// points. Edges for which GetOffsettedPoints fails are returned with a false flag and
        /// dropped by the Where.
        /// </summary>
        public List<LineSegment2> GetApartmentBoundaries(ISpace space)
        {
            float DISTANCE_MARGIN = 150;
            var result = space.Rooms.SelectMany(r => r.GetOutline().GetLineSegments())
                .ToList().Select(seg =>
                {
                    Vector2 pt1 = default, pt2 = default;
                    if (seg.GetOffsettedPoints(DISTANCE_MARGIN, out pt1, out pt2))
                    {
                        // The two perpendiculars point to opposite sides of the edge, so each
                        // probe point yields a right and a left sample.
                        Vector2 unitDir = seg.Direction.PerpendicularClockwise().Normalize();
                        Vector2 unitDirNormal = seg.Direction.PerpendicularCounterClockwise().Normalize();
                        Vector2 pt1OnRight = Vector2.Sum(pt1, unitDir.Multiply(500));
                        Vector2 pt1OnLeft = Vector2.Sum(pt1, unitDirNormal.Multiply(500));
                        Vector2 pt2OnRight = Vector2.Sum(pt2, unitDir.Multiply(500));
                        Vector2 pt2OnLeft = Vector2.Sum(pt2, unitDirNormal.Multiply(500));
                        var roomOnRight1 = space.Rooms.FirstOrDefault(r => r.IsPointInside(pt1OnRight));
                        var roomOnLeft1 = space.Rooms.FirstOrDefault(r => r.IsPointInside(pt1OnLeft));
                        var roomOnRight2 = space.Rooms.FirstOrDefault(r => r.IsPointInside(pt2OnRight));
                        var roomOnLeft2 = space.Rooms.FirstOrDefault(r => r.IsPointInside(pt2OnLeft));
                        // countIn1 and countIn2 are 0, 1 or 2: the number of sides at that probe
                        // point that fall inside some room.
                        int countIn1 = (roomOnRight1 != null ? 1 : 0) + (roomOnLeft1 != null ? 1 : 0);
                        int countIn2 = (roomOnRight2 != null ? 1 : 0) + (roomOnLeft2 != null ? 1 : 0);
                        // An edge counts as a boundary if either probe point has an empty side.
                        // Example: an outer wall seen from one room gives 1 and 1, so it is a
                        // boundary. A wall between two rooms gives 2 and 2, so it is not.
                        bool isApartmentBoundary = countIn1 < 2 || countIn2 < 2;
                        IRoom wallRoom = null;
                        // A room to trim against is only chosen when the two probe points
                        // disagree, for example 2 and 1. In both branches the chosen room is the
                        // one found, at the fully covered point, on the side that is empty at the
                        // other point.
                        if (isApartmentBoundary && (countIn1 != countIn2))
                        {
                            if (countIn1 == 2)
                                wallRoom = roomOnRight2 == null ? roomOnRight1 : roomOnLeft1;
                            else if (countIn2 == 2)
                                wallRoom = roomOnRight1 != null ? roomOnLeft2 : roomOnRight2;
                        }
                        return (seg, isApartmentBoundary, wallRoom);
                    }
                    return (seg, false, null);
                }).Where(boundaryTuple => boundaryTuple.Item2).Select(tuple =>
                {
                    // Trims the boundary edge. The new start is the endpoint farther from the
                    // chosen room's vertices. The new end is that room's vertex nearest the start,
                    // projected onto the edge. Edges without a chosen room are returned unchanged.
                    if (tuple.Item3 != null)
                    {
                        var roomVerticies = tuple.Item3.GetOutline().Vertices.ToList();
                        Vector2 startPt = tuple.seg.Start;
                        if (roomVerticies.Min(v => v.DistanceTo(tuple.seg.End)) >
                            roomVerticies.Min(v => v.DistanceTo(tuple.seg.Start)))
                        {
                            startPt = tuple.seg.End; // reverse line
                        }
                        var closestPt = roomVerticies.OrderBy(v => startPt.DistanceTo(v)).First();
                        var newEndPt = tuple.seg.NearestPointOnLine(closestPt);
                        return new LineSegment2(startPt, newEndPt);
                    }
                    return tuple.seg;
                });
            return result.ToList();
        }

        /// <summary>
        /// Takes each wall outline's shortest segment length as its thickness and returns the
        /// largest, plus 0.01. Enumerable.Max throws on an empty list, so at least one wall with an
        /// outline of three or more vertices is needed.
        /// </summary>
        double GetMaxWallWidth(List<Obstacle> walls)
        {
            var extrusions = walls.Select(w => w.Geometry.Data as ExtrusionGeometryData).Where(gd => gd.Outline.Vertices.Count >= 3).ToList();
            var extrusionWidths = extrusions.ConvertAll(extrusion => extrusion.Outline.GetShortestSegmentLength(0.1));
            var maxWidth = extrusionWidths.Max();
            return maxWidth + 0.01; // add distance tolerance
        }

        /// <summary>
        /// Checks every pair once, which is O(n²). It returns -1 when there are fewer than two
        /// vertices. Example: (0,0), (3,4), (6,0) give 5, 6 and 5, so the result is 6.
        /// </summary>
        double GetMaxDistanceBetweenVertices(List<IVector2<double>> vertices)
        {
            double result = -1;
            for (int i = 0; i < vertices.Count - 1; i++)
            {
                for (int j = i + 1; j < vertices.Count; j++)
                {
                    double distance = vertices[i].DistanceTo(vertices[j]);
                    if (distance > result)
                    {
                        result = distance;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Only the two endpoints of the line are measured against each polygon edge, so a line
        /// whose middle passes close to the wall is not seen as close. A polygon with no edges
        /// leaves the float.MaxValue start value.
        /// </summary>
        double GetDistanceBetweenWallAndLine2D(Polygon2D wall, Line2D line)
        {
            double closestDistance = float.MaxValue;
            foreach (var segment in wall.Edges)
            {
                Point2D closestPt;
                double distStart = FindDistanceToSegment(line.StartPoint, segment.StartPoint, segment.EndPoint, out closestPt);
                var distEnd = FindDistanceToSegment(line.EndPoint, segment.StartPoint, segment.EndPoint, out closestPt);
                var dist = System.Math.Min(distStart, distEnd);
                if (dist < closestDistance)
                {
                    closestDistance = dist;
                }
            }
            return closestDistance;
        }

        /// <summary>
        /// Measures the line's two endpoints against the wall segment and keeps the smaller
        /// distance. Example: wall (0,0)-(10,0) and line (2,5)-(8,5) give 5 and 5, so the result is
        /// 5.
        /// </summary>
        double GetDistanceBetweenWallLineAndLine2D(LineSegment2 wall, LineSegment2 line)
        {
            Point2D closestPt;
            var distStart = FindDistanceToSegment(ToPoint2D(line.Start), ToPoint2D(wall.Start), ToPoint2D(wall.End), out closestPt);
            var distEnd = FindDistanceToSegment(ToPoint2D(line.End), ToPoint2D(wall.Start), ToPoint2D(wall.End), out closestPt);
            return System.Math.Min(distStart, distEnd);
        }

        /// <summary>
        /// Collects per-route totals in a single pass over all routes and segments, then folds the
        /// zigzag runs into counts, a bend count and a branch share in the returned RouteInfo.
        /// </summary>
        public RouteInfo ExtractInfo(IRoutingSolution solution, MADParameter parameter)
        {
            List<Room> rooms = parameter.Space.Rooms.ToList();
            List<Obstacle> walls = GetWalls(parameter);
            List<Obstacle> obstacles = GetObstacles(parameter);
            List<LineSegment2> boundaries = GetApartmentBoundaries(parameter.Space);
            List<LineSegment2> wallLines = GetWallLines(walls);
            // Results
            Dictionary<ObstacleType, double> distanceToWallPerObstacleType = new Dictionary<ObstacleType, double>();
            Dictionary<ObstacleType, double> distanceInsideWallPerObstacleType = new Dictionary<ObstacleType, double>();
            List<double> distancesToWalls = new List<double>();
            List<double> distancesToBoundingWalls = new List<double>();
            // The room perimeter and area sums depend only on the rooms, not on the solution, and
            // are copied straight into the result.
            double sumOfRoomOutlineLengths = SumOfRoomOutlineLengths(rooms);
            double sumOfRoomAreas = SumOfRoomAreas(rooms);
            double totalRouteLength = 0;
            double supplyRouteLength = 0;
            double returnRouteLength = 0;
            // Get lists of main routes and partial supply routes
            var partialReturnRoutes = solution.Routes.Where(r => r.RouteType == RouteType.Main).ToList();
            var partialSupplyRoutes = solution.Routes.Where(r => r.RouteType == RouteType.PartialMerge || r.RouteType == RouteType.PartialDistribution).ToList();
            var partialBranches = partialSupplyRoutes.Where(b => b.RouteType == RouteType.PartialDistribution).Count();
            
            Dictionary<RouteType, List<double>> zigZagTemp = new Dictionary<RouteType, List<double>>();
            Dictionary<RouteType, int> zigZagCounts = new Dictionary<RouteType, int>();
            // Every RouteType value gets an empty run list and a zero count up front. Later
            // indexing by route.RouteType and the final assignment to zigZagCounts then always
            // find a key.
            foreach (RouteType rt in Enum.GetValues(typeof(RouteType)))
            {
                zigZagTemp.Add(rt, new List<double>());
                zigZagCounts.Add(rt, 0);
            }

            var roomCountOrder = GetRoutedRoomOrder(solution, rooms);

            int crossingCountInMain = 0;
            List<int> crossingCountInEachRoute = new List<int>();
            List<int> crossingCountInEachBranch = new List<int>();
            int totalObstacleCollisionCount = 0;
            // drawnSegments grows across all routes. Each segment is compared with every segment
            // visited before it, in this route or an earlier one, so a crossing is charged to the
            // later segment's route type.
            List<IRouteSegment> drawnSegments = new List<IRouteSegment>();
            foreach (var route in solution.Routes)
            {
                // previousSegment is reset per route, but the run lists are shared per route type.
                // With previousSegment null, a route's first segment adds its length to the last
                // run of that type, which may have been started by an earlier route.
                IRouteSegment previousSegment = null;
                // Update variables describing route partition and connection types
                var isPartOfPartialRouteGroup = partialReturnRoutes.Contains(route);
                var isPartOfPartialBranchGroup = partialSupplyRoutes.Contains(route);
                // Each PartialDistribution route gets its own counter. Crossings found while
                // walking this route add to the last entry, which is this route's counter.
                if (route.RouteType == RouteType.PartialDistribution)
                {
                    crossingCountInEachBranch.Add(0);
                }

                if (route.RouteType == RouteType.PartialMerge)
                {
                    crossingCountInEachRoute.Add(0);
                }
                double routeLength = route.Length;
                totalRouteLength += routeLength;


                // Only Main routes feed the supply and return lengths. A route is added to each
                // total whose check it passes.
                if (route.RouteType == RouteType.Main)
                {
                    if (route.ConnectionType.IsSupply())
                        supplyRouteLength += routeLength;
                    if (route.ConnectionType.IsReturn())
                        returnRouteLength += routeLength;
                }

                // Zero-length segments are skipped here. Segments whose XY projection is almost
                // zero are skipped next, so purely vertical segments take no part in crossing,
                // wall, distance or zigzag measures.
                foreach (var seg in route.Segments.Where(s => s.Length > 0).ToList())
                {
                    if (!(seg.End.Position.Subtract(seg.Start.Position).To2D().Length().IsAlmostEqual(0)))
                    {

                        // The test runs before seg joins drawnSegments, so a segment is never
                        // compared with itself and only earlier segments count.
                        var doeCross = CrossesWithSegments(seg, drawnSegments);
                        if (doeCross && route.RouteType == RouteType.Main)
                        {
                            crossingCountInMain += 1;
                        }

                        if (doeCross && route.RouteType == RouteType.PartialMerge)
                        {
                            crossingCountInEachRoute[crossingCountInEachRoute.Count - 1] += 1;
                        }

                        if (doeCross && route.RouteType == RouteType.PartialDistribution)
                        {
                            crossingCountInEachBranch[crossingCountInEachBranch.Count - 1] += 1;
                        }

                        drawnSegments.Add(seg);

                        // Obstacle hits are counted per Main segment, not per obstacle: a segment
                        // touching several obstacles adds one.
                        if (route.RouteType == RouteType.Main)
                        {
                            if (HitsObstacles(seg, obstacles))
                            {
                                totalObstacleCollisionCount += 1;
                            }
                        }

                        // measure distance to walls
                        Line2D supplyLineDrawn = ToLine2D(seg);
                        bool collidesWithWall = false;
                        // Every wall contributes to its type's through and inside totals,
                        // including zeros, so each wall type that is present gets a key. Any
                        // nonzero distance marks the segment as colliding with a wall.
                        foreach (var wall in walls)
                        {
                            var type = wall.Type;
                            var wallVertices = GetVertecies(wall);
                            var polygon = GetPolygon(wallVertices);
                            var distances = GetTravelDistanceLine2DPassesThroughWall(supplyLineDrawn, polygon);
                            if (distanceToWallPerObstacleType.ContainsKey(type))
                                distanceToWallPerObstacleType[type] += distances.ThroughTheWall;
                            else
                                distanceToWallPerObstacleType.Add(type, distances.ThroughTheWall);

                            if (distanceInsideWallPerObstacleType.ContainsKey(type))
                                distanceInsideWallPerObstacleType[type] += distances.InsideTheWall;
                            else
                                distanceInsideWallPerObstacleType.Add(type, distances.InsideTheWall);

                            if (distances.InsideTheWall != 0 || distances.ThroughTheWall != 0)
                                collidesWithWall = true;

                        }
                        // distances to parallel walls
                        var lineSeg = new LineSegment2(new Vector2(seg.Start.Position.X, seg.Start.Position.Y), new Vector2(seg.End.Position.X, seg.End.Position.Y));
                        // float.MaxValue is a sentinel. A distance is recorded only if at least
                        // one parallel wall line was found.
                        double closestDist = float.MaxValue;
                        // only if route doesn't cross a wall
                        if (!collidesWithWall)
                        {
                            foreach (var wall in wallLines)
                            {
                                if (wall.IsParallelTo(lineSeg))
                                {
                                    double currentDist = GetDistanceBetweenWallLineAndLine2D(wall, lineSeg);
                                    if (currentDist < closestDist)
                                    {
                                        closestDist = currentDist;
                                    }
                                }
                            }
                            if (closestDist < float.MaxValue)
                            {
                                distancesToWalls.Add(closestDist);
                            }
                        }
                        // distances to bounding walls
                        double closestBoundingDist = float.MaxValue;
                        // Boundary distances are gathered for every segment, whether or not it
                        // collides with a wall.
                        foreach (var bWall in boundaries)
                        {
                            if (bWall.IsParallelTo(lineSeg))
                            {
                                double currentDist = GetDistanceBetweenWallLineAndLine2D(bWall, lineSeg);
                                if (currentDist < closestBoundingDist)
                                {
                                    closestBoundingDist = currentDist;
                                }
                            }
                        }
                        if (closestBoundingDist < float.MaxValue)
                        {
                            distancesToBoundingWalls.Add(closestBoundingDist);
                        }
                        // zigzag
                        if (zigZagTemp[route.RouteType].Count == 0)
                        {
                            zigZagTemp[route.RouteType].Add(0.0);
                        }
                        // A change of XY direction starts a new run. Example: segments east 1000,
                        // east 500 and north 800 give the runs [1500, 800].
                        if (previousSegment != null && !IsPartOfPrevious(seg, previousSegment))
                        {
                            // If segment is not part of previous then add a new length
                            zigZagTemp[route.RouteType].Add(0.0);
                        }
                        zigZagTemp[route.RouteType][zigZagTemp[route.RouteType].Count - 1] += GetLength(seg);
                        previousSegment = seg;
                    }
                }

            }

            // Replaces the zero placeholders with the number of zigzag windows found in each
            // type's runs.
            foreach (var elem in zigZagTemp)
            {
                zigZagCounts[elem.Key] = GetZigZagCount(elem.Value);
            }

            // DefaultIfEmpty makes each average 0 when no distance was recorded. BendCount adds,
            // per type, one less than its number of runs. BranchPercentage divides non-Main run
            // length by all run length. Example: Main runs of 3000 and partial runs of 1000 give
            // 0.25. float.Epsilon keeps the divisor above zero, so the result is 0 when there are
            // no runs.
            return new RouteInfo()
            {
                RouteCrossingInMainCount = crossingCountInMain,
                TotalObstacleCollisionCount = totalObstacleCollisionCount,
                DistanceTraveledThroughTheWall = distanceToWallPerObstacleType,
                DistanceTraveledInsideTheWall = distanceInsideWallPerObstacleType,
                DistanceToWall = distancesToWalls.DefaultIfEmpty().Average(),
                DistanceToBoundingWall = distancesToBoundingWalls.DefaultIfEmpty().Average(),
                ZigZagCount = zigZagCounts,
                BendCount = zigZagTemp.Sum(p => System.Math.Max(0, p.Value.Count - 1)),
                BranchPercentage = zigZagTemp.Where(p => p.Key != RouteType.Main).SelectMany(p => p.Value).Sum() / (zigZagTemp.SelectMany(p => p.Value).Sum() + float.Epsilon),
                Length = totalRouteLength,
                MainSupplyLength = supplyRouteLength,
                MainReturnLength = returnRouteLength,
                SumOfRoomOutlines = sumOfRoomOutlineLengths,
                SumOfRoomAreas = sumOfRoomAreas,
            };
        }

        /// <summary>
        /// Drops Z and keeps the XY plan of the segment.
        /// </summary>
        Line2D ToLine2D(IRouteSegment segment)
        {
            return new Line2D(new Point2D(segment.Start.Position.X, segment.Start.Position.Y),
                new Point2D(segment.End.Position.X, segment.End.Position.Y));
        }

        /// <summary>
        /// Both points take the start position's Z, so the line lies in the horizontal plane of the
        /// segment start.
        /// </summary>
        Line3D ToLine3D(IRouteSegment segment)
        {
            return new Line3D(
                new Point3D(segment.Start.Position.X, segment.Start.Position.Y, segment.Start.Position.Z),
                new Point3D(segment.End.Position.X, segment.End.Position.Y, segment.Start.Position.Z));
        }

        /// <summary>
        /// Lifts a plan line to a constant height so it can be checked with the 3D point tests.
        /// </summary>
        Line3D ToLine3D(Line2D line, double z)
        {
            return new Line3D(
                new Point3D(line.StartPoint.X, line.StartPoint.Y, z),
                new Point3D(line.EndPoint.X, line.EndPoint.Y, z));
        }

        Point3D ToPoint3D(Point2D p, double z)
        {
            return new Point3D(p.X, p.Y, z);
        }


        Point2D ToPoint2D(Vector2 v)
        {
            return new Point2D(v.X, v.Y);
        }

        /// <summary>
        /// Walls are the space obstacles whose type passes IsWall. The obstacles used for collision
        /// counts are those passing IsObstacle.
        /// </summary>
        public List<Obstacle> GetWalls(MADParameter parameter)
        {
            return parameter.Space.Obstacles.Where(_obs => _obs.Type.IsWall()).ToList();
        }

        public List<Obstacle> GetObstacles(MADParameter parameter)
        {
            return parameter.Space.Obstacles.Where(_obs => _obs.Type.IsObstacle()).ToList();
        }

        /// <summary>
        /// Adds the lengths of the edges of each room outline, the closing edge included.
        /// </summary>
        double SumOfRoomOutlineLengths(IEnumerable<IRoom> rooms)
        {
            double totalLength = 0;
            foreach (var room in rooms)
            {
                // A direct cast, so a room whose geometry data is not IExtrusionGeometryData
                // throws InvalidCastException.
                var vertices = ((IExtrusionGeometryData)room.Geometry.Data).Outline.Vertices.ToList();
                for (int i = 0; i < vertices.Count; i++)
                {
                    var next = vertices[(i + 1) % vertices.Count];
                    var dir = new Vector2D(next.X - vertices[i].X, next.Y - vertices[i].Y);
                    totalLength += dir.Length;
                }
            }
            return totalLength;
        }

        double SumOfRoomAreas(List<Room> rooms)
        {
            double totalArea = 0;
            // Each room outline becomes a polygon whose GetAreaQuickAndDirty value is added to the
            // total.
            rooms.ForEach(room =>
            {
                var vertices = ((IExtrusionGeometryData)room.Geometry.Data).Outline.Vertices.ToList();
                var roomPolygon = GetPolygon(vertices);
                totalArea += roomPolygon.GetAreaQuickAndDirty();
            });

            return totalArea;
        }

        /// <summary>
        /// Returns the indices of rooms that contain the XY start of any positive-length segment of
        /// an ALT route. Indices are listed in the order they are first reached across routes and
        /// segments, and each appears once because indices already listed are skipped. Example: if
        /// the first ALT segment starts in room 2 and a later one in room 0, the result is [2, 0].
        /// </summary>
        public List<int> GetRoutedRoomOrder(IRoutingSolution solution, List<Room> rooms)
        {
            List<int> indexToSkip = new List<int>();
            foreach (var route in solution.Routes)
            {
                foreach (var segment in route.Segments.Where(s => s.Length > 0))
                {
                    if (route.ConnectionType == ConnectionType.ALT)
                    {
                        for (int i = 0; i < rooms.Count; i++)
                        {
                            if (!indexToSkip.Contains(i))
                            {
                                var roomPolygon = new Polygon2D(((IExtrusionGeometryData)rooms[i].Geometry.Data).Outline.Vertices.Select(_v => new Point2D(_v.X, _v.Y)).ToArray());
                                if (roomPolygon.EnclosesPoint(new Point2D(segment.Start.Position.X, segment.Start.Position.Y)))
                                {
                                    indexToSkip.Add(i);
                                }
                            }
                        }
                    }
                }
            }
            return indexToSkip;
        }

        (float ThroughTheWall, float InsideTheWall) GetTravelDistanceLine2DPassesThroughWall(Line2D line, Polygon2D wall)
        {
            // Collects the points where the line crosses wall edges, then turns them into a
            // distance through the wall and a distance inside it. A zero-length line has no
            // direction and returns zeros.
            if (line.Length == 0)
            {
                return (0f, 0f);
            }
            // Everything is placed at Z=0, so the 3D line and box checks reduce to plan checks.
            float assumeAllIntersectionPointsAtZ = 0;
            Line3D line3D = ToLine3D(line, assumeAllIntersectionPointsAtZ);
            List<Point2D> intersectionPoints = new List<Point2D>();
            foreach (var wallSegment in wall.Edges)
            {
                var wallLine = wallSegment.ToLine2D();
                // Line2D.IntersectWith intersects the infinite lines and gives no value for
                // parallel ones. The on-line and bounding-box checks that follow keep only points
                // that lie on both segments.
                var intersection = wallLine.IntersectWith(line);
                if (intersection.HasValue)
                {
                    Line3D wallLine3D = ToLine3D(wallLine, assumeAllIntersectionPointsAtZ);
                    var intersectionPoint3D = ToPoint3D(intersection.Value, assumeAllIntersectionPointsAtZ);
                    // The 0.001 duplicate check makes a crossing through a polygon corner, which
                    // meets two edges, count once.
                    if (isIntersectionPointOnThe3DLine(line3D, intersectionPoint3D) &&
                        isIntersectionPointOnThe3DLine(wallLine3D, intersectionPoint3D) &&
                        isIntersectionPointInsideBoundingBox(line3D, intersectionPoint3D) &&
                        isIntersectionPointInsideBoundingBox(wallLine3D, intersectionPoint3D) &&
                        !intersectionPoints.Any(elem => elem.DistanceTo(intersection.Value) < 0.001f))
                    { // if intersection point already recorded, do not repeat
                        intersectionPoints.Add(intersection.Value);
                    }
                }
            }

            double throughWallDist = 0;
            double insideWallDist = 0;
            // Points are paired in the order the edges were visited, and each pair adds its gap to
            // the through distance. Example: for a wall spanning x 0..100 and a line from
            // (-50,100) to (150,100), the hits at x=0 and x=100 add 100. A leftover single point
            // means one end lies inside the wall. The distance from that point to the enclosed end
            // is added as inside distance. Example: a line from (50,100) to (150,100) adds 50.
            for (int i = 0; i < intersectionPoints.Count; i += 2)
            {
                if (i < intersectionPoints.Count && i + 1 < intersectionPoints.Count)
                {
                    throughWallDist += intersectionPoints[i].DistanceTo(intersectionPoints[i + 1]);
                }
                else if (i < intersectionPoints.Count && i + 1 >= intersectionPoints.Count)
                {
                    if (wall.EnclosesPoint(line.StartPoint))
                    {
                        insideWallDist += intersectionPoints[i].DistanceTo(line.StartPoint);
                    }
                    else if (wall.EnclosesPoint(line.EndPoint))
                    {
                        insideWallDist += intersectionPoints[i].DistanceTo(line.EndPoint);
                    }
                }
            }
            // When both ends lie inside the wall and the line also crosses edges, its full length
            // is added as inside distance as well. When both ends lie inside and nothing is
            // crossed, nothing is added.
            if (wall.EnclosesPoint(line.StartPoint) && wall.EnclosesPoint(line.EndPoint) && intersectionPoints.Count != 0)
            {
                insideWallDist += line.StartPoint.DistanceTo(line.EndPoint);
            }

            return ((float)throughWallDist, (float)insideWallDist);
        }

        /// <summary>
        /// Returns true as soon as the segment's plan line meets any edge of any obstacle polygon,
        /// endpoints included. The null check rejects the zero-length case, where IsLineACrossLineB
        /// may return true without giving a point.
        /// </summary>
        bool HitsObstacles(IRouteSegment segment, List<Obstacle> obstacles)
        {
            var line = ToLine2D(segment);
            foreach (var obstacle in obstacles)
            {
                var wallVertices = GetVertecies(obstacle);
                var polygon = GetPolygon(wallVertices);
                foreach (var edge in polygon.Edges)
                {
                    if (IsLineACrossLineB(line, edge.ToLine2D(), false, out var intersectionPoint2D) && intersectionPoint2D != null)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Solves for the parameter along the line's direction using the first nonzero direction
        /// component. It then checks that all three coordinates agree within 0.001. The parameter's
        /// range is not limited here; the bounding-box test does that.
        /// </summary>
        bool isIntersectionPointOnThe3DLine(Line3D line, Point3D p)
        {
            if (line.Length == 0)
            { // can't assess this since start point = end point
                return false;
            }
            double dirXParam = System.Math.Abs(line.Direction.X) > 0 ? (p.X - line.StartPoint.X) / line.Direction.X :
                        System.Math.Abs(line.Direction.Y) > 0 ? (p.Y - line.StartPoint.Y) / line.Direction.Y :
                        System.Math.Abs(line.Direction.Z) > 0 ? (p.Z - line.StartPoint.Z) / line.Direction.Z :
                        double.NaN;

            if (System.Math.Abs(line.StartPoint.X + line.Direction.X * dirXParam - p.X) > 0.001f)
                return false;
            if (System.Math.Abs(line.StartPoint.Y + line.Direction.Y * dirXParam - p.Y) > 0.001f)
                return false;
            if (System.Math.Abs(line.StartPoint.Z + line.Direction.Z * dirXParam - p.Z) > 0.001f)
                return false;

            return true;
        }

        /// <summary>
        /// Pads the line's axis-aligned box by 0.001 on every side and requires p strictly inside.
        /// The padding keeps points on axis-parallel lines, where a box side has zero width, from
        /// being rejected.
        /// </summary>
        bool isIntersectionPointInsideBoundingBox(Line3D line, Point3D p)
        {
            var xMin = System.Math.Min(line.StartPoint.X, line.EndPoint.X) - 0.001f;
            var xMax = System.Math.Max(line.StartPoint.X, line.EndPoint.X) + 0.001f;
            var yMin = System.Math.Min(line.StartPoint.Y, line.EndPoint.Y) - 0.001f;
            var yMax = System.Math.Max(line.StartPoint.Y, line.EndPoint.Y) + 0.001f;
            var zMin = System.Math.Min(line.StartPoint.Z, line.EndPoint.Z) - 0.001f;
            var zMax = System.Math.Max(line.StartPoint.Z, line.EndPoint.Z) + 0.001f;
            if (!(p.X > xMin && p.X < xMax)) return false;
            if (!(p.Y > yMin && p.Y < yMax)) return false;
            if (!(p.Z > zMin && p.Z < zMax)) return false;
            return true;
        }

        /// <summary>
        /// True when p lies within 0.001 of either end of the line.
        /// </summary>
        bool isIntersectionPointOnEndPoints(Line3D line, Point3D p)
        {
            if ((p - line.StartPoint).Length < 0.001f)
            {
                return true;
            }
            if ((p - line.EndPoint).Length < 0.001f)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tests whether two route segments cross in 3D using single-precision cross products of
        /// their directions. Parallel lines and lines that fail the triple cross product test
        /// return false. Otherwise a parameter t along line1 gives a candidate point that must lie
        /// on both lines, inside both boxes and away from every endpoint. Segments that only touch
        /// at an end are therefore not a crossing.
        /// </summary>
        bool DoSegmentsCross(IRouteSegment segment1, IRouteSegment segment2)
        {
            if (segment1.Length == 0 || segment2.Length == 0)
            {
                return false;
            }
            Line3D line1 = ToLine3D(segment1);
            Line3D line2 = ToLine3D(segment2);
            Vector3 c = new Vector3((float)(line2.StartPoint.X - line1.StartPoint.X), (float)(line2.StartPoint.Y - line1.StartPoint.Y), (float)(line2.StartPoint.Z - line1.StartPoint.Z));
            Vector3 a = new Vector3((float)line1.Direction.X, (float)line1.Direction.Y, (float)line1.Direction.Z);
            Vector3 b = new Vector3((float)line2.Direction.X, (float)line2.Direction.Y, (float)line2.Direction.Z);

            Vector3 bCrossA = Vector3.Cross(a, b);
            Vector3 cCrossA = Vector3.Cross(c, b);


            // attempt to find intersection point
            // lines are parallel
            if (bCrossA.Length() == 0)
            {
                return false;
            }
            Vector3 cCrossACrossB = Vector3.Cross(bCrossA, cCrossA);
            // lines are skewed, will never intersect
            if (cCrossACrossB.Length() != 0)
            {
                return false;
            }
            // find a point on line 1 that intersects with line 2
            double t = System.Math.Abs(bCrossA.X) > 0 ? cCrossA.X / bCrossA.X : System.Math.Abs(bCrossA.Y) > 0 ? cCrossA.Y / bCrossA.Y :
                System.Math.Abs(bCrossA.Z) > 0 ? cCrossA.Z / bCrossA.Z : float.NaN;
            // MathNet's Line3D.Direction is a unit vector, so t is a distance along line1 from its
            // start.
            Point3D intersectionPoint3D = line1.StartPoint + (t * line1.Direction);

            // this point is also on line 2.

            // check if points are on line1
            if (!isIntersectionPointOnThe3DLine(line1, intersectionPoint3D)) return false;

            // check if points are on line2
            if (!isIntersectionPointOnThe3DLine(line2, intersectionPoint3D)) return false;

            // check if intersection point is in bounding box
            if (!isIntersectionPointInsideBoundingBox(line1, intersectionPoint3D)) return false;
            if (!isIntersectionPointInsideBoundingBox(line2, intersectionPoint3D)) return false;

            // check if line segments intersect at the end points
            // lines can't be connected
            if (isIntersectionPointOnEndPoints(line1, intersectionPoint3D)) return false;

            if (isIntersectionPointOnEndPoints(line2, intersectionPoint3D)) return false;

            return true;
        }

        /// <summary>
        /// Compares the segment with each other, non-degenerate segment in the list. A segment with
        /// the same two ends, in either order, counts as crossing, so retracing an earlier segment
        /// is caught even though such collinear segments fail DoSegmentsCross.
        /// </summary>
        bool CrossesWithSegments(IRouteSegment segment, List<IRouteSegment> segments)
        {
            return segments.Where(rs => !rs.Equals(segment) && !rs.Length.IsAlmostEqual(0)).Any(rs =>
            {
                if (rs.End == segment.End && rs.Start == segment.Start || rs.End == segment.Start && rs.Start == segment.End)
                {
                    return true;
                }
                else
                {
                    return DoSegmentsCross(segment, rs);
                }
            });
        }

        /// <summary>
        /// Two segments belong to the same run when their XY unit directions are almost equal. A
        /// reversal, such as east then west, therefore starts a new run.
        /// </summary>
        bool IsPartOfPrevious(IRouteSegment segment, IRouteSegment prevSegment)
        {
            var dir1 = GetDirection(prevSegment);
            var dir2 = GetDirection(segment);
            return dir1.IsAlmostEqual(dir2);
        }

        /// <summary>
        /// Slides a window of zigZagPartCount consecutive runs over the list and counts the windows
        /// whose total length is under withinDistance. The guard reduces to Count &gt;=
        /// zigZagPartCount. Example: runs [1500, 800, 400, 2000] give windows of 2700 (counted) and
        /// 3200 (not counted), so the result is 1.
        /// </summary>
        int GetZigZagCount(List<double> partLengths, int zigZagPartCount = 3, double withinDistance = 3000)
        {
            var count = 0;
            var size = partLengths.Count;
            if (partLengths.Count - 1 >= zigZagPartCount - 1)
            {
                for (int i = 0; i <= size - zigZagPartCount; i++)
                {
                    if (partLengths.Take(new Range(i, i + zigZagPartCount)).Sum() < withinDistance)
                        count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Casts through LabeledSpaceObjectBase to reach the extrusion outline. Either cast throws
        /// if the obstacle or its data is of another type.
        /// </summary>
        List<IVector2<double>> GetVertecies(Obstacle obstacle)
        {
            return ((IExtrusionGeometryData)((LabeledSpaceObjectBase)obstacle).Geometry.Data).Outline.Vertices.ToList();
        }

        Polygon2D GetPolygon(List<IVector2<double>> vertices)
        {   
            return new Polygon2D(vertices.Select(_v => new Point2D(_v.X, _v.Y)).ToArray());
        }

        /// <summary>
        /// A zero-length line cannot be intersected. In that case the result only compares line1's
        /// start with line2's end, and intersection stays null.
        /// </summary>
        bool IsLineACrossLineB(Line2D line1, Line2D line2, bool excludeEndPoints, out Point2D? intersection)
        {
            intersection = null;
            if (line1.Length == 0 || line2.Length == 0)
            {
                if (excludeEndPoints)
                {
                    return false;
                }
                else
                {
                    return line1.StartPoint.AlmostEqual(line2.EndPoint);
                }
            }
            // Intersects the infinite lines first. Both segment checks must then pass for the
            // point to count as a crossing.
            intersection = line1.IntersectWith(line2);
            if (intersection.HasValue)
            {
                if (!IsPointOnTheLine(line1, intersection.Value, excludeEndPoints))
                {
                    return false;
                }
                if (!IsPointOnTheLine(line2, intersection.Value, excludeEndPoints))
                {
                    return false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Accepts the point when it lies in the line's box padded by 0.001 (inclusive) and within
        /// 0.001 of the segment. With excludeEndPoints set, points within 0.001 of either end are
        /// rejected first.
        /// </summary>
        bool IsPointOnTheLine(Line2D line, Point2D point, bool excludeEndPoints)
        {
            var minX = System.Math.Min(line.StartPoint.X, line.EndPoint.X) - 0.001f;
            var maxX = System.Math.Max(line.StartPoint.X, line.EndPoint.X) + 0.001f;
            var minY = System.Math.Min(line.StartPoint.Y, line.EndPoint.Y) - 0.001f;
            var maxY = System.Math.Max(line.StartPoint.Y, line.EndPoint.Y) + 0.001f;

            if (excludeEndPoints)
            {
                if (line.EndPoint.DistanceTo(point) < 0.001f)
                {
                    return false;
                }
                if (line.StartPoint.DistanceTo(point) < 0.001f)
                {
                    return false;
                }

            }
            if (!(point.X >= minX && point.X <= maxX)) return false;
            if (!(point.Y >= minY && point.Y <= maxY)) return false;
            return GetClosestDistanceToLine(line, point) <= 0.001f;
        }

        double GetClosestDistanceToLine(Line2D line2D, Point2D point2D)
        {
            // Passing true to ClosestPointTo clamps the foot of the perpendicular to the segment,
            // so points beyond an end are measured to that end.
            return line2D.ClosestPointTo(point2D, true).DistanceTo(point2D);
        }

        /// <summary>
        /// ExtractInfo only reaches this for segments with a nonzero XY length, so the
        /// normalisation has a direction to work with.
        /// </summary>
        Vector2 GetDirection(IRouteSegment segment)
        {
            var dir = GetVector(segment);
            return Vector2.Normalize(dir);
        }

        /// <summary>
        /// Measures plan length only: any Z change along the segment is ignored.
        /// </summary>
        double GetLength(IRouteSegment segment)
        {
            var dir = GetVector(segment);
            return System.Math.Sqrt(dir.X * dir.X + dir.Y * dir.Y);
        }

        /// <summary>
        /// XY difference from start to end, narrowed to float.
        /// </summary>
        Vector2 GetVector(IRouteSegment segment)
        {
            return new Vector2((float)(segment.End.Position.X - segment.Start.Position.X), (float)(segment.End.Position.Y - segment.Start.Position.Y));
        }
    }
}

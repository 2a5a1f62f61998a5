/*
 * Builds a flat of two rooms that meet at x 6000, with a wall 200 wide (x 5900 to 6100) along
 * their shared edge, and routes made of main-route segments. RouteInformationService.ExtractInfo
 * is checked for lengths, bends, crossings, wall passages and room sums, and
 * GetApartmentBoundaries for leaving out the shared edge.
 */
using BelviLix.AutoDesign.ML.RadiatorConnections.Score.Services;
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Data.Parameter;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Enums;
using static AutoDesign.Routing.Tests.Spaces;

namespace AutoDesign.Routing.Tests;

/// <summary>
/// The route measures of 048 on a routed solution in a made-up flat of two rooms.
/// </summary>
public class RouteInformationTests
{
    private static MADParameter Flat() => new()
    {
        Options = new Options { DesignDomain = DesignDomain.RadiatorHeating, RouteOptions = new RouteOptions() },
        Space = new Space
        {
            Rooms = new List<Room>
            {
                new() { Id = "R1", Description = "Living", Type = RoomType.Apartment, Geometry = Extrusion(Rect(0, 0, 6000, 4000)) },
                new() { Id = "R2", Description = "Bedroom", Type = RoomType.Apartment, Geometry = Extrusion(Rect(6000, 0, 9000, 4000)) }
            },
            Obstacles = new List<Obstacle>
            {
                new() { Id = "W1", Description = "Wall", Type = ObstacleType.Wall, Geometry = Extrusion(Rect(5900, 0, 6100, 4000)) }
            },
            Terminals = new List<Terminal>()
        }
    };

    /// <summary>
    /// Both route points carry the segment's direction as end minus start, without normalising it.
    /// </summary>
    private static RouteSegment Segment(double x0, double y0, double x1, double y1) =>
        new(new RoutePoint(new Vector2(x0, y0), new Vector2(x1 - x0, y1 - y0)), new RoutePoint(new Vector2(x1, y1), new Vector2(x1 - x0, y1 - y0)));

    private static Route MainRoute(ConnectionType type, params RouteSegment[] segments)
    {
        var route = new Route(type) { RouteType = RouteType.Main };
        route.Segments.AddRange(segments);
        return route;
    }

    [Fact]
    public void ExtractInfo_MeasuresLengthsBendsCrossingsAndWalls()
    {
        var solution = new RoutingSolution();
        // Supply: east along the room, then north (one bend); return: straight north, crossing the supply.
        solution.AddRoute(MainRoute(ConnectionType.Supply, Segment(500, 500, 5000, 500), Segment(5000, 500, 5000, 3500)));
        solution.AddRoute(MainRoute(ConnectionType.Return, Segment(3000, 200, 3000, 3800)));
        var parameter = Flat();

        var info = new RouteInformationService().ExtractInfo(solution, parameter);

        // The supply is 4500 + 3000 = 7500 and the return 3800 − 200 = 3600, so the total is
        // 11100.
        Assert.Equal(4500 + 3000 + 3600, info.Length, 3);
        Assert.Equal(7500, info.MainSupplyLength, 3);
        Assert.Equal(3600, info.MainReturnLength, 3);
        // The only bend is the supply's corner at (5000, 500); the straight return adds none.
        Assert.Equal(1, info.BendCount);
        // The return at x 3000 crosses the supply's first leg at (3000, 500).
        Assert.Equal(1, info.RouteCrossingInMainCount);
        // Every segment stays within x 500 to 5000, left of the wall, so nothing collides.
        Assert.Equal(0, info.TotalObstacleCollisionCount);
        Assert.Equal(0, info.DistanceTraveledThroughTheWall[ObstacleType.Wall], 3);
        // The outlines add up to 20000 + 14000 = 34000, and the areas to 24,000,000 + 12,000,000.
        Assert.Equal(2 * (6000 + 4000) + 2 * (3000 + 4000), info.SumOfRoomOutlines, 3);
        Assert.Equal(6000 * 4000 + 3000 * 4000, info.SumOfRoomAreas, 3);
        // Only parallel walls count, and no segment here is without one: a finite mean distance.
        Assert.True(info.DistanceToWall < 10000, $"distance to wall {info.DistanceToWall}");
    }

    [Fact]
    public void ExtractInfo_CountsAPipeThroughTheWall()
    {
        var solution = new RoutingSolution();
        // The pipe runs from x 5000 to 7000 and crosses the wall between x 5900 and 6100, which is
        // 200 mm inside it.
        solution.AddRoute(MainRoute(ConnectionType.Supply, Segment(5000, 2000, 7000, 2000)));

        var info = new RouteInformationService().ExtractInfo(solution, Flat());

        Assert.Equal(200, info.DistanceTraveledThroughTheWall[ObstacleType.Wall], 1);
        Assert.Equal(0, info.BendCount);
    }

    [Fact]
    public void GetApartmentBoundaries_LeavesOutTheSharedWall()
    {
        var boundaries = new RouteInformationService().GetApartmentBoundaries(Flat().Space);

        Assert.NotEmpty(boundaries);
        // No boundary runs along x 6000, the edge the two rooms share.
        Assert.DoesNotContain(boundaries, b => System.Math.Abs(b.Start.X - 6000) < 1 && System.Math.Abs(b.End.X - 6000) < 1);
    }
}

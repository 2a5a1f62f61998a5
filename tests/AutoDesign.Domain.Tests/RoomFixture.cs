using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Data.Parameter;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Enums;

namespace AutoDesign.Domain.Tests;

/// <summary>
/// A made-up one-room routing parameter: a 4 m x 3 m room (millimetres), its entry point on the
/// left wall, route options with the pipe spacings and the pattern to route.
/// </summary>
internal static class RoomFixture
{
    public static MADParameter OneRoom(RouteConfigurationType pattern, int coldWalls = 0, double width = 4000, double depth = 3000)
    {
        var room = new Room
        {
            Id = "room-1",
            Description = "Living",
            Geometry = new Geometry { Data = new ExtrusionGeometryData { Outline = Rectangle(0, 0, width, depth), Height = 2500 } },
            EntryPoint = new RoutePoint { Position = new Vector3(0, 600, 0) }
        };

        var obstacles = new List<Obstacle>();
        // Outside walls: the first along the bottom edge of the room, the second along its right edge.
        var coldWallOutlines = new[] { Rectangle(0, -300, width, 0), Rectangle(width, 0, width + 300, depth) };
        for (int i = 0; i < coldWalls; i++)
        {
            obstacles.Add(new Obstacle
            {
                Id = $"cold-{i + 1}",
                Type = ObstacleType.ColdWall,
                Geometry = new Geometry { Data = new ExtrusionGeometryData { Outline = coldWallOutlines[i], Height = 2500 } }
            });
        }

        return new MADParameter
        {
            Id = "param-1",
            Space = new Space { Rooms = new List<Room> { room }, Obstacles = obstacles, ColdAreaWidth = 500 },
            Options = new Options
            {
                RouteOptions = new RouteOptions
                {
                    RouteConfigurationType = pattern,
                    SegmentSpacing = 150,
                    DenserPatternSegmentSpacing = 100,
                    WallClearance = 50,
                    MinimumSegmentLength = 75
                }
            }
        };
    }

    private static Polygon2 Rectangle(double x0, double y0, double x1, double y1) =>
        new Polygon2 { Vertices = new List<Vector2> { new(x0, y0), new(x1, y0), new(x1, y1), new(x0, y1) } };
}

/*
 * Tests the room and polygon extension methods on a flat built from axis-aligned rectangles in
 * millimetres. The checks cover cold walls found from window obstacles, the entry point taken from
 * a door on the room outline, points at a fraction of the perimeter, outline area and containment,
 * padded bounding boxes, and merging nearly collinear outline edges. Enum helper rules are checked
 * as well. Every fixture method builds new objects on each call, so no geometry is shared between
 * tests.
 */
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Data.Parameter;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Extensions.Data.Numerics;
using BelviLix.AutoDesign.Models.Extensions.Data.Parameter;
using BelviLix.AutoDesign.Models.Extensions.Enums;
using Xunit;

namespace AutoDesign.Math.Tests;

/// <summary>
/// A made-up flat: a 6 m x 4 m living room with a window in its bottom wall and a door in its
/// right wall to a 2 m x 4 m corridor. Units are millimetres.
/// </summary>
public class RoomAnalysisTests
{
    /// <summary>
    /// The same value is passed to the cold-wall, entry-point and edge-smoothing calls.
    /// </summary>
    private const double Threshold = 100;

    /// <summary>
    /// Vertices run counter-clockwise from the bottom left whenever x1 &gt; x0 and y1 &gt; y0.
    /// </summary>
    private static Polygon2 Rect(double x0, double y0, double x1, double y1) =>
        new Polygon2 { Vertices = new List<Vector2> { new(x0, y0), new(x1, y0), new(x1, y1), new(x0, y1) } };

    private static Geometry Extrusion(Polygon2 outline) =>
        new Geometry { ExtrusionData = new ExtrusionGeometryData { Outline = outline, Height = 2500 } };

    private static Room Living() => new Room { Id = "R1", Description = "Living", Geometry = Extrusion(Rect(0, 0, 6000, 4000)) };

    private static Room Corridor() => new Room { Id = "R2", Description = "Corridor", Geometry = Extrusion(Rect(6000, 0, 8000, 4000)) };

    /// <summary>
    /// A strip 150 deep just below the living room's bottom edge at y 0, spanning x 2000 to 4000.
    /// </summary>
    private static Obstacle Window() =>
        new Obstacle { Id = "W1", Description = "Window", Type = ObstacleType.Window, Geometry = Extrusion(Rect(2000, -150, 4000, 0)) };

    /// <summary>
    /// The door straddles x 6000, the edge shared with the corridor, at y 1500 to 2500, so its
    /// centre is at y 2000.
    /// </summary>
    private static Obstacle Door() =>
        new Obstacle { Id = "D1", Description = "Door 1", Type = ObstacleType.Extrusion, Geometry = Extrusion(Rect(5950, 1500, 6050, 2500)) };

    [Fact]
    public void GetColdWalls_FindsTheWindowWallAndPointsIntoTheRoom()
    {
        var room = Living();

        // Only the window yields a cold wall; the door's type is Extrusion.
        var boundaries = room.GetColdWalls(new List<Obstacle> { Window(), Door() }, Threshold,
            out var coldWalls, out var inwardDirections);

        Assert.Equal("W1", Assert.Single(coldWalls).Id);
        var wall = Assert.Single(boundaries);
        Assert.Equal(0.0, wall.Start.Y, 6);
        Assert.Equal(0.0, wall.End.Y, 6);
        var inward = Assert.Single(inwardDirections);
        // For the bottom edge, pointing into the room means the +y direction.
        Assert.True(inward.IsAlmostEqual(new Vector2(0, 1)), $"inward {inward}");
    }

    [Fact]
    public void GetColdWalls_WithoutWindows_FindsNone()
    {
        var boundaries = Living().GetColdWalls(new List<Obstacle> { Door() }, Threshold, out var coldWalls, out var inward);

        Assert.Empty(boundaries);
        Assert.Empty(coldWalls);
        Assert.Empty(inward);
    }

    [Fact]
    public void GetEntryPoint_PicksTheDoorOnTheRoomOutline()
    {
        var living = Living();
        var space = new Space
        {
            Rooms = new List<Room> { living, Corridor() },
            Obstacles = new List<Obstacle> { Window(), Door() },
            Terminals = new List<Terminal>()
        };

        var entry = living.GetEntryPoint(space, Threshold, out var openBoundaries);

        // The entry point is the door's centre, (6000, 2000), on the shared edge.
        Assert.Equal(6000.0, entry.Position.X, 6);
        Assert.Equal(2000.0, entry.Position.Y, 6);
        Assert.NotNull(openBoundaries);
    }

    [Fact]
    public void GetEntryPointOnBoundary_WalksTheFractionOfThePerimeter()
    {
        // Perimeter 20000; 0.35 of it is 7000, which is 1000 up the right wall.
        var point = Living().GetEntryPointOnBoundary(0.35);

        Assert.Equal(6000.0, point.Position.X, 6);
        Assert.Equal(1000.0, point.Position.Y, 6);
    }

    [Fact]
    public void OutlineAndPolygonOperations()
    {
        var room = Living();
        IPolygon2 outline = room.GetOutline();

        // 6000 × 4000 mm gives 24,000,000 mm².
        Assert.Equal(24_000_000.0, outline.Area(), 3);
        Assert.True(outline.GetCentroid().IsAlmostEqual(new Vector2(3000, 2000)));
        // (6100, 100) lies in the corridor, outside the living room.
        Assert.True(room.IsPointInside(new Vector2(100, 100)));
        Assert.False(room.IsPointInside(new Vector2(6100, 100)));

        // The box is padded by 10 on every side, running from (−10, −10) to (6010, 4010).
        var box = room.GetBoundingBox2D(10);
        Assert.Contains(box, v => v.X == -10 && v.Y == -10);
        Assert.Contains(box, v => v.X == 6010 && v.Y == 4010);

        // A vertex in the middle of the bottom edge is merged away.
        var withMidpoint = new Polygon2 { Vertices = new List<Vector2> { new(0, 0), new(3000, 0), new(6000, 0), new(6000, 4000), new(0, 4000) } };
        // The raw segments keep all 5 edges; smoothing merges the two collinear halves of the
        // bottom edge, leaving 4.
        Assert.Equal(4, withMidpoint.GetSmoothLineSegments(Threshold).Count);
        Assert.Equal(5, withMidpoint.GetLineSegments().Count);
        // A vertex in the middle of the top edge, which runs right to left with a slight jog (about 179.8 and -179.8 degrees), is merged away too.
        var withJog = new Polygon2 { Vertices = new List<Vector2> { new(0, 0), new(6000, 0), new(6000, 4000), new(3000, 4010), new(0, 4000) } };
        // The top vertex at (3000, 4010) sits only 10 off the straight edge, so it is merged as
        // well.
        Assert.Equal(4, withJog.GetSmoothLineSegments(Threshold).Count);
    }

    [Fact]
    public void NonExtrusionGeometry_HasNoOutline()
    {
        var room = new Room { Id = "R3", Description = "Odd", Geometry = new Geometry() };

        // Geometry with no extrusion data gives no outline, and GetOutline throws.
        Assert.Throws<InvalidOperationException>(() => room.GetOutline());
    }

    [Fact]
    public void EnumRules()
    {
        Assert.True(ResultCode.SuccessWithWarn.IsSuccess());
        Assert.False(ResultCode.FailureWithWarn.IsSuccess());
        Assert.True(ConnectionType.Supply.IsSupply());
        Assert.True(ObstacleType.Wall_R30.IsWall());
        Assert.False(ObstacleType.Room.IsObstacle());
        Assert.True(ObstacleType.Column.IsObstacle());
        // A room constrained to Supply | Return counts as restricted for Supply; a room with the
        // default constraint does not.
        Assert.True(new Room { RouteTypeConstrain = RouteType.Supply | RouteType.Return }.IsRestrictedRouteType(RouteType.Supply));
        Assert.False(new Room().IsRestrictedRouteType(RouteType.Supply));
    }
}

/*
 * Builds a one-room flat turned by a given angle and checks SpaceOrientationService.
 * OrientateParameter rewrites the parameter's geometry in place so that it lines up with the axes,
 * stores the coordinate system it found on the route options, and OrientateResult maps routes back
 * with that system. The final test runs the radiator-heating preparation and checks the weight it
 * gives each kind of element. Flat builds a new parameter on every call, which lets a second call
 * serve as the untouched original.
 */
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Data.Parameter;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Preparations.Enums;
using BelviLix.AutoDesign.Models.Preparations.Services;
using static AutoDesign.Routing.Tests.Spaces;

namespace AutoDesign.Routing.Tests;

/// <summary>
/// The space orientation of 032 and the weights of the radiator-heating preparation, on a made-up flat.
/// </summary>
public class PreparationTests
{
    /// <summary>
    /// The same rotation is applied to every rectangle, so the room, wall, window and terminal keep
    /// their positions relative to each other.
    /// </summary>
    private static MADParameter Flat(double degrees, DesignDomain domain = DesignDomain.UnderfloorHeating) => new()
    {
        Options = new Options { DesignDomain = domain, RouteOptions = new RouteOptions { StartList = new List<RoutePoint>() } },
        Space = new Space
        {
            Rooms = new List<Room>
            {
                new() { Id = "R1", Description = "Living", Type = RoomType.Apartment, Geometry = Extrusion(Rotate(Rect(0, 0, 6000, 4000), degrees)) }
            },
            Obstacles = new List<Obstacle>
            {
                new() { Id = "W1", Description = "Wall", Type = ObstacleType.Wall, Geometry = Extrusion(Rotate(Rect(0, -200, 6000, 0), degrees)) },
                new() { Id = "WI1", Description = "Window", Type = ObstacleType.Window, Geometry = Extrusion(Rotate(Rect(2000, -200, 4000, 0), degrees)) }
            },
            Terminals = new List<Terminal>
            {
                new() { Id = "T1", Description = "Radiator", Type = TerminalType.Radiator, ConnectionPoints = new List<ConnectionPoint>(), Geometry = Extrusion(Rotate(Rect(2500, 100, 3500, 200), degrees), 600) }
            }
        }
    };

    private static List<Vector2> RoomOutline(MADParameter p) => ((ExtrusionGeometryData)p.Space.Rooms[0].Geometry.Data).Outline.Vertices;

    [Fact]
    public void OrientateParameter_AlignsATurnedRoomWithTheAxes_AndOrientateResultTurnsRoutesBack()
    {
        var service = new SpaceOrientationService();
        var parameter = Flat(30);

        var system = service.OrientateParameter(parameter, OrientationReference.RoomBoundaries);

        // The found x axis is one of the room's edge directions (30 degrees, or 120 for the other edge pair).
        double angle = System.Math.Atan2(system.XAxis.Y, system.XAxis.X) * 180 / System.Math.PI;
        // ((angle % 90) + 90) % 90 folds any angle into [0, 90): 30, 120, −60 and −150 all give
        // 30. The + 90 is needed because C#'s % keeps the sign of the dividend.
        Assert.True(System.Math.Abs(((angle % 90) + 90) % 90 - 30) < 0.01, $"x axis at {angle} degrees");
        Assert.Same(system, parameter.Options.RouteOptions.CoordinateSystem2D);
        // Every edge of the oriented room is parallel to an axis.
        var outline = RoomOutline(parameter);
        // The modulo index also checks the closing edge from the last vertex back to the first.
        for (int i = 0; i < outline.Count; i++)
        {
            var a = outline[i];
            var b = outline[(i + 1) % outline.Count];
            Assert.True(System.Math.Abs(a.X - b.X) < 0.01 || System.Math.Abs(a.Y - b.Y) < 0.01, $"edge {a.X},{a.Y} -> {b.X},{b.Y}");
        }

        // A route drawn along the first oriented edge comes back on the original edge.
        var result = new MADResult(true);
        var solution = new RoutingSolution();
        var route = new Route(ConnectionType.Supply) { RouteType = RouteType.Main };
        route.Segments.Add(new RouteSegment(new RoutePoint(outline[0], new Vector2(1, 0)), new RoutePoint(outline[1], new Vector2(1, 0))));
        solution.AddRoute(route);
        result.Solutions.Add(solution);

        service.OrientateResult(result, system);

        // A new Flat(30) supplies the unoriented coordinates, because the first parameter was
        // rewritten in place.
        var original = Flat(30);
        var originalOutline = RoomOutline(original);
        var segment = result.Solutions[0].Routes[0].Segments[0];
        Assert.Equal(originalOutline[0].X, segment.Start.Position.X, 3);
        Assert.Equal(originalOutline[0].Y, segment.Start.Position.Y, 3);
        Assert.Equal(originalOutline[1].X, segment.End.Position.X, 3);
        Assert.Equal(originalOutline[1].Y, segment.End.Position.Y, 3);
    }

    [Fact]
    public void OrientateParameter_LeavesAnAxisAlignedRoomAsItIs()
    {
        var service = new SpaceOrientationService();
        var parameter = Flat(0);

        var system = service.OrientateParameter(parameter, OrientationReference.RoomBoundaries);

        // For an unturned room, the returned system is not a valid non-default one, and the
        // outline is left unchanged vertex by vertex.
        Assert.False(service.IsValidNonDefaultCoordinateSystem(system));
        Assert.Equal(Rect(0, 0, 6000, 4000).Select(v => (v.X, v.Y)), RoomOutline(parameter).Select(v => (v.X, v.Y)));
    }

    [Fact]
    public void Prepare_RadiatorHeating_WeighsObstaclesTerminalsAndRooms()
    {
        var preparation = new MADParameterPreparationService(new GeometryPreparationService(), new SpaceOrientationService());
        var parameter = Flat(0, DesignDomain.RadiatorHeating);

        preparation.Prepare(parameter);

        // The wall gets weight 1, the window 0.5, the radiator 0.9 and the room 0.1.
        Assert.Equal(1f, parameter.Space.Obstacles[0].Weight);
        Assert.Equal(0.5f, parameter.Space.Obstacles[1].Weight);
        Assert.Equal(0.9f, parameter.Space.Terminals[0].Weight);
        Assert.Equal(0.1f, parameter.Space.Rooms[0].Weight);
    }
}

/*
 * Round-trips a parameter and a result through data-contract JSON with SerializationUtils, then
 * reads values back from the deserialised copies. The checks cover nested options, room geometry
 * stored through a derived data type, enum values, and values derived after loading, namely the
 * metadata Duration and a route's Length.
 */
using Xunit;
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Data.Parameter;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Utils;

namespace AutoDesign.Math.Tests;

public class ModelsSerializationTests
{
    [Fact]
    public void MADParameter_RoundTripsThroughDataContractJson()
    {
        // Room geometry is set through ExtrusionData but read back through Geometry.Data cast to
        // ExtrusionGeometryData, so the round trip must keep the concrete geometry type.
        var parameter = new MADParameter
        {
            Options = new Options
            {
                CountryCode = "FI",
                DesignDomain = DesignDomain.UnderfloorHeating,
                RouteOptions = new RouteOptions
                {
                    RouteConfigurationType = RouteConfigurationType.AutoSpiral,
                    StartList = new List<RoutePoint> { new RoutePoint(new Vector3(1, 2, 0), new Vector3(1, 0, 0)) },
                    EndList = new List<RoutePoint>(),
                    CoordinateSystem2D = new CoordinateSystem2D()
                }
            },
            Space = new Space
            {
                Rooms = new List<Room>
                {
                    new Room
                    {
                        Id = "R1", Description = "Kitchen",
                        Geometry = new Geometry
                        {
                            ExtrusionData = new ExtrusionGeometryData
                            {
                                Outline = new Polygon2 { Vertices = new List<Vector2> { new(0, 0), new(4, 0), new(4, 3), new(0, 3) } },
                                Height = 2.5
                            }
                        }
                    }
                },
                Obstacles = new List<Obstacle> { new Obstacle { Id = "W1", Description = "window", Type = ObstacleType.Window, Geometry = new Geometry { ExtrusionData = new ExtrusionGeometryData { Outline = new Polygon2 { Vertices = new List<Vector2> { new(1, 0), new(2, 0) } } } } } }
            }
        };

        var json = SerializationUtils.SerializeToJSONUsingDataContracts(parameter);
        var back = SerializationUtils.DeserializeFromJSONUsingDataContracts<MADParameter>(json);

        // The enum is written to the JSON by name, not by number.
        Assert.Contains("\"DesignDomain\":\"UnderfloorHeating\"", json);
        Assert.Equal(DesignDomain.UnderfloorHeating, back.Options.DesignDomain);
        Assert.Equal(new Vector3(1, 2, 0), back.Options.RouteOptions.StartList[0].Position);
        var outline = ((ExtrusionGeometryData)back.Space.Rooms[0].Geometry.Data).Outline;
        Assert.Equal(new Vector2(4, 3), outline.Vertices[2]);
        Assert.Equal(ObstacleType.Window, back.Space.Obstacles[0].Type);
    }
    [Fact]
    public void MADResult_WithTimes_RoundTripsThroughDataContractJson()
    {
        // Only the 90-second gap between start and end is checked, not the absolute time.
        var start = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);
        var result = new MADResult(true);
        result.MetaData.StartTime = start;
        result.MetaData.EndTime = start.AddSeconds(90);
        result.MetaData.Result = ResultCode.Success;
        var route = new Route(ConnectionType.Supply);
        // A segment from (0,0,0) to (3,4,0) has length 5, which the deserialised route reports as
        // its Length.
        route.AddSegment(new RouteSegment(new Vector3(0, 0, 0), new Vector3(3, 4, 0)));
        result.Solutions.Add(new RoutingSolution { MetaData = new RoutingSolutionMetaData { Score = 1 }, Routes = new List<Route> { route } });

        var json = SerializationUtils.SerializeToJSONUsingDataContracts(result);
        var back = SerializationUtils.DeserializeFromJSONUsingDataContracts<MADResult>(json);

        // Duration is derived as end minus start, so it comes back as 90 s.
        Assert.Equal(TimeSpan.FromSeconds(90), back.MetaData.Duration);
        Assert.Equal(5.0, back.Solutions[0].Routes[0].Length, 12);
        Assert.Equal(ConnectionType.Supply, back.Solutions[0].Routes[0].ConnectionType);
    }
}

using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Data.Parameter;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Utils;
using SyveRia.Adapter.Extensions.Data.Parameter;
using UnderfloorHeating.Common;
using LegacyObstacleType = SyveRia.Enums.ObstacleType;

namespace AutoDesign.Legacy.Tests;

/// <summary>
/// The rules of 033's conversion of the space that the generation 1 job rests on.
/// </summary>
public class ConversionTests
{
    private static MADParameter Request() => SerializationUtils.DeserializeFromJSONUsingDataContracts<MADParameter>(
        File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Requests", "two-rooms-radiators.json")));

    [Fact]
    public void SpaceToLegacyMarksOnlyWallsAlongTheApartmentBoundary()
    {
        var parameter = Request();
        var externalWall = SerializationUtils.DeserializeFromJSONUsingDataContracts<Obstacle>(
            "{\"Id\":\"wall-ext\",\"Description\":\"External\",\"Type\":\"Wall\",\"Geometry\":{\"ExtrusionData\":{\"Height\":2500,\"ZOffset\":0,\"Outline\":{\"Vertices\":" +
            "[{\"X\":0,\"Y\":-100},{\"X\":8000,\"Y\":-100},{\"X\":8000,\"Y\":0},{\"X\":0,\"Y\":0}]}}}}");
        parameter.Space.Obstacles.Add(externalWall);

        var space = parameter.Space.ToLegacy(parameter.Options.RoutePreferences);

        // The rooms' box (8000 x 4000 x 2500) grown by half on each side.
        Assert.Equal((-2000d, -1000d, -625d), (space.LeftBottomPoint.X, space.LeftBottomPoint.Y, space.LeftBottomPoint.Z));
        Assert.Equal((12000d, 6000d, 3750d), (space.Size.X, space.Size.Y, space.Size.Z));
        Assert.Equal(2, space.Rooms.Count);
        var partition = space.Obstacles.Single(o => o.Id == "wall-1");
        var external = space.Obstacles.Single(o => o.Id == "wall-ext");
        Assert.Equal(LegacyObstacleType.Wall, external.Type);
        // The outer wall runs along the rooms' outer edges: it gets the space-boundary weight; the partition between
        // the two rooms keeps the wall's own weight.
        Assert.Equal(DefaultValues.RadiatorConnection.obstacleNearCellPreferWeight[ObstacleType.SpaceBoundariesForRouting], external.NearCellPreferWeight);
        Assert.Equal(DefaultValues.RadiatorConnection.obstacleNearCellPreferWeight[ObstacleType.Wall], partition.NearCellPreferWeight);
    }
}

using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;

using MathNet.Spatial.Euclidean;

using SyveRia.Models;
using SyveRia.Models.Geometry;

using MadObstacleType = BelviLix.AutoDesign.Models.Enums.ObstacleType;
using ObstacleType = SyveRia.Enums.ObstacleType;

namespace SyveRia.Adapter.Extensions.MAD.Data.Parameter;

public static class ObstaclesExtensions
{
    /// <summary>
    /// Builds the routing engine's obstacle from the obstacle's extrusion: outline, height range, centre, its longest
    /// side as width, and the default weights of its type. Walls and radiators keep their own legacy type (the
    /// boundary-wall check of the space looks for them); the other types map as EnumExtensions.ToLegacy does.
    /// </summary>
    public static Obstacle ToLegacy(this IObstacle obstacle)
    {
        Polygon2D polygon = obstacle.Geometry.ToPolygon2D();
        LineSegment2D longest = polygon.Edges.OrderByDescending(edge => edge.Length).First();
        Point3D center = obstacle.Geometry.GetCenterPoint();

        return new Obstacle
        {
            Id = obstacle.Id,
            Type = obstacle.Type switch
            {
                MadObstacleType.Wall => ObstacleType.Wall,
                MadObstacleType.CentralHeatingRadiator => ObstacleType.CentralHeatingRadiator,
                _ => obstacle.Type.ToLegacy()
            },
            Polygon2D = polygon,
            LoZ = obstacle.Geometry.GetZ(),
            HiZ = obstacle.Geometry.GetZ() + obstacle.Geometry.GetHeight(),
            Position = new Point3<double>(center.X, center.Y, center.Z),
            Width = longest.Length,
            WidthDirection = longest.Direction,
            DifficultyLevel = obstacle.Type.GetDifficultyLevel(),
            NearCellPreferWeight = DefaultValues.RadiatorConnection.obstacleNearCellPreferWeight.TryGetValue(obstacle.Type, out double weight) ? weight : 0
        };
    }
}

/*
 * Names the cost terms of a routed room; each member's integer value follows declaration order,
 * from 0 for PathToColdArea to 13 for ConnectionPointWall.
 */
namespace BelviLix.AutoDesign.Domain.UFH.Enums
{
    /// <summary>
    /// The cost terms of a routed room.
    /// </summary>
    public enum UnderFloorHeatingCosts
    {
        PathToColdArea,
        FollowShortestPath,
        AreaFillStrict,
        ColdAreaFill,
        Direction,
        ColdAreaReduction,
        SmallestEdge,
        Gradient,
        BadAngle,
        CornerConnection,
        Gap,
        DistanceToColdWallCorner,
        Collision,
        ConnectionPointWall
    }
}

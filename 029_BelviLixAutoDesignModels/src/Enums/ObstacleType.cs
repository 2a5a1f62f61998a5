namespace BelviLix.AutoDesign.Models.Enums
{
    /// <summary>
    /// Kind of an obstacle. Names containing "Wall" count as walls.
    /// </summary>
    public enum ObstacleType
    {
        Undefined,
        Unknown,
        Generic,
        GenericObstacle,
        Room,
        Wall,
        Wall_R30,
        Wall_R60,
        ExternalWall,
        ColdWall,
        WarmWall,
        Door,
        Window,
        Extrusion,
        Floor,
        Ceiling,
        Roof,
        Column,
        Duct,
        Pipe,
        Void,
        BarrierFence,
        LightFixture,
        CentralHeatingRadiator,
        SpaceBoundariesForRouting
    }
}

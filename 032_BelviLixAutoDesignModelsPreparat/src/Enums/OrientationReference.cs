namespace BelviLix.AutoDesign.Models.Preparations.Enums
{
    /// <summary>
    /// Geometry a space is oriented by: the room outlines, the external walls (rooms when there are
    /// none), or the external walls together with the room outlines.
    /// </summary>
    public enum OrientationReference
    {
        RoomBoundaries,
        ExternalWalls,
        ExternalWalls_FallbackRooms
    }
}

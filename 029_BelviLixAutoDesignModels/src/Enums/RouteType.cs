namespace BelviLix.AutoDesign.Models.Enums
{
    /// <summary>
    /// Kind of a route, also used as a constraint of the route types allowed in a room.
    /// </summary>
    [System.Flags]
    public enum RouteType
    {
        None = 0,
        Supply = 1,
        Return = 2,
        Main = 4,
        PartialDistribution = 8,
        PartialMerge = 16,
        OpenEnded = 32
    }
}

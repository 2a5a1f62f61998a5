namespace BelviLix.AutoDesign.Models.Enums
{
    /// <summary>
    /// Flags of the router; a single generation flag selects the routing engine generation.
    /// </summary>
    [System.Flags]
    public enum RouterFlags
    {
        None = 0,
        USE_ROUTING_ENGINE_GEN_1 = 1,
        USE_ROUTING_ENGINE_GEN_2 = 2
    }
}

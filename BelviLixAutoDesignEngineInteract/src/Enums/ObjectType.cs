namespace BelviLix.AutoDesign.Engine.Interact.Enums
{
    /// <summary>
    /// Kind of a simulation object or result node.
    /// </summary>
    public enum ObjectType
    {
        Root,
        Zone,
        Space,
        SimulationBlock,
        ConnectionPoint,
        Block,
        FloorNew,
        InstallationFlow,
        MepConnectionMarker
    }
}

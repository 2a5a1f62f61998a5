namespace BelviLix.AutoDesign.Engine.Interact.Enums
{
    /// <summary>
    /// How the points of a displayed object are drawn.
    /// </summary>
    public enum ShapeType
    {
        Polygon,
        Lines
    }
}

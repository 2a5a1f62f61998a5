namespace BelviLix.AutoDesign.Engine.Interact.Enums
{
    /// <summary>
    /// Side or sense of a pattern or of a move.
    /// </summary>
    public enum Direction
    {
        Up,
        Down,
        Left,
        Right,
        Top,
        Bottom,
        Inwards,
        Outwards,
        Clockwise
    }
}

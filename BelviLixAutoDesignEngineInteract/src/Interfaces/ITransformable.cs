namespace BelviLix.AutoDesign.Engine.Interact.Interfaces
{
    /// <summary>
    /// A value held in a local frame that can be read and set in world coordinates.
    /// </summary>
    public interface ITransformable<T>
    {
        T LocalValue { get; }
        T GetWorldValue();
        void SetByWorldValue(T value);
    }
}

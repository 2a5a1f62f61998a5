namespace BelviLix.AutoDesign.Models.Interfaces
{
    /// <summary>
    /// An object whose part of type T can be replaced; returns whether the new value was taken.
    /// </summary>
    public interface IModifiableFor<T>
    {
        bool SetNewValueOf(T value);
    }
}

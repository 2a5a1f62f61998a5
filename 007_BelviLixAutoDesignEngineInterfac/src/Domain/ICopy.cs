namespace BelviLix.AutoDesign.Engine.Interfaces.Domain
{
    /// <summary>
    /// Copies the state of another object of the same kind into this one.
    /// </summary>
    public interface ICopy<in T>
    {
        void CopyFrom(T other);
    }
}

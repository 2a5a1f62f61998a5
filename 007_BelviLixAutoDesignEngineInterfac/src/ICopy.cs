namespace BelviLix.AutoDesign.Engine.Interfaces
{
    /// <summary>
    /// An object that takes over the values of another one.
    /// </summary>
    public interface ICopy<in T>
    {
        void CopyFrom(T other);
    }
}

namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Tells near-equal results apart and how many to keep.
    /// </summary>
    public interface IResultComparer<in T>
    {
        int KeepCapacity { get; }
        bool Equals(T result1, T result2);
    }
}

namespace BelviLix.AutoDesign.Common.Interfaces.Models
{
    /// <summary>
    /// An object that can tell whether it is still alive (e.g. a connection to another process).
    /// </summary>
    public interface IAlive
    {
        bool IsAlive { get; }
    }
}

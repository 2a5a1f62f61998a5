namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Options of a task.
    /// </summary>
    public interface ITaskOptions
    {
        bool RecordHistory { get; }
    }
}

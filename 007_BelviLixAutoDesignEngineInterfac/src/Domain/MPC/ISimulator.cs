namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// The domain simulator: its environments and the goal of the running task.
    /// </summary>
    public interface ISimulator
    {
        IEnvironmentMediator EnvironmentMediator { get; }
        int MaxControlSteps { get; set; }
        string CurrentMethod { get; set; }
        void SetCurrentTaskGoal(string goal);
        void UpdateEnvironment(IEnvironment nEnvironment);
    }
}

namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Creates the action mediator of an environment.
    /// </summary>
    public interface IActionMediatorFactory
    {
        IEnvironmentSimulation ExternalSimulation { get; set; }
        IActionMediator CreateForEnvironment(IEnvironment env, IControlDefinition cd);
        IActionMediator CreateForEnvironment(int trajectoryIdx, IEnvironment env, IControlDefinition cd);
        void Reset();
    }
}

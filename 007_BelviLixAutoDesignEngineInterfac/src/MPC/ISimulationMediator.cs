using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Engine.Interfaces.MPC
{
    /// <summary>
    /// The V1 engine's view of a domain's simulation: the simulator and the environments it holds, found by id or
    /// by an additional id.
    /// </summary>
    public interface ISimulationMediator
    {
        ISimulator Simulator { get; }
        string GetActiveEnvironmentId();
        IEnvironment GetEnvironmentById(string envId);
        void AddAdditionalEnvironmentIds(string envId, string id);
    }
}

using BelviLix.AutoDesign.Engine.Interfaces.Models.MPC;

namespace BelviLix.AutoDesign.Engine.Interfaces.MPC
{
    /// <summary>
    /// Interface implemented by the optimization process to drive the simulations.
    /// </summary>
    public interface IMPCSimulation
    {
        /// <summary>
        /// Simulation context used by the MPC.
        /// </summary>
        ISimulationContext SimulationContext { get; }
    }
}

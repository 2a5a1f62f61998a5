using System.Collections.Generic;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC.Result;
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

        /// <summary>
        /// Simulates one step of each trajectory with its controls.
        /// </summary>
        IEnumerable<IMPCSimulationResult> SimulateStep(IEnumerable<ITrajectoryControl> controls, int step);
    }
}

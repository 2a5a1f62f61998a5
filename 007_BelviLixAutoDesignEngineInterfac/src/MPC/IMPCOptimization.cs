using System.Collections.Generic;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Engine.Interfaces.MPC
{
    /// <summary>
    /// Interface for MPC optimizer classes.
    /// </summary>
    public interface IMPCOptimization
    {
        /// <summary>
        /// Set the best control trajectory.
        /// </summary>
        void SetBestControls(List<float[]> inputControlTrajectory);

        /// <summary>
        /// Get cost for the optimization.
        /// </summary>
        double GetControllerCost();

        /// <summary>
        /// Reset the current optimization.
        /// </summary>
        void Reset();

        /// <summary>
        /// Optimize the cost of the simulator's environment.
        /// </summary>
        void OptimizeCost(ISimulator simulator, MPCSimulationMode mode);

        /// <summary>
        /// Copy the best environment found into the simulator.
        /// </summary>
        void CopyBestEnvironment(ISimulator simulator);
    }
}

using System.Collections.Generic;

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
    }
}

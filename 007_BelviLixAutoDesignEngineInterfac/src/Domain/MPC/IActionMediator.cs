/*
 * Declares how controller actions reach an environment: step-wise application of a raw control
 * array, of one trajectory control or of several, optionally against an external simulation, and
 * reading back the state and control cost.
 */
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Applies controller actions to an environment and scores them.
    /// </summary>
    public interface IActionMediator
    {
        IEnvironmentSimulation ExternalSimulation { get; set; }
        float ApplyStep(float[] controlArray, int step);
        void ApplyStep(IEnumerable<ITrajectoryControl> controls, int step, IEnvironmentSimulation envSimu);
        void ApplyStep(ITrajectoryControl control, int step);
        void ApplyStep(IEnumerable<ITrajectoryControl> controls, int step);
        IEnvironmentControlCost ApplyControl(IEnvironmentControl control);
        float[] GetState();
        float GetControlCost();
    }
}

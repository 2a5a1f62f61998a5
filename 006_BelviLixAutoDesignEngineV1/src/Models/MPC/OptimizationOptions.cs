using BelviLix.AutoDesign.Engine.Interfaces.MPC;

namespace BelviLix.AutoDesign.Engine.V1.Models.MPC
{
    /// <summary>
    /// Size of one optimisation: steps per trajectory, state dimension and the task's control
    /// definition (dimension and trajectory count).
    /// </summary>
    public class OptimizationOptions : IOptimizationOptions
    {
        public OptimizationOptions(int stepCount, int stateDimension, IControlDefinition controlDefinition)
        {
            StepCount = stepCount;
            StateDimension = stateDimension;
            ControlDefinition = controlDefinition;
        }

        public int StepCount { get; }

        public int StateDimension { get; }

        public IControlDefinition ControlDefinition { get; }
    }
}

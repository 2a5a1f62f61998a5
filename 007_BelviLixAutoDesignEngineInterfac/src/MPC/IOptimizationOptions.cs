/*
 * Read-only options giving an optimization's step count and state dimension.
 */
namespace BelviLix.AutoDesign.Engine.Interfaces.MPC
{
    public interface IOptimizationOptions
    {
        int StepCount { get; }
        int StateDimension { get; }
    }
}

using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.V1.Models.MPC;

namespace BelviLix.AutoDesign.Engine.V1.Interfaces.Internal
{
    /// <summary>
    /// Gives the optimizer of a task.
    /// </summary>
    public interface IMPCOptimizationProvider
    {
        IMPCOptimization GetOptimizer(string featureStr, IActionMediatorFactory amf, OptimizationOptions options);
    }
}

using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.V2.Models.MPC;

namespace BelviLix.AutoDesign.Engine.V2.Interfaces.Internal;

/// <summary>
/// Gives the optimizer of a task.
/// </summary>
public interface IMPCOptimizationProvider
{
    IMPCOptimization GetOptimizer(string featureStr, IDomainExtensionMPC de, OptimizationOptions options);
}

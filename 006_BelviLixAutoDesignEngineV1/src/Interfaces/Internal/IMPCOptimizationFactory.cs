using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.V1.Models.MPC;

namespace BelviLix.AutoDesign.Engine.V1.Interfaces.Internal
{
    /// <summary>
    /// Builds an optimizer over a domain's action mediators for the size in the options.
    /// </summary>
    public interface IMPCOptimizationFactory
    {
        IMPCOptimization Create(IActionMediatorFactory amf, OptimizationOptions options);
    }
}

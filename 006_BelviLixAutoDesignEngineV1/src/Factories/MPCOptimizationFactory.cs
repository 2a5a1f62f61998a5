/*
 * Creates a new MPC optimizer on each call from the action mediator factory and the optimisation
 * size; it holds no state.
 */
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.V1.Interfaces.Internal;
using BelviLix.AutoDesign.Engine.V1.Models.MPC;
using BelviLix.AutoDesign.Engine.V1.MPC;

namespace BelviLix.AutoDesign.Engine.V1.Factories
{
    /// <inheritdoc/>
    public class MPCOptimizationFactory : IMPCOptimizationFactory
    {
        public IMPCOptimization Create(IActionMediatorFactory amf, OptimizationOptions options)
        {
            return new MPCOptimization(amf, options);
        }
    }
}

/*
 * Caches one MPC optimizer per feature string and creates it through the injected factory on the
 * first request for that key. Later requests with the same key return the cached optimizer, and
 * their factory and options arguments go unused.
 */
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.V1.Interfaces.Internal;
using BelviLix.AutoDesign.Engine.V1.Models.MPC;

namespace BelviLix.AutoDesign.Engine.V1.Services.Internal
{
    public class MPCOptimizationProvider : IMPCOptimizationProvider
    {
        private IMPCOptimizationFactory _mpcOptimizationFactory;
        private Dictionary<string, IMPCOptimization> _optimizers = new ();

        public MPCOptimizationProvider(IMPCOptimizationFactory mpcOptimizationFactory)
        {
            _mpcOptimizationFactory = mpcOptimizationFactory;
        }

        public IMPCOptimization GetOptimizer(string featureStr, IActionMediatorFactory amf, OptimizationOptions options)
        {
            if (!_optimizers.TryGetValue(featureStr, out var optimizer))
            {
                optimizer = _mpcOptimizationFactory.Create(amf, options);
                _optimizers.Add(featureStr, optimizer);
            }

            return optimizer;
        }
    }
}

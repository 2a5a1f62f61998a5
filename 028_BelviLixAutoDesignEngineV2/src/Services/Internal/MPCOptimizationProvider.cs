/*
 * Hands out MPC optimizers by passing the domain extension and options to the optimization
 * factory. The factory also receives the simulation factory and progress sink given at
 * construction, so every optimizer created here reports to the same sink.
 */
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.V2.Interfaces.Internal;
using BelviLix.AutoDesign.Engine.V2.Models.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Services.MPC;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Engine.V2.Services.Internal
{
    public class MPCOptimizationProvider : IMPCOptimizationProvider
    {
        private IMPCOptimizationFactory _mpcOptimizationFactory;
        private IMPCSimulationFactory _mpcSimulationFactory;
        private ISimulationProgressSink _simulationProgressSink;

        private Dictionary<string, IMPCOptimization> _optimizers = new Dictionary<string, IMPCOptimization>();

        public MPCOptimizationProvider(IMPCOptimizationFactory mpcOptimizationFactory, IMPCSimulationFactory mpcSimulationFactory, ISimulationProgressSink simulationProgressSink)
        {
            _mpcOptimizationFactory = mpcOptimizationFactory;
            _mpcSimulationFactory = mpcSimulationFactory;
            _simulationProgressSink = simulationProgressSink;
        }

        public IMPCOptimization GetOptimizer(string featureStr, IDomainExtensionMPC de, OptimizationOptions options)
        {
            // A new optimizer is built by the factory on each call, from the extension, the
            // options and the shared dependencies.
            return _mpcOptimizationFactory.Create(de, _mpcSimulationFactory, _simulationProgressSink, options);
        }
    }
}

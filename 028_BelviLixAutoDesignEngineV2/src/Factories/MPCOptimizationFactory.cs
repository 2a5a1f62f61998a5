/*
 * Builds an MPCOptimization from the domain extension, simulation factory, progress sink and
 * options passed in; it holds no fields, and the installer registers it as a singleton.
 */
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Services.MPC;
using BelviLix.AutoDesign.Engine.V2.Interfaces.Internal;
using BelviLix.AutoDesign.Engine.V2.Models.MPC;
using BelviLix.AutoDesign.Engine.V2.MPC;

namespace BelviLix.AutoDesign.Engine.V2.Factories;

/// <inheritdoc/>
public class MPCOptimizationFactory : IMPCOptimizationFactory
{
    public IMPCOptimization Create(IDomainExtensionMPC de, IMPCSimulationFactory mpcSimulationFactory, ISimulationProgressSink simulationProgressSink, OptimizationOptions options)
    {
        return new MPCOptimization(de, mpcSimulationFactory, simulationProgressSink, options);
    }
}

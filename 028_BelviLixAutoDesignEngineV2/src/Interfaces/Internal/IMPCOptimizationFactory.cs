using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Services.MPC;
using BelviLix.AutoDesign.Engine.V2.Models.MPC;

namespace BelviLix.AutoDesign.Engine.V2.Interfaces.Internal;

/// <summary>
/// Builds an optimizer for a domain extension and the size in the options.
/// </summary>
public interface IMPCOptimizationFactory
{
    IMPCOptimization Create(IDomainExtensionMPC de, IMPCSimulationFactory mpcSimulationFactory, ISimulationProgressSink simulationProgressSink, OptimizationOptions options);
}

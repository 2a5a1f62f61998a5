/*
 * Builds a new MPCSimulation on every call, sized by the control definition's trajectory count.
 */
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.V2.Interfaces.Internal;
using BelviLix.AutoDesign.Engine.V2.Models.MPC;
using BelviLix.AutoDesign.Engine.V2.MPC;

namespace BelviLix.AutoDesign.Engine.V2.Factories;

/// <inheritdoc/>
public class MPCSimulationFactory : IMPCSimulationFactory
{
    public IMPCSimulation CreateSimulation(OptimizationOptions options, IControlDefinition controlDefinition, IDomainExtensionMPC de)
    {
        // Each new simulation resets the domain's action mediator factory, so mediators cached for
        // an earlier run are not reused.
        return new MPCSimulation(de, controlDefinition, controlDefinition.TrajectoryCount);
    }
}

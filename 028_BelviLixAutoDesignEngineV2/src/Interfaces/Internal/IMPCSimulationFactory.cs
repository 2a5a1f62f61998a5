using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.V2.Models.MPC;

namespace BelviLix.AutoDesign.Engine.V2.Interfaces.Internal;

/// <summary>
/// Builds the simulation an optimizer steps its trajectories in.
/// </summary>
public interface IMPCSimulationFactory
{
    IMPCSimulation CreateSimulation(OptimizationOptions options, IControlDefinition controlDefinition, IDomainExtensionMPC de);
}

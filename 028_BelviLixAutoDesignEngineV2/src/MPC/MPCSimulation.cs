using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Engine.Common.Models.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC.Result;
using BelviLix.AutoDesign.Engine.Interfaces.Models.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.V2.Models.MPC;

namespace BelviLix.AutoDesign.Engine.V2.MPC;

/// <summary>
/// Steps the trajectories of an optimisation in the domain: each trajectory continues the
/// environment of the trajectory it was resampled from, applies its control through the domain's
/// action mediator and reports state and costs.
/// </summary>
public class MPCSimulation : IMPCSimulation
{
    private const float FailedStepCost = 1e20f;

    private readonly IDomainExtensionMPC _domainExtension;
    private readonly IControlDefinition _controlDefinition;
    private readonly SimulationContext _simulationContext;

    public MPCSimulation(IDomainExtensionMPC domainExtension, IControlDefinition controlDefinition, int trajectoryCount)
    {
        _domainExtension = domainExtension;
        _controlDefinition = controlDefinition;
        _simulationContext = new SimulationContext(domainExtension.ActionMediatorFactory, trajectoryCount);
        // Mediators are cached per trajectory with the environment they were built for; the
        // environments of this simulation are new, so earlier mediators must not be reused.
        domainExtension.ActionMediatorFactory.Reset();
    }

    public ISimulationContext SimulationContext => _simulationContext;

    public IEnumerable<IMPCSimulationResult> SimulateStep(IEnumerable<ITrajectoryControl> controls, int step)
    {
        return controls.OfType<TrajectoryControl>().Select(control => SimulateTrajectoryStep(control, step)).ToList();
    }

    private IMPCSimulationResult SimulateTrajectoryStep(TrajectoryControl control, int step)
    {
        IEnvironment environment = _simulationContext.ContextTo(control.TrajectoryIndex);
        IActionMediator actionMediator = _domainExtension.ActionMediatorFactory.CreateForEnvironment(control.TrajectoryIndex, environment, _controlDefinition);
        try
        {
            environment.CopyFrom(_simulationContext.ContextFrom(control.PreviousSampleIndex), false);
            float stateCost = actionMediator.ApplyStep(control.Control, step);
            float controlCost = actionMediator.GetControlCost();
            return new MPCSimulationResult(control.TrajectoryIndex, step, actionMediator.GetState(), stateCost, controlCost);
        }
        catch (Exception)
        {
            // A failed step keeps the trajectory in the run but makes it the worst one.
            return new MPCSimulationResult(control.TrajectoryIndex, step, actionMediator.GetState(), FailedStepCost, 0f);
        }
    }
}

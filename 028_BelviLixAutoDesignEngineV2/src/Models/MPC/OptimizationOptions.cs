using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;

namespace BelviLix.AutoDesign.Engine.V2.Models.MPC;

/// <summary>
/// Size of one optimisation: steps per trajectory, state dimension, the task's control definition
/// (dimension and trajectory count) and the domain extension it runs on.
/// </summary>
public class OptimizationOptions : IOptimizationOptions
{
    public OptimizationOptions(int stepCount, int stateDimension, IControlDefinition controlDefinition, IDomainExtensionMPC domainExtension)
    {
        StepCount = stepCount;
        StateDimension = stateDimension;
        ControlDefinition = controlDefinition;
        DomainExtension = domainExtension;
    }

    public int StepCount { get; }

    public int StateDimension { get; }

    public IControlDefinition ControlDefinition { get; }

    public IDomainExtensionMPC DomainExtension { get; }
}

using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;

namespace BelviLix.AutoDesign.Engine.V1.Adapter.Models;

/// <summary>
/// MPC domain extension specific solver configuration
/// </summary>
public class MPCSolverConfiguration
    : IMPCSolverConfiguration
{
    /// <summary>
    /// Should MPC save control values, used for evaluating performance of disjoint control values
    /// </summary>
    public bool SaveControlValues { get; set; } = true;
    
    /// <summary>
    /// Both dependencies are fixed at construction; the remaining settings are writable flags.
    /// </summary>
    public MPCSolverConfiguration(IControlsValueProvider controlsValueProvider, IMLClassifierService mlClassifier)
    {
        ControlsValueProvider = controlsValueProvider;
        MLClassifier = mlClassifier;
    }

    public bool ResetHistory { get; set; }

    public bool ResetEnvironment { get; set; }

    public int MaxResultsPerGoal { get; set; }

    public IMLClassifierService MLClassifier { get; }

    public IControlsValueProvider ControlsValueProvider { get; }
}

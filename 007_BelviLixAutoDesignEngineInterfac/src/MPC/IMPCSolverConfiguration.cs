/*
 * MPC settings passed to IMPCSolver.Solve: three settable flags plus read-only classifier and
 * control-value providers, on top of the per-goal result limit.
 */
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Engine.Interfaces.MPC
{
    public interface IMPCSolverConfiguration : ISolverConfiguration
    {
        bool SaveControlValues { get; set; }
        bool ResetHistory { get; set; }
        bool ResetEnvironment { get; set; }
        IMLClassifierService MLClassifier { get; }
        IControlsValueProvider ControlsValueProvider { get; }
    }
}

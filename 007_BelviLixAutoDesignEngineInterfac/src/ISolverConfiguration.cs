/*
 * Shared solver setting: how many results each goal may yield.
 */
namespace BelviLix.AutoDesign.Engine.Interfaces
{
    public interface ISolverConfiguration
    {
        int MaxResultsPerGoal { get; }
    }
}

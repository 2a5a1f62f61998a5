/*
 * Settable ITask data: goal, goal group ID, feature string, task options and search method.
 */
using BelviLix.AutoDesign.Engine.Interfaces.MPC;

namespace BelviLix.AutoDesign.Domain.UFH;

internal class UFHTask : ITask
{
    /// <summary>
    /// Starts false unless a caller sets it.
    /// </summary>
    public bool RunIfLowConfidence { get; set; } = false;
    public int GoalGroupID { get; set; }
    public string Goal { get; set; }
    public string FeatureString { get; set; }
    public ITaskOptions Options { get; set; }
    public ISearchMethod SearchMethod { get; set; }
}

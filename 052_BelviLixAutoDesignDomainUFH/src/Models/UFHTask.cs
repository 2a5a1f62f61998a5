/*
 * Plain settable data for one task: its goal, goal group, feature string, options, search method
 * and whether it runs when confidence is low.
 */
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Domain.UFH.Models
{
    internal class UFHTask : ITask
    {
        public bool RunIfLowConfidence { get; set; }
        public int GoalGroupID { get; set; }
        public string Goal { get; set; }
        public string FeatureString { get; set; }
        public ITaskOptions Options { get; set; }
        public ISearchMethod SearchMethod { get; set; }
    }
}

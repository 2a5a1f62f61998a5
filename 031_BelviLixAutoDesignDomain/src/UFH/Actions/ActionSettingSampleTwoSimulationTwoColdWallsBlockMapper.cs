/*
 * Sets up the generic setting mapper for the two-block, two-cold-wall settings, declaring a single
 * step and four classification groups.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Extensions;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    internal class ActionSettingSampleTwoSimulationTwoColdWallsBlockMapper : ActionSettingMapper<ActionSettingSampleTwoSimulationBlockTwoColdWalls>
    {
        public ActionSettingSampleTwoSimulationTwoColdWallsBlockMapper() : base() { }


        protected override int StepCount => 1;

        protected override int ClassificationCount => 4;

        protected override bool IsClassification(ActionSettingSampleTwoSimulationBlockTwoColdWalls action)
        {
            // Unlike the one-cold-wall mapper, a setting flagged by either the boolean or the
            // integer sampling extension counts as a classification.
            return action.IsBooleanSampling() || action.IsIntegerSampling();
        }
    }
}

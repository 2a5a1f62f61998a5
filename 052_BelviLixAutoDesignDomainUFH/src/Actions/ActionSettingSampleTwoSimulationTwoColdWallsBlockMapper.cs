/*
 * Sets up the mapper for the two-block, two-cold-walls action enum: one step and three
 * classification values at the front; boolean- or integer-sampled actions are classification, and
 * the rest read from index 3 onward.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Extensions;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    internal class ActionSettingSampleTwoSimulationTwoColdWallsBlockMapper : ActionSettingMapper<ActionSettingSampleTwoSimulationBlockTwoColdWalls>
    {
        public ActionSettingSampleTwoSimulationTwoColdWallsBlockMapper() { }

        protected override int StepCount => 1;
        protected override int ClassificationCount => 3;
        protected override bool IsClassification(ActionSettingSampleTwoSimulationBlockTwoColdWalls action) => 
            action.IsBooleanSampling() || action.IsIntegerSampling();
    }
}

/*
 * Sets up the mapper for the two-block, one-cold-wall action enum: one step and three
 * classification values at the front; integer- or boolean-sampled actions are classification, and
 * the rest read from index 3 onward.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Extensions;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    internal class ActionSettingSampleTwoSimulationOneColdWallBlockMapper : ActionSettingMapper<ActionSettingSampleTwoSimulationBlockOneColdWall>
    {
        public ActionSettingSampleTwoSimulationOneColdWallBlockMapper() { }

        protected override int StepCount => 1;
        protected override int ClassificationCount => 3;
        protected override bool IsClassification(ActionSettingSampleTwoSimulationBlockOneColdWall action) => 
            action.IsIntegerSampling() || action.IsBooleanSampling();
    }
}

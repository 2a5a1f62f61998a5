/*
 * Sets up the generic setting mapper for the two-block, one-cold-wall settings, declaring a single
 * step and three classification groups.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Extensions;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    internal class ActionSettingSampleTwoSimulationOneColdWallBlockMapper : ActionSettingMapper<ActionSettingSampleTwoSimulationBlockOneColdWall>
    {
        public ActionSettingSampleTwoSimulationOneColdWallBlockMapper() : base() { }


        protected override int StepCount => 1;

        protected override int ClassificationCount => 3;

        protected override bool IsClassification(ActionSettingSampleTwoSimulationBlockOneColdWall action)
        {
            // Only settings that the IsIntegerSampling extension flags count as classifications;
            // every other setting returns false.
            return action.IsIntegerSampling();
        }
    }
}

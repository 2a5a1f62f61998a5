/*
 * Sets up the mapper for the spiral action enum: one step and zero classification slots, so the
 * regression cursor begins at index 0; boolean- or integer-sampled actions are marked as
 * classification.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Extensions;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    internal class ActionSettingSampleSimulationBlockSpiralMapper : ActionSettingMapper<ActionSettingSampleSimulationBlockSpiral>
    {
        public ActionSettingSampleSimulationBlockSpiralMapper() { }

        protected override int StepCount => 1;
        protected override int ClassificationCount => 0;
        protected override bool IsClassification(ActionSettingSampleSimulationBlockSpiral action) => 
            action.IsBooleanSampling() || action.IsIntegerSampling();
    }
}

/*
 * Sets up the mapper for the one-block action enum: one step and one classification value at the
 * front of the output, with integer-sampled actions as classification and the rest as regression.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Extensions;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    internal class ActionSettingSampleOneSimulationBlockMapper : ActionSettingMapper<ActionSettingSampleOneSimulationBlock>
    {
        public ActionSettingSampleOneSimulationBlockMapper() { }

        protected override int StepCount => 1;
        protected override int ClassificationCount => 1;
        protected override bool IsClassification(ActionSettingSampleOneSimulationBlock action) => action.IsIntegerSampling();
    }
}

/*
 * Maps model output for the one-simulation-block action set as a single step, with one
 * classification value taken from the integer-sampled actions.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Extensions;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    internal class ActionSettingSampleOneSimulationBlockMapper : ActionSettingMapper<ActionSettingSampleOneSimulationBlock>
    {
        public ActionSettingSampleOneSimulationBlockMapper()
        {
        }

        protected override int StepCount => 1;
        protected override int ClassificationCount => 1;
        protected override bool IsClassification(ActionSettingSampleOneSimulationBlock action)
        {
            // Integer sampling

            return action.IsIntegerSampling();
        }
    }
}

/*
 * Maps model output for the simulation-block action set over two steps, with five classification
 * values per step taken from the boolean- and integer-sampled actions.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Extensions;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    internal class ActionSettingSimulationBlocksMapper : ActionSettingMapper<ActionSettingSimulationBlocks>
    {
        public ActionSettingSimulationBlocksMapper()
        {
        }

        protected override int StepCount => 2;
        protected override int ClassificationCount => 5;
        protected override bool IsClassification(ActionSettingSimulationBlocks action)
        {
            // Integer or Boolean Sampling

            return action.IsBooleanSampling() || action.IsIntegerSampling();
        }
    }
}

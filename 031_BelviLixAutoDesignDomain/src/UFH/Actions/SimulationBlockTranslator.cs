/*
 * Maps each simulation block setting to its raw control value at the slot equal to the enum's
 * integer value, rescaled by the base translator.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    public class SimulationBlockTranslator : TranslatorBase<ActionSettingSimulationBlocks>
    {
        /// <summary>
        /// Eight is only the initial capacity hint for the shared buffer.
        /// </summary>
        private static int actionCount = 8;

        public SimulationBlockTranslator() : base(actionCount) { }

        public override float TranslateAction(ActionSettingSimulationBlocks identifier)
        {
            return TranslateActionAtIndex((int)identifier);
        }

        public override float ReverseTranslateAction(ActionSettingSimulationBlocks identifier)
        {
            return ReverseTranslateActionAtIndex((int)identifier);
        }
    }
}

/*
 * Maps each split line setting to its raw control value at the slot equal to the enum's integer
 * value.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    public class SplitLineTranslator : TranslatorBase<ActionSettingSplitLines>
    {
        /// <summary>
        /// Fourteen only presizes the shared buffer.
        /// </summary>
        private static int actionCount = 14;

        public SplitLineTranslator() : base(actionCount) { }

        public override float TranslateAction(ActionSettingSplitLines identifier)
        {
            return TranslateActionAtIndex((int)identifier);
        }

        public override float ReverseTranslateAction(ActionSettingSplitLines identifier)
        {
            return ReverseTranslateActionAtIndex((int)identifier);
        }
    }
}

/*
 * Exposes the complete split line settings as raw control values, reading each setting from the
 * slot equal to its enum integer value.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    internal class CompleteSplitLineTranslator : TranslatorBase<ActionSettingCompleteSplitLines>
    {
        /// <summary>
        /// The count only presizes the base buffer; lookups depend on what SetActions supplied.
        /// </summary>
        private static int actionCount = 14;
        public CompleteSplitLineTranslator() : base(actionCount) { }

        public override float TranslateAction(ActionSettingCompleteSplitLines identifier)
        {
            return TranslateActionAtIndex((int)identifier);
        }

        public override float ReverseTranslateAction(ActionSettingCompleteSplitLines identifier)
        {
            return ReverseTranslateActionAtIndex((int)identifier);
        }
    }
}

/*
 * Maps each two-block, one-cold-wall setting to its raw control value by reading the slot equal to
 * the enum's integer value, rescaled from -1..1 to 0..1 by the base.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    public class TwoSimulationBlockOneColdWallTranslator : TranslatorBase<ActionSettingSampleTwoSimulationBlockOneColdWall>
    {
        /// <summary>
        /// Six only presizes the buffer.
        /// </summary>
        private static int actionCount = 6;

        public TwoSimulationBlockOneColdWallTranslator() : base(actionCount) { }

        public override float TranslateAction(ActionSettingSampleTwoSimulationBlockOneColdWall identifier)
        {
            return TranslateActionAtIndex((int)identifier);
        }

        public override float ReverseTranslateAction(ActionSettingSampleTwoSimulationBlockOneColdWall identifier)
        {
            return ReverseTranslateActionAtIndex((int)identifier);
        }
    }
}

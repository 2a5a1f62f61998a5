/*
 * Sets up the base translator with 7 actions and maps each action enum value to its integer index.
 * The base class uses that index for both forward and reverse translation.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    public class TwoSimulationBlockTwoColdWallsTranslator : TranslatorBase<ActionSettingSampleTwoSimulationBlockTwoColdWalls>
    {
        private static int actionCount = 7;

        public TwoSimulationBlockTwoColdWallsTranslator() : base(actionCount) { }

        public override float TranslateAction(ActionSettingSampleTwoSimulationBlockTwoColdWalls identifier) => TranslateActionAtIndex((int)identifier);

        public override float ReverseTranslateAction(ActionSettingSampleTwoSimulationBlockTwoColdWalls identifier) => ReverseTranslateActionAtIndex((int)identifier);
    }
}

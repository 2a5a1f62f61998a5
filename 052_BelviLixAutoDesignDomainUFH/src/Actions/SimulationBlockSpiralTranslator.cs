/*
 * Translates spiral-block control identifiers to raw control values and back by passing the enum's
 * integer value as the index to the base class's index lookups.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    /// <summary>
    /// Reads the raw control values of the spiral block by the enum's integer value.
    /// </summary>
    public class SimulationBlockSpiralTranslator : TranslatorBase<ActionSettingSampleSimulationBlockSpiral>
    {
        /// <summary>
        /// The spiral enum declares no members, so this count is 0 and no identifier can reach the
        /// index lookups.
        /// </summary>
        private static int actionCount = System.Enum.GetValues<ActionSettingSampleSimulationBlockSpiral>().Length;

        public SimulationBlockSpiralTranslator() : base(actionCount) { }

        public override float TranslateAction(ActionSettingSampleSimulationBlockSpiral identifier)
        {
            return TranslateActionAtIndex((int)identifier);
        }

        public override float ReverseTranslateAction(ActionSettingSampleSimulationBlockSpiral identifier)
        {
            return ReverseTranslateActionAtIndex((int)identifier);
        }
    }
}

/*
 * Describes how the one-block settings are sampled for the controller: the rotation is an integer
 * index into a four-angle table, the horizontal move is a float and no setting is boolean. Integer
 * settings also include whatever the IsIntegerSampling extension flags.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using System;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    /// <summary>
    /// Samples a single block: rotation comes from four fixed angles, the horizontal move is a float.
    /// </summary>
    public class OneSimulationBlocksActionSampler : ActionSamplerBase<ActionSettingSampleOneSimulationBlock>
    {
        /// <summary>
        /// Index 1 returns 90 degrees; the table's length, 4, is also the rotation's integer limit.
        /// </summary>
        private float[] myTargetAngles = new[] { 0f, 90f, 180f, 270f };

        public OneSimulationBlocksActionSampler(OneSimulationBlockTranslator translator) : base(translator) { }

        public override ActionType ActionType => ActionType.SampleOneSimulationBlock;

        /// <summary>
        /// index must lie in 0..3 and only Rotation1 is indexed.
        /// </summary>
        public override float GetIndexedSampleValue(ActionSettingSampleOneSimulationBlock action, int index)
        {
            if (action == ActionSettingSampleOneSimulationBlock.Rotation1)
            {
                return myTargetAngles[index];
            }

            throw new InvalidOperationException("Action not for indexed sampling");
        }

        protected override bool IsIntegerSampling(ActionSettingSampleOneSimulationBlock action)
        {
            // Rotation1 is added explicitly, so it is integer sampled whether or not the extension
            // flags it.
            return action.IsIntegerSampling() || action == ActionSettingSampleOneSimulationBlock.Rotation1;
        }

        protected override bool IsBoolSampling(ActionSettingSampleOneSimulationBlock action)
        {
            return false;
        }

        protected override bool IsUnevenBoolSampling(ActionSettingSampleOneSimulationBlock action)
        {
            return false;
        }

        protected override bool IsFloatSampling(ActionSettingSampleOneSimulationBlock action)
        {
            return action is ActionSettingSampleOneSimulationBlock.HorizontalMove1;
        }

        /// <summary>
        /// The setting's enum value is its ID, matching the slot the translator reads from.
        /// </summary>
        protected override int GetActionID(ActionSettingSampleOneSimulationBlock action) => (int)action;

        /// <summary>
        /// Only Rotation1 has an integer limit; any other setting throws.
        /// </summary>
        protected override int GetIntegerLimit(ActionSettingSampleOneSimulationBlock action)
        {
            if (action == ActionSettingSampleOneSimulationBlock.Rotation1)
            {
                return myTargetAngles.Length;
            }

            // Settings flagged as integer by the extension but other than Rotation1 also land here
            // and throw.
            throw new ArgumentOutOfRangeException("No integer limit for action '" + action.ToString("G") + "'.");
        }
    }
}

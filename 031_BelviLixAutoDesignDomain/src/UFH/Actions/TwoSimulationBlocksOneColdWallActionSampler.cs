/*
 * Declares how the two-block, one-cold-wall settings are sampled: the rotation as an integer index
 * into four fixed angles, the connection point index with a limit of sixteen, the reversed flag as
 * a boolean and the horizontal move as a float. Integer and boolean settings also include whatever
 * the enum extensions flag.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using System;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    /// <summary>
    /// Samples two blocks along one cold wall; the rotation picks from four angles.
    /// </summary>
    public class TwoSimulationBlocksOneColdWallActionSampler : ActionSamplerBase<ActionSettingSampleTwoSimulationBlockOneColdWall>
    {
        /// <summary>
        /// Index 2 returns 180 degrees; the table length, 4, is the rotation's integer limit.
        /// </summary>
        private float[] myTargetAngles = new[] { 0f, 90f, 180f, 270f };

        public TwoSimulationBlocksOneColdWallActionSampler(TwoSimulationBlockOneColdWallTranslator translator) : base(translator) { }

        public override ActionType ActionType => ActionType.SampleTwoSimulationBlockOneColdWall;

        /// <summary>
        /// The rotation uses the angle table, so index must lie in 0..3.
        /// </summary>
        public override float GetIndexedSampleValue(ActionSettingSampleTwoSimulationBlockOneColdWall action, int index)
        {
            if (action == ActionSettingSampleTwoSimulationBlockOneColdWall.Rotation1)
            {
                return myTargetAngles[index];
            }

            throw new InvalidOperationException("Action not for indexed sampling");
        }

        protected override bool IsIntegerSampling(ActionSettingSampleTwoSimulationBlockOneColdWall action)
        {
            // Rotation1 joins the extension's integer settings explicitly.
            return action.IsIntegerSampling() || action == ActionSettingSampleTwoSimulationBlockOneColdWall.Rotation1;
        }

        protected override bool IsBoolSampling(ActionSettingSampleTwoSimulationBlockOneColdWall action)
        {
            // Reversed1 is added explicitly, so it is boolean sampled whether or not the extension
            // flags it.
            return action.IsBooleanSampling() || action == ActionSettingSampleTwoSimulationBlockOneColdWall.Reversed1;
        }

        protected override bool IsUnevenBoolSampling(ActionSettingSampleTwoSimulationBlockOneColdWall action)
        {
            return false;
        }

        protected override bool IsFloatSampling(ActionSettingSampleTwoSimulationBlockOneColdWall action)
        {
            return action is ActionSettingSampleTwoSimulationBlockOneColdWall.HorizontalMove1;
        }

        /// <summary>
        /// The enum value doubles as the ID, matching the slot the translator reads.
        /// </summary>
        protected override int GetActionID(ActionSettingSampleTwoSimulationBlockOneColdWall action) => (int)action;

        protected override int GetIntegerLimit(ActionSettingSampleTwoSimulationBlockOneColdWall action)
        {
            switch (action)
            {
                case ActionSettingSampleTwoSimulationBlockOneColdWall.Rotation1:
                    return myTargetAngles.Length;
                case ActionSettingSampleTwoSimulationBlockOneColdWall.ConnectionPointIdx:
                    return 16;
                default:
                    // Unlike the other samplers, a setting without a fixed limit returns 0 instead
                    // of throwing.
                    return 0;
            }
        }
    }
}

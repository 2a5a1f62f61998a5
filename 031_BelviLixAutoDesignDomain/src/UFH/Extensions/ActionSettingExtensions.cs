/*
 * Classifies members of several action-setting enums by sampling kind: each method returns true
 * only for the members listed in its switch, and every other member falls through the discard arm
 * to false. A member may be integer, boolean or neither, and no member is listed as both.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;

namespace BelviLix.AutoDesign.Domain.UFH.Extensions
{
    internal static class ActionSettingExtensions
    {
        /// <summary>
        /// True only for the block index and the two rotations; ReverseFillDirection and any other
        /// member give false.
        /// </summary>
        public static bool IsIntegerSampling(this ActionSettingSimulationBlocks action)
        {
            return action switch
            {
                ActionSettingSimulationBlocks.SelectedSimulationBlockIndex => true,
                ActionSettingSimulationBlocks.Rotation1 => true,
                ActionSettingSimulationBlocks.Rotation2 => true,
                _ => false
            };
        }
        /// <summary>
        /// Only ReverseFillDirection counts as boolean, so a member such as Rotation1 returns false
        /// here and true from IsIntegerSampling.
        /// </summary>
        public static bool IsBooleanSampling(this ActionSettingSimulationBlocks action)
        {
            return action switch
            {
                ActionSettingSimulationBlocks.ReverseFillDirection => true,
                _ => false
            };
        }
        /// <summary>
        /// For the single-block action, Rotation is the only integer-sampled member.
        /// </summary>
        public static bool IsIntegerSampling(this ActionSettingSampleOneSimulationBlock action)
        {
            return action switch
            {
                ActionSettingSampleOneSimulationBlock.Rotation => true,
                _ => false
            };
        }
        /// <summary>
        /// Both rotations and the connection point index are integer-sampled; this enum has no
        /// boolean-sampling method.
        /// </summary>
        public static bool IsIntegerSampling(this ActionSettingSampleTwoSimulationBlockOneColdWall action)
        {
            return action switch
            {
                ActionSettingSampleTwoSimulationBlockOneColdWall.Rotation1 => true,
                ActionSettingSampleTwoSimulationBlockOneColdWall.Rotation2 => true,
                ActionSettingSampleTwoSimulationBlockOneColdWall.ConnectionPointIdx => true,
                _ => false
            };
        }
        /// <summary>
        /// Same members as the one-cold-wall variant, but on a separate enum type, so the two lists
        /// must be kept in step by hand.
        /// </summary>
        public static bool IsIntegerSampling(this ActionSettingSampleTwoSimulationBlockTwoColdWalls action)
        {
            return action switch
            {
                ActionSettingSampleTwoSimulationBlockTwoColdWalls.Rotation1 => true,
                ActionSettingSampleTwoSimulationBlockTwoColdWalls.Rotation2 => true,
                ActionSettingSampleTwoSimulationBlockTwoColdWalls.ConnectionPointIdx => true,
                _ => false
            };
        }
        /// <summary>
        /// Only the cold-area direction flag is boolean-sampled for the two-cold-wall action.
        /// </summary>
        public static bool IsBooleanSampling(this ActionSettingSampleTwoSimulationBlockTwoColdWalls action)
        {
            return action switch
            {
                ActionSettingSampleTwoSimulationBlockTwoColdWalls.ReverseDirectionInColdArea => true,
                _ => false
            };
        }
    }
}

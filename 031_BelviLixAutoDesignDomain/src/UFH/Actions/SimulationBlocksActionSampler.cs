/*
 * Declares how the simulation block settings are sampled: positions and cold area added space as
 * floats, integer and boolean settings as the enum extensions flag them, and none as uneven
 * booleans. The action type comes from the constructor, so one class can serve several action
 * types that share this setting enum.
 */
using System;
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Extensions;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    public class SimulationBlocksActionSampler : ActionSamplerBase<ActionSettingSimulationBlocks>
    {
        /// <summary>
        /// Indexed rotation returns these degrees, so index 3 yields 270; index must be 0 to 3.
        /// </summary>
        private float[] targetAngles = new[] { 0f, 90f, 180f, 270f };

        public SimulationBlocksActionSampler(
            SimulationBlockTranslator translator, 
            ActionType at) : base(translator)
        {
            ActionType = at;
        }

        public override ActionType ActionType { get; }

        public override float GetIndexedSampleValue(ActionSettingSimulationBlocks action, int index)
        {
            if (action == ActionSettingSimulationBlocks.Rotation)
            {
                return targetAngles[index];
            }

            throw new InvalidOperationException("Action not for indexed sampling");
        }

        protected override bool IsIntegerSampling(ActionSettingSimulationBlocks action)
        {
            return action.IsIntegerSampling();
        }

        protected override bool IsBoolSampling(ActionSettingSimulationBlocks action)
        {
            return action.IsBooleanSampling();
        }

        protected override bool IsUnevenBoolSampling(ActionSettingSimulationBlocks action)
        {
            return false;
        }

        protected override bool IsFloatSampling(ActionSettingSimulationBlocks action)
        {
            return action is
                ActionSettingSimulationBlocks.PositionX
                or ActionSettingSimulationBlocks.PositionY
                or ActionSettingSimulationBlocks.PositionZ or ActionSettingSimulationBlocks.ColdAreaAddedSpace;
        }

        protected override int GetActionID(ActionSettingSimulationBlocks action) => (int)action;

        protected override int GetIntegerLimit(ActionSettingSimulationBlocks action)
        {
            switch (action)
            {
                // Space index has a limit of two and connection point index a limit of sixteen.
                case ActionSettingSimulationBlocks.SpaceIndex:
                    return 2;

                case ActionSettingSimulationBlocks.Rotation:
                    // The rotation limit follows the angle table, so growing the table widens it.
                    return targetAngles.Length;

                case ActionSettingSimulationBlocks.ConnectionPointIdx:
                    return 16;

                default:
                    // Any setting without a case, floats included, throws
                    // ArgumentOutOfRangeException naming the setting.
                    throw new ArgumentOutOfRangeException(nameof(action), action, null);
            }
        }
    }
}

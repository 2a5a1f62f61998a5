/*
 * Declares how each complete split line setting is sampled: line rotation, pattern direction and
 * connection point index as integers, selected space and fill spacing as floats, and none as
 * booleans. Line rotation is drawn as an index into four fixed angles.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;
using System;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    internal class CompleteSplitLinesActionSampler : ActionSamplerBase<ActionSettingCompleteSplitLines>
    {
        /// <summary>
        /// Indexed line rotation returns these degrees, so index 2 yields 180; the table length is
        /// also the rotation's integer limit.
        /// </summary>
        private float[] targetAngles = new[] { 0f, 90f, 180f, 270f };

        public CompleteSplitLinesActionSampler(CompleteSplitLineTranslator translator) : base(translator) { }

        public override ActionType ActionType => ActionType.SampleCompleteSplitLines;

        public override float GetIndexedSampleValue(ActionSettingCompleteSplitLines action, int index)
        {
            if (action == ActionSettingCompleteSplitLines.LineRotation)
            {
                // index must lie in 0 to 3; any other setting throws InvalidOperationException.
                return targetAngles[index];
            }

            throw new InvalidOperationException("Action not for indexed sampling");
        }

        protected override bool IsIntegerSampling(ActionSettingCompleteSplitLines action)
        {
            return action is ActionSettingCompleteSplitLines.PatternDirection
                or ActionSettingCompleteSplitLines.LineRotation
                or ActionSettingCompleteSplitLines.ConnectionPointIdx;
        }

        protected override bool IsUnevenBoolSampling(ActionSettingCompleteSplitLines action)
        {
            return false;
        }

        protected override bool IsBoolSampling(ActionSettingCompleteSplitLines action)
        {
            return false;
        }

        protected override bool IsFloatSampling(ActionSettingCompleteSplitLines action)
        {
            return action is ActionSettingCompleteSplitLines.SelectedSpace or ActionSettingCompleteSplitLines.FillSpacing;
        }

        protected override int GetActionID(ActionSettingCompleteSplitLines action) => (int)action;


        protected override int GetIntegerLimit(ActionSettingCompleteSplitLines action)
        {
            switch (action)
            {
                case ActionSettingCompleteSplitLines.SelectedSpace:
                    // Selected space gets no fixed bound and throws ArgumentException instead of
                    // returning a count.
                    throw new ArgumentException("This integer limit is dynamic", nameof(action));

                case ActionSettingCompleteSplitLines.LineRotation:
                    return targetAngles.Length;

                case ActionSettingCompleteSplitLines.PatternDirection:
                    // Pattern direction has a fixed limit of four.
                    return 4;

                default:
                    // Every other setting, connection point index included, throws
                    // ArgumentOutOfRangeException naming the setting.
                    throw new ArgumentOutOfRangeException("No integer limit for action '" + action.ToString("G") + "'.");
            }
        }
    }
}

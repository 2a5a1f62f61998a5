/*
 * Declares how split line settings are sampled: space, rotation and pattern direction as integers,
 * reverse fill direction and fill spacing as booleans, and width, both lengths and generation
 * angle as floats. Rotation is drawn as an index into four fixed angles.
 */
using System;
using BelviLix.AutoDesign.Domain.UFH.Enums;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    public class SplitLineActionSampler : ActionSamplerBase<ActionSettingSplitLines>
    {
        /// <summary>
        /// Index 0 returns 0 degrees and index 3 returns 270; the table length, 4, is the
        /// rotation's integer limit.
        /// </summary>
        private float[] targetAngles = new[] { 0f, 90f, 180f, 270f };

        public SplitLineActionSampler(SplitLineTranslator translator) : base(translator) { }

        public override ActionType ActionType => ActionType.SampleSplitLine;

        public override float GetIndexedSampleValue(ActionSettingSplitLines action, int index)
        {
            if (action == ActionSettingSplitLines.SplitLineRotation)
            {
                return targetAngles[index];
            }

            throw new InvalidOperationException("Action not for indexed sampling");
        }

        protected override bool IsIntegerSampling(ActionSettingSplitLines action)
        {
            return action == ActionSettingSplitLines.Space || action is ActionSettingSplitLines.SplitLineRotation or ActionSettingSplitLines.PatternDirection;
        }

        protected override bool IsBoolSampling(ActionSettingSplitLines action)
        {
            // Fill spacing is sampled as a boolean rather than as a continuous value.
            return action == ActionSettingSplitLines.ReverseFillDirection || action == ActionSettingSplitLines.FillSpacing;
        }

        protected override bool IsUnevenBoolSampling(ActionSettingSplitLines action)
        {
            return false;
        }

        protected override bool IsFloatSampling(ActionSettingSplitLines action)
        {
            return action is ActionSettingSplitLines.Width or ActionSettingSplitLines.FirstLength or ActionSettingSplitLines.SecondLength or ActionSettingSplitLines.GenerationAngleDegrees;
        }

        protected override int GetActionID(ActionSettingSplitLines action) => (int)action;

        protected override int GetIntegerLimit(ActionSettingSplitLines action)
        {
            switch (action)
            {
                case ActionSettingSplitLines.Space:
                    // Space has no fixed bound and throws ArgumentException instead of returning a
                    // count.
                    throw new ArgumentException("This integer limit is dynamic", nameof(action));

                case ActionSettingSplitLines.SplitLineRotation:
                    return targetAngles.Length;

                case ActionSettingSplitLines.PatternDirection:
                    return 4;

                default:
                    // Settings without a case throw ArgumentOutOfRangeException carrying the
                    // setting value.
                    throw new ArgumentOutOfRangeException(nameof(action), action, null);
            }
        }
    }
}

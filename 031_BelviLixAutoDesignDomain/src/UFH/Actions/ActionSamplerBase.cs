/*
 * Turns normalized action values into typed samples and back again for one action enum T. Forward,
 * each action is routed by the abstract IsFloat/IsBool/IsInteger checks to a float, a boolean
 * (below 0.5) or an index from a cyclic mapping. The result is optionally written to
 * ActionSampleRecorder. In reverse, GetControlValues takes recorded samples, rebuilds one
 * normalized value per enum member with inverse mappings, and passes the vector to the reverse
 * translator. Integer limits used while sampling are remembered per action so the reverse mapping
 * uses the same range.
 */
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    public abstract class ActionSamplerBase<T> : IActionSampler<T, ActionType>, IActionSamplerCommon, IReverseSampler where T : struct, Enum
    {
        protected ActionSamplerBase(IActionTranslator<T> Translator)
        {
            ActionTranslator = Translator;
            // The translator must also implement IActionReverseTranslator<T>, otherwise this cast
            // throws and the sampler cannot be built.
            ActionReverseTranslator = (IActionReverseTranslator<T>)Translator;
        }
        public IActionTranslator Translator
        {
            get { return ActionTranslator; }
        }

        public abstract ActionType ActionType { get; }

        public IActionTranslator<T> ActionTranslator { get; }
        public IActionSampleRecorder ActionSampleRecorder { get; set; }
        public IActionReverseTranslator<T> ActionReverseTranslator { get; }

        /// <summary>
        /// The last limit used for each integer action, so ReverseSampleIndex inverts with the same
        /// range that SampleIndex used.
        /// </summary>
        private readonly Dictionary<T, int> lastIntegerLimits = new Dictionary<T, int>();

        public float SampleFloat(T action)
        {
            // Custom actions are also accepted here, because the SampleCustom methods build on
            // SampleFloat for their parts.
            if (IsFloatSampling(action) || IsCustomSampling(action))
            {
                float value = ActionTranslator.TranslateAction(action);
                ActionSampleRecorder?.RecordSample(GetActionID(action), action.ToString(), value);
                return value;
            }

            throw new InvalidOperationException("Action not for float sampling");
        }

        public bool SampleBoolean(T action)
        {
            if (IsBoolSampling(action) || IsCustomSampling(action))
            {
                bool value = SampleBool(ActionTranslator.TranslateAction(action));
                ActionSampleRecorder?.RecordSample(GetActionID(action), action.ToString(), value);
                return value;
            }

            throw new InvalidOperationException("Action not for boolean sampling");
        }

        public int SampleInteger(T action)
        {
            if (IsIntegerSampling(action) || IsCustomSampling(action))
            {
                int limit = GetIntegerLimit(action);
                // Recorded before sampling so a later reverse mapping of this action uses this
                // limit rather than a new GetIntegerLimit call.
                lastIntegerLimits[action] = limit;
                int value = SampleIndex(ActionTranslator.TranslateAction(action), limit);
                ActionSampleRecorder?.RecordSample(GetActionID(action), action.ToString(), value);
                return value;
            }

            throw new InvalidOperationException("Action not for integer sampling");
        }

        public int SampleInteger(T action, int limit)
        {
            if (IsIntegerSampling(action) || IsCustomSampling(action))
            {
                lastIntegerLimits[action] = limit;
                int value = SampleIndex(ActionTranslator.TranslateAction(action), limit);
                ActionSampleRecorder?.RecordSample(GetActionID(action), action.ToString(), value);
                return value;
            }

            throw new InvalidOperationException("Action not for integer sampling");
        }

        public TSample SampleCustom1<TSample>(T action1, Func<float, TSample> sampleFunc)
        {
            if (!IsCustomSampling(action1))
            {
                throw new InvalidOperationException("Action not for this kind of sampling");
            }

            // SampleFloat records the component as well, so the recorder gets two entries: one
            // under the action's ID and one under ID -1 for the custom result.
            var value = sampleFunc(SampleFloat(action1));
            ActionSampleRecorder?.RecordSample(-1, action1.ToString(), value);
            return value;
        }

        public TSample SampleCustom2<TSample>(T action1, T action2, Func<float, float, TSample> sampleFunc)
        {
            // No custom-sampling check is made here. Each argument must still be a float or custom
            // action, or SampleFloat throws.
            var value = sampleFunc(SampleFloat(action1), SampleFloat(action2));
            ActionSampleRecorder?.RecordSample(-1, action1.ToString() + " / " + action2.ToString(), value);
            return value;
        }

        public TSample SampleCustom3<TSample>(T action1, T action2, T action3, Func<float, float, float, TSample> sampleFunc)
        {
            var value = sampleFunc(SampleFloat(action1), SampleFloat(action2), SampleFloat(action3));
            ActionSampleRecorder?.RecordSample(-1, $"{action1.ToString()} / {action2.ToString()} / {action3.ToString()}", value);
            return value;
        }

        public TSample SampleCustom3<TSample>(T action1, T action2, T action3, int len, Func<float, float, int, TSample> sampleFunc)
        {
            // The third value is an index within len, and len is remembered for that action like
            // any explicit limit.
            var value = sampleFunc(SampleFloat(action1), SampleFloat(action2), SampleInteger(action3, len));
            ActionSampleRecorder?.RecordSample(-1, $"{action1.ToString()} / {action2.ToString()} / {action3.ToString()}", value);
            return value;
        }

        protected virtual bool IsCustomSampling(T action)
        {
            // By default an action counts as custom only when it is none of the three basic kinds.
            return !IsBoolSampling(action) && !IsFloatSampling(action) && !IsIntegerSampling(action);
        }
        protected abstract bool IsIntegerSampling(T action);
        protected abstract bool IsBoolSampling(T action);
        protected abstract bool IsUnevenBoolSampling(T action);
        protected abstract bool IsFloatSampling(T action);
        protected virtual bool SampleBool(float action)
        {
            // Values below 0.5 give true, and 0.5 or above gives false.
            return action < (0.5f);
        }

        protected abstract int GetActionID(T action);
        protected abstract int GetIntegerLimit(T action);
        public abstract float GetIndexedSampleValue(T action1, int index);

        protected virtual int SampleIndex(float action, int length)
        {
            const int cyclesPerLap = 10;
            // In effect the index is floor(action * 10 * length) mod length, so [0,1] wraps
            // through the range ten times. For length 4, action 0.33 gives 118.8 / 9 = 13.2, so 13
            // % 4 = 1.
            float val = action * 360f;
            float chunk = 360f / (cyclesPerLap * 1f * length);
            int ind = ((int)(val / chunk)) % length;

            // last round due to divide rounding error
            if (ind < 0)
            {
                // A negative action truncates toward zero and the modulo can go negative, so it is
                // lifted to 0.
                ind = 0;
            }
            if (ind >= length)
            {
                ind = length - 1;
            }

            return ind;
        }

        private float ReverseSampleBool(object value)
        {
            const float boolSampleTrue = 0.75f;
            const float boolSampleFalse = 0.25f;

            if (value is bool)
            {
                bool b = (bool)value;
                // false maps to 0.75 and true to 0.25, which SampleBool reads back as false and
                // true.
                return b == false ? boolSampleTrue : boolSampleFalse;
            }

            if (value is float)
            {
                float f = (float)value;
                // A float counts as true when nonzero, giving 0.25, and as false when zero, giving
                // 0.75.
                return Math.Abs(f) > float.Epsilon ? boolSampleFalse : boolSampleTrue;
            }

            // Return default value if neither bool nor float
            return boolSampleTrue;
        }

        private float ReverseSampleIndex(T action, object sampleVal)
        {
            int intValue;
            if (sampleVal is int intSampleVal)
            {
                intValue = intSampleVal;
            }
            else if (sampleVal is float floatSampleVal)
            {
                // A float sample is truncated to an integer index.
                intValue = (int)floatSampleVal;
            }
            else
            {
                throw new ArgumentException("sampleVal must be either int or float.");
            }

            int intSampleRange = lastIntegerLimits.TryGetValue(action, out int usedLimit) ? usedLimit : GetIntegerLimit(action);
            const int cyclesPerLap = 10;
            float chunk = 360f / (cyclesPerLap * 1f * intSampleRange);
            // Picks one of ten laps, (2 * index + 2) mod 10, so different indices land in
            // different parts of [0,1].
            float laps = (intValue * 2f) + 2f;
            while (laps >= cyclesPerLap)
            {
                laps -= cyclesPerLap;
            }
            // Equals (index + 0.5) / (10 * range) + laps / 10. For range 4 and index 1: laps 4,
            // value 0.0375 + 0.4 = 0.4375, and SampleIndex maps it back to floor(17.5) % 4 = 1.
            float floatval =
                (((intValue + 0.5f) * chunk) + (intSampleRange * chunk * laps)) / 360;

            if (floatval < 0) floatval = 0;
            if (floatval > 1f) floatval = 1f;

            return floatval;
        }

        private float ReverseSampleFloat(float sampleVal)
        {
            if (sampleVal < 0) sampleVal = 0;
            if (sampleVal > 1f) sampleVal = 1f;

            return sampleVal;
        }

        public List<float[]> GetControlValues(IEnvironmentSamples samples)
        {
            var allValues = new List<float[]>();

            // The reverse vector has one slot per enum member, in Enum.GetValues order. A null
            // samples argument yields an empty list.
            var actionList = Enum.GetValues<T>().ToList();
            samples?.GetSampleValues()
                .ForEach(sampleArray =>
                {
                    float[] actionValues = actionList
                        .Select(action =>
                        {
                            var sampleMatchList = sampleArray
                                .Where(sample => GetActionID(action) == sample.ID && action.ToString() == sample.Name)
                                .ToList();
                            if (sampleMatchList.Count > 0)
                            {
                                var sampleMatch = sampleMatchList[0];
                                return ReverseSample(action, sampleMatch.SampleValue);
                            }

                            // Actions with no recorded sample in this step get the neutral value
                            // 0.5.
                            return 0.5f;
                        }).ToArray();

                    // SetActions and ReverseTranslateAllSamples run once per step array, so the
                    // reverse translator's state changes with each element.
                    ActionReverseTranslator.SetActions(actionValues);
                    allValues.Add(ActionReverseTranslator.ReverseTranslateAllSamples());
                });

            return allValues;
        }

        private float ReverseSample(T action, object sample)
        {
            if (IsFloatSampling(action))
            {
                // The float cast unboxes, so the stored sample must be a boxed float.
                return ReverseSampleFloat((float)(sample));
            }
            if (IsBoolSampling(action))
            {
                return ReverseSampleBool(sample);
            }
            if (IsIntegerSampling(action))
            {
                return ReverseSampleIndex(action, sample);
            }
            if (IsCustomSampling(action))
            {
                // Reached only for actions that are none of the three basic kinds, so matched
                // custom samples make GetControlValues throw.
                throw new InvalidOperationException("Custom sampled action reversing not supported");
            }

            throw new InvalidOperationException("Action not for reverse sampling");
        }
    }


}

using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    /// <summary>
    /// Base for the layout samplers: turns translated action values in 0..1 into bools, indices and
    /// floats, records them, and can reverse recorded samples back to action values.
    /// </summary>
    public abstract class ActionSamplerBase<T> : IActionSampler<T, Enums.ActionType>, IActionSamplerCommon, IReverseSampler where T : struct, Enum
    {
        protected ActionSamplerBase(IActionTranslator<T> Translator)
        {
            ActionTranslator = Translator;
            ActionReverseTranslator = (IActionReverseTranslator<T>)Translator;
        }

        public abstract Enums.ActionType ActionType { get; }

        //Represent the common IActionSamplerCommon Interface
        public IActionTranslator Translator => ActionTranslator;

        //Represent the generic IActionSampler Interface
        public IActionTranslator<T> ActionTranslator { get; }
        public IActionSampleRecorder ActionSampleRecorder { get; set; }
        public IActionReverseTranslator<T> ActionReverseTranslator { get; }

        //Represent the reverse sampling fonctionality

        public abstract float GetIndexedSampleValue(T action1, int index);

        /// <summary>
        /// Rebuilds one normalized action array per recorded step. An action with no matching
        /// sample (same ID and name) gets 0.5, which SampleBool reads as false. Null samples give
        /// an empty list.
        /// </summary>
        public List<float[]> GetControlValues(IEnvironmentSamples samples)
        {
            List<T> actionList = Enum.GetValues<T>().ToList();
            // The allValues list contains the sample value for all steps ...
            List<float[]> allValues = new List<float[]>();

            // ... for each step we iterate over the samples with the intention of finding the sample that matches our current subject T (action)
            samples?.GetSampleValues().ForEach((sampleArray) =>
            {
                float[] step = actionList.Select(action =>
                {
                    var actionSample = sampleArray.Where(sample => GetActionID(action) == sample.ID && action.ToString() == sample.Name).ToList();
                    if (actionSample.Count > 0)
                    {
                        var sample = actionSample[0];
                        // Only the first sample matching the action's ID and name is used; later
                        // duplicates are ignored.
                        return ReverseSample(action, sample.SampleValue);
                    }

                    return 0.5f;
                }).ToArray();

                // Values are given to the reverse translator in enum order, so the array layout
                // follows the enum declaration.
                ActionReverseTranslator.SetActions(step);
                allValues.Add(ActionReverseTranslator.ReverseTranslateAllSamples());
            });

            return allValues;
        }

        //Implement IActionSampler interface, mandatory methods

        public float SampleFloat(T action)
        {
            if (IsFloatSampling(action) || IsCustomSampling(action))
            {
                float sample = ActionTranslator.TranslateAction(action);
                ActionSampleRecorder?.RecordSample(GetActionID(action), action.ToString(), sample);
                return sample;
            }
            else throw new InvalidOperationException("Action not for float sampling");
        }

        public bool SampleBoolean(T action)
        {
            if (IsBoolSampling(action) || IsCustomSampling(action))
            {
                bool sample = SampleBool(ActionTranslator.TranslateAction(action));
                ActionSampleRecorder?.RecordSample(GetActionID(action), action.ToString(), sample);
                return sample;
            }
            else throw new InvalidOperationException("Action not for boolean sampling");
        }

        public int SampleInteger(T action)
        {
            if (IsIntegerSampling(action) || IsCustomSampling(action))
            {
                int integerLimit = GetIntegerLimit(action);
                int sample = SampleIndex(ActionTranslator.TranslateAction(action), integerLimit);
                ActionSampleRecorder?.RecordSample(GetActionID(action), action.ToString(), sample);
                return sample;
            }
            else throw new InvalidOperationException("Action not for integer sampling");
        }

        public int SampleInteger(T action, int limit)
        {
            if (IsIntegerSampling(action) || IsCustomSampling(action))
            {
                int sample = SampleIndex(ActionTranslator.TranslateAction(action), limit);
                ActionSampleRecorder?.RecordSample(GetActionID(action), action.ToString(), sample);
                return sample;
            }
            else throw new InvalidOperationException("Action not for integer sampling");
        }

        public TSample SampleCustom1<TSample>(T action1, Func<float, TSample> sampleFunc)
        {
            // Only SampleCustom1 checks for a custom action; the other custom helpers go straight
            // to SampleFloat.
            if (!IsCustomSampling(action1)) throw new InvalidOperationException("Action not for this kind of sampling");

            var sample = sampleFunc(SampleFloat(action1));
            // Custom samples are recorded with ID -1 and so are never matched when reversing,
            // besides the inner float samples recorded by SampleFloat.
            ActionSampleRecorder?.RecordSample(-1, action1.ToString(), sample);
            return sample;
        }

        public TSample SampleCustom2<TSample>(T action1, T action2, Func<float, float, TSample> sampleFunc)
        {
            var sample = sampleFunc(SampleFloat(action1), SampleFloat(action2));
            ActionSampleRecorder?.RecordSample(-1, action1.ToString() + " / " + action2.ToString(), sample);
            return sample;
        }

        public TSample SampleCustom3<TSample>(T action1, T action2, T action3, Func<float, float, float, TSample> sampleFunc)
        {
            var sample = sampleFunc(SampleFloat(action1), SampleFloat(action2), SampleFloat(action3));
            ActionSampleRecorder?.RecordSample(-1, $"{action1.ToString()} / {action2.ToString()} / {action3.ToString()}", sample);
            return sample;
        }

        public TSample SampleCustom3<TSample>(T action1, T action2, T action3, int len, Func<float, float, int, TSample> sampleFunc)
        {
            var sample = sampleFunc(SampleFloat(action1), SampleFloat(action2), SampleInteger(action3, len));
            ActionSampleRecorder?.RecordSample(-1, $"{action1.ToString()} / {action2.ToString()} / {action3.ToString()}", sample);
            return sample;
        }

        //Represent the generic IActionSampler interface primitive methods need to be implemented by inherited classes

        protected abstract bool IsIntegerSampling(T action);
        protected abstract bool IsBoolSampling(T action);
        protected abstract bool IsUnevenBoolSampling(T action);
        protected abstract bool IsFloatSampling(T action);
        protected abstract int GetActionID(T action);
        protected abstract int GetIntegerLimit(T action);

        //Override generic IActionSampler interface primitive methods
        protected virtual bool IsCustomSampling(T action)
        {
            // If the action is not any of the actions defined for sampling then it is considered a Custom sampled action.
            // We know what to set (because we know the action) and how the action is sampled but we don't know how the sampling value translates to an action
            // so we use the helper methods with generic number of arguments and a translation function.
            return !(IsBoolSampling(action) || IsFloatSampling(action) || IsIntegerSampling(action));
        }

        /// <summary>
        /// Values below 0.5 are true, so 0.5 and above are false.
        /// </summary>
        protected virtual bool SampleBool(float action) => action < 0.5f;

        /// <summary>
        /// Splits the circle into coeff times length arcs and wraps the arc number by length, so
        /// the index is floor(action * 10 * length) mod length. Example: length 4 gives arcs of 9
        /// degrees; 0.3 gives 108 degrees, arc 12, index 0.
        /// </summary>
        protected virtual int SampleIndex(float action, int length)
        {
            float coeff = 10;

            float val_circle = action * 360;

            // Because the value is measured in the range 0...1 we have to mutliply by 360 to convert it to 360 degrees
            float arc_length = 360.0f / (coeff * 1.0f * length);

            // We calculate the index in which arc the current value resides
            int val_arc_num = (int)(val_circle / arc_length) % length;

            // Limit the range of the index
            if (val_arc_num < 0) val_arc_num = 0;
            // Negative actions give a negative remainder, which is clamped to 0 here.
            if (val_arc_num >= length) val_arc_num = length - 1;

            return val_arc_num;
        }

        //Method: ReverseSample converts from an action to a sample type
        //    bool action - > translate to bool sample -> translate to float sample 
        //    float action -> translate to float sample 
        //    int(enum) action -> translate to int sample -> translate to float sample
        private float ReverseSampleBool(object value)
        {
            // These values sit on each side of the 0.5 threshold of SampleBool, so true maps back
            // to true and false to false.
            var falseSample = 0.75f;
            var trueSample = 0.25f;

            if (value is bool boolval) return !boolval ? falseSample : trueSample;
            // A float counts as true when it is not zero.
            if (value is float floatval) return System.Math.Abs(floatval) > float.Epsilon ? trueSample : falseSample;

            //Fallback if value is not bool (shouldn't happen)
            return falseSample;
        }

        private float ReverseSampleIndex(T action, object sampleVal)
        {
            int sample;
            // A float sample is truncated toward zero to an index.
            if (sampleVal is int intVal) sample = intVal;
            else if (sampleVal is float floatVal) sample = (int)floatVal;
            else throw new ArgumentException("sampleVal must be either int or float.");
            
            int integerLimit = GetIntegerLimit(action);

            float coeff = 10;
            float arc_length = 360.0f / (coeff * 1.0f * integerLimit);

            // Chooses which repeat of the index across the circle to land in, kept below coeff;
            // the result always maps back to the same index.
            float val_arc_num = 2 * sample + 2;

            while (val_arc_num >= coeff)
            {
                val_arc_num = val_arc_num - coeff;
            }

            // Places the value in the middle of the index's arc. Example: index 1, limit 4: arc 9,
            // repeat 4, (1.5 * 9 + 4 * 9 * 4) / 360 = 0.4375, which SampleIndex turns back into 1.
            float action_val = ((sample + 0.5f) * arc_length + integerLimit * arc_length * val_arc_num) / 360;

            if (action_val < 0.0f) action_val = 0.0f;
            if (action_val > 1.0f) action_val = 1.0f;

            return action_val;

        }

        private float ReverseSampleFloat(float sampleVal)
        {
            if (sampleVal < 0.0f) sampleVal = 0.0f;
            if (sampleVal > 1.0f) sampleVal = 1.0f;
            return sampleVal;
        }

        private float ReverseSample(T action, object sample)
        {
            // Order matters: float, then bool, then integer, so an action reporting more than one
            // kind is reversed as the first match.
            if (IsFloatSampling(action)) return ReverseSampleFloat((float)sample);
            if (IsBoolSampling(action)) return ReverseSampleBool(sample);
            if (IsIntegerSampling(action)) return ReverseSampleIndex(action, sample);
            // Custom samples combine several actions through a function and cannot be reversed;
            // only the inner float samples of a custom action are reversed, others give 0.5.
            if (IsCustomSampling(action)) return sample is float customFloat ? ReverseSampleFloat(customFloat) : 0.5f;

            throw new InvalidOperationException("Action not for reverse sampling");
        }
    }
}

/*
 * Rebuilds per-step environment samples for an action enum from a flat mixed model output. The
 * output puts all classification values for every step first, followed by the remaining values in
 * step order. Subclasses choose the step count, the number of classification actions and which
 * actions are classification. Each produced sample carries the action's enum index as ID and its
 * name.
 */
using BelviLix.AutoDesign.Engine.Common.Models.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    internal abstract class ActionSettingMapper<T> : ISampleMapper where T : struct, Enum
    {
        private readonly List<T> _actionList;

        public ActionSettingMapper()
        {
            _actionList = Enum.GetValues<T>().ToList();
        }

        protected abstract int StepCount { get; }
        protected abstract int ClassificationCount { get; }
        protected abstract bool IsClassification(T action);

        public IEnvironmentSamples MapFromMixedModelOutput(float[] modelOutput)
        {
            if (modelOutput == null || modelOutput.Length == 0)
            {
                return null;
            }

            // Null, empty or wrong-sized output yields null rather than a partial result. The size
            // must be exactly StepCount * number of enum members.
            if (modelOutput.Length != StepCount * _actionList.Count)
            {
                return null;
            }

            List<float[]> samples = new List<float[]>();
            int actionCount = _actionList.Count;

            int classIndex = 0;
            int clLength = GetClassificationChunkLength();
            // Non-classification values start right after the classification block. With 2 steps,
            // 3 actions and only action 0 classified, step 0 reads out[0], out[2], out[3] and step
            // 1 reads out[1], out[4], out[5].
            int floatIndex = clLength;
            for (int i = 0; i < StepCount; i++)
            {
                samples.Add(new float[actionCount]);
                for (int a = 0; a < actionCount; a++)
                {
                    if (IsClassification(_actionList[a]))
                    {
                        // These bounds checks leave a slot at 0 if the subclass's
                        // ClassificationCount disagrees with how many actions IsClassification
                        // selects.
                        if (classIndex < modelOutput.Length)
                            samples[i][a] = modelOutput[classIndex++];
                    }
                    else
                    {
                        if (floatIndex < modelOutput.Length)
                            samples[i][a] = modelOutput[floatIndex++];
                    }
                }
            }

            return new EnvironmentSamples(
                samples.Select(sa =>
                    sa.Select((f, _id) =>
                        new EnvironmentControlSample(_id, f, _actionList[_id].ToString()))
                        .Cast<IEnvironmentControlSample>()
                    .ToArray())
                .ToList());
        }

        /// <summary>
        /// Returns the same classification mask for every step, one bool per enum member in
        /// Enum.GetValues order.
        /// </summary>
        public List<bool[]> IsClassificationData()
        {
            var ret = new List<bool[]>();
            for (int i = 0; i < StepCount; i++)
            {
                var arr = new bool[_actionList.Count];
                for (int a = 0; a < _actionList.Count; a++)
                {
                    if (IsClassification(_actionList[a]))
                    {
                        arr[a] = true;
                    }
                }
                ret.Add(arr);
            }

            return ret;
        }

        private int GetClassificationChunkLength()
        {
            return ClassificationCount * StepCount;
        }

        private bool IsMixedModelOutputValid(float[] modelOutput)
        {
            return modelOutput.Length % _actionList.Count == 0;
        }
    }
}

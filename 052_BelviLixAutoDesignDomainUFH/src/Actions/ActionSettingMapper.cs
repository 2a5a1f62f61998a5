/*
 * Turns one flat model output vector into per-step environment samples, with one sample for each
 * member of the enum T, in declaration order. The vector holds all classification values first,
 * ClassificationCount times StepCount of them, followed by the regression values. Walking the
 * actions of each step in enum order, a classification action takes the next value from the front
 * chunk and any other action takes the next value after it. Subclasses supply StepCount,
 * ClassificationCount and IsClassification; IsClassificationData builds the same per-step mask
 * from IsClassification.
 */
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Engine.Common.Models.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    internal abstract class ActionSettingMapper<T> : ISampleMapper where T : struct, System.Enum
    {
        private readonly List<T> _actionList;

        protected abstract int StepCount { get; }
        protected abstract int ClassificationCount { get; }

        public ActionSettingMapper()
        {
            _actionList = System.Enum.GetValues<T>().ToList();
        }

        protected abstract bool IsClassification(T action);

        public IEnvironmentSamples MapFromMixedModelOutput(float[] modelOutput)
        {
            if (modelOutput == null || modelOutput.Length == 0) return null;

            // The length must equal StepCount times the number of enum members, otherwise null.
            // Example: 5 actions with 1 classification, StepCount 1 and ClassificationCount 1
            // gives classification index 0, and regression indexes 1 to 4.
            if (modelOutput.Length != StepCount * _actionList.Count) return null;

            var envSamples = new List<float[]>();

            var numOfActionsPerStep = _actionList.Count;
            int classificationIndex = 0;
            int regressionIndex = GetClassificationChunkLength();

            for (int step = 0; step < StepCount; step++)
            {
                envSamples.Add(new float[numOfActionsPerStep]);

                for (int actionIndex = 0; actionIndex < numOfActionsPerStep; actionIndex++)
                {
                    if (IsClassification(_actionList[actionIndex]))
                    {
                        // When a cursor runs past the end of the vector, the slot keeps its
                        // default 0.
                        if (classificationIndex < modelOutput.Length)
                            envSamples[step][actionIndex] = modelOutput[classificationIndex++];
                    }
                    else
                    {
                        if (regressionIndex < modelOutput.Length)
                            envSamples[step][actionIndex] = modelOutput[regressionIndex++];
                    }
                }
            }

            // Each sample's ID is the action's position in enum order, and its Name is the enum
            // member's ToString.
            return new EnvironmentSamples(envSamples.Select(sa => sa.Select((f, _id) => new EnvironmentControlSample(_id, f, _actionList[_id].ToString()))
                        .Cast<IEnvironmentControlSample>().ToArray()).ToList());
        }

        public List<bool[]> IsClassificationData()
        {
            var classificationData = new List<bool[]>();

            for (int step = 0; step < StepCount; step++)
            {
                var classificationArray = new bool[_actionList.Count];
                for (int i = 0; i < _actionList.Count; i++)
                {
                    if (IsClassification(_actionList[i]))
                    {
                        classificationArray[i] = true;
                    }
                }
                classificationData.Add(classificationArray);
            }

            return classificationData;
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

/*
 * Keeps, per environment id, the lowest-cost control values reported so far, and answers requests
 * for control values in a fixed order of precedence. That order is a stored best, then custom
 * controls set for that exact id, then custom samples looked up by id prefix, then a model
 * prediction. Samples and predictions both become control values through a mapper from
 * SampleMapperFactory followed by ReverseSampler, so both properties must be set before those
 * paths return anything. The prediction model is loaded on first need and tried again on later
 * calls until loading succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;

namespace BelviLix.AutoDesign.Engine.V2.Services.Internal
{
    public class ControlsValueProvider : IControlsValueProvider
    {
        private readonly IEnvironmentDataProvider _environmentDataProvider;
        private readonly IMPCPredictionService _domainMLPredictionService;
        /// <summary>
        /// Per environment, this holds the best controls as mutable lists and their cost wrapped in
        /// a one-element list. The list lets the cost be overwritten in place even though the tuple
        /// itself is a value stored in the dictionary.
        /// </summary>
        private readonly Dictionary<string, (List<List<float>>, List<double>)> _controlValues = new();
        private readonly Dictionary<string, List<float[]>> _customControls = new();
        /// <summary>
        /// The outer key is the id prefix before the first underscore, and the inner keys are
        /// matched as substrings of the full id.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, float[]>> _customSamples = new();
        /// <summary>
        /// Stays false after a failed load, so InitML is attempted again on the next prediction
        /// request.
        /// </summary>
        private bool _mlInitialized = false;

        /// <summary>
        /// Passed as the action name to SampleMapperFactory.Create, both for custom samples and for
        /// predictions.
        /// </summary>
        public string ActionNameMapper { get; set; } = "";

        public ControlsValueProvider(IEnvironmentDataProvider dataProvider, IMPCPredictionService predictionService)
        {
            _environmentDataProvider = dataProvider;
            _domainMLPredictionService = predictionService;
        }

        public IReverseSampler ReverseSampler { get; set; }
        public ISampleMapperFactory SampleMapperFactory { get; set; }

        /// <summary>
        /// Values are stored only when no entry exists yet or the new cost is lower than or equal
        /// to the stored one.
        /// </summary>
        public void SaveIfBestControlValues(string envId, List<float[]> values, double cost)
        {
            AddOrUpdateControlValues(envId, values, cost);
        }

        public List<float[]> GetBestControlValues(string envId)
        {
            // A stored best always wins; custom and predicted values are consulted only when none
            // has been saved or it has been reset.
            if (!_controlValues.ContainsKey(envId))
            {
                var customValues = GetCustomControlValues(envId);

                /*
                 * Custom control values may contain only empty arrays; in that case the
                 * predicted control values are used instead.
                 */
                if (customValues.Any(array => array.Length > 0))
                {
                    return customValues;
                }

                return GetPredictedControlValues(envId);
            }

            // Fresh arrays are returned, so callers that change them do not alter the stored best.
            return _controlValues[envId].Item1.Select(v => v.ToArray()).ToList();
        }

        public void ResetBestControlValues(string id)
        {
            // Afterwards GetBestControlValues falls back to custom or predicted values, and the
            // next save is stored whatever its cost.
            if (_controlValues.ContainsKey(id))
            {
                _controlValues.Remove(id);
            }
        }

        public void SetCustomControlValues(string envId, List<float[]> controls)
        {
            // The list is stored without copying, and this same instance is later returned by
            // GetBestControlValues.
            _customControls[envId] = controls;
        }

        public void ClearCustomControlValues(string envId)
        {
            _customControls.Remove(envId);
        }

        public void SetCustomSampleValues(string envId, Dictionary<string, float[]> samples)
        {
            _customSamples[envId] = samples;
        }

        public void ClearCustomSampleValues(string envId)
        {
            if (_customSamples.ContainsKey(envId))
            {
                _customSamples.Remove(envId);
            }
        }

        private List<float[]> GetCustomControlValues(string envId)
        {
            // Custom controls for the exact id take precedence over samples even when they hold
            // only empty arrays. In that case the caller moves on to prediction, and samples are
            // never consulted.
            if (HasCustomControlValues(envId))
            {
                return GetCustomControlValuesInternal(envId);
            }

            // No custom controls, try custom samples.
            var result = GetCustomSampleValuesInternal(envId);
            if (result != null)
            {
                return ConvertSamplesIntoControlValues(ActionNameMapper, result);
            }

            // fall back to default case
            return new List<float[]>();
        }

        private bool HasCustomControlValues(string envId)
        {
            return _customControls.ContainsKey(envId);
        }

        private List<float[]> GetPredictedControlValues(string envId)
        {
            if (_mlInitialized == false)
            {
                InitML();
            }

            if (_mlInitialized == true)
            {
                // The environment's features feed the model, and its raw output is then converted
                // the same way as custom samples.
                float[] mlData = _environmentDataProvider.GetFeaturesData(envId);
                float[] prediction = _domainMLPredictionService.GetPrediction(mlData);

                var result = ConvertSamplesIntoControlValues(ActionNameMapper, prediction);

                return result;
            }
            else
            {
                // With no loaded model an empty list comes back, and GetBestControlValues returns
                // it as is.
                return new List<float[]>();
            }

        }

        private List<float[]> ConvertSamplesIntoControlValues(string ActionName, float[] samples)
        {
            if (samples == null)
            {
                return new List<float[]>();
            }

            // A new mapper is created for each conversion, from the action name and the sample
            // count.
            var mapper = SampleMapperFactory?.Create(ActionName, samples.Length);
            var reverseSampler = ReverseSampler;

            // If either dependency is missing, an empty list is returned instead of an exception
            // being thrown.
            if (mapper == null || reverseSampler == null)
            {
                return new List<float[]>();
            }

            var mappedSamples = mapper.MapFromMixedModelOutput(samples);
            return reverseSampler.GetControlValues(mappedSamples);
        }

        private float[] GetCustomSampleValuesInternal(string id)
        {
            // For id pump_a_2 the prefix pump selects the inner dictionary, and a key a matches
            // because the id contains it. Keys are tried in the dictionary's enumeration order and
            // the first match wins, so the outcome for overlapping keys such as a and a_2 depends
            // on that order.
            var controlName = id.Split('_')[0];

            if (!_customSamples.ContainsKey(controlName))
            {
                return null;
            }

            for (int i = 0; i < _customSamples[controlName].Keys.Count; i++)
            {
                var keyName = _customSamples[controlName].Keys.ToList()[i];
                if (id.Contains(keyName))
                {
                    return _customSamples[controlName][keyName];
                }
            }

            return null;
        }

        private List<float[]> GetCustomControlValuesInternal(string envId)
        {
            if (!_customControls.ContainsKey(envId))
            {
                // Reached only through GetCustomControlValues, which checks HasCustomControlValues
                // first.
                throw new InvalidOperationException("No custom controls available for " + envId);
            }

            return _customControls[envId];
        }

        private void AddOrUpdateControlValues(string envId, List<float[]> values, double cost)
        {
            if (_controlValues.ContainsKey(envId))
            {
                // With a stored cost of 5.0, a new cost of 5.0 or 4.2 replaces both the values and
                // the cost, while 6.0 is ignored.
                var storedCost = _controlValues[envId].Item2[0];
                if (storedCost >= cost)
                {
                    _controlValues[envId].Item2[0] = cost;
                    for (int i = 0; i < values.Count; i++)
                    {
                        for (int j = 0; j < values[i].Length; j++)
                        {
                            // Values are copied element by element into the existing lists, so the
                            // shape of the stored lists comes from the first saved set.
                            _controlValues[envId].Item1[i][j] = values[i][j];
                        }
                    }
                }
            }
            else
            {
                // A deep copy keeps later changes to the caller's arrays from affecting the stored
                // best.
                var controls = new List<List<float>>();
                for (int i = 0; i < values.Count; i++)
                {
                    controls.Add(new List<float>());
                    for (int j = 0; j < values[i].Length; j++)
                    {
                        controls[i].Add(values[i][j]);
                    }
                }
                _controlValues.Add(envId, (controls, new List<double> { cost }));
            }
        }

        private void InitML()
        {
            // Without both conversion dependencies a prediction could not be turned into controls,
            // so the model is not loaded.
            if (ReverseSampler == null)
            {
                return;
            }
            if (SampleMapperFactory == null)
            {
                return;
            }

            // A null prediction service counts as a failed load.
            _mlInitialized = _domainMLPredictionService?.LoadModel() ?? false;
        }
    }
}

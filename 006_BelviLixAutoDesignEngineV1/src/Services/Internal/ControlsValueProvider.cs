/*
 * Keeps the lowest-cost control values saved so far for each environment id, and answers requests
 * for control values from that store first, then from custom controls or samples set by the
 * caller, then from a model prediction. Saved values are overwritten only when a new cost is no
 * higher than the stored one. Custom samples and predictions are flat float arrays. They become
 * control values by passing through a mapper made by SampleMapperFactory and then through
 * ReverseSampler, so both properties must be set first. The model loads on the first prediction
 * request.
 */
using BelviLix.AutoDesign.Engine.Interfaces.MPC;

namespace BelviLix.AutoDesign.Engine.V1.Services.Internal
{
    public class ControlsValueProvider : IControlsValueProvider
    {
        private readonly IEnvironmentDataProvider _environmentDataProvider;
        private readonly IMPCPredictionService _domainMLPredictionService;
    
        //envId, list of control values and cost
        private readonly Dictionary<string, (List<List<float>>, List<double>)> _controlValues = new();
        /// <summary>
        /// Keyed by environment id; a stored entry wins over custom samples in
        /// GetCustomControlValues even if its arrays are empty.
        /// </summary>
        private readonly Dictionary<string, List<float[]>> _customControls = new();
        /// <summary>
        /// Outer key is an action name, the part of an id before the first '_'; inner keys are
        /// matched against the full id by substring, not equality.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, float[]>> _customSamples = new();
        /// <summary>
        /// Stays false while loading has not succeeded, so GetPredictedControlValues retries InitML
        /// on every call until it does.
        /// </summary>
        private bool _mlInitialized;
        /// <summary>
        /// Passed to SampleMapperFactory.Create as the action name for both custom samples and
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

        public void SaveIfBestControlValues(string envId, List<float[]> values, double cost)
        {
            AddOrUpdateControlValues(envId, values, cost);
        }
        /// <summary>
        /// Custom controls count only if at least one array is non-empty: a custom list that is
        /// empty or holds only empty arrays falls through to prediction.
        /// </summary>
        public List<float[]> GetBestControlValues(string envId)
        {
            if (!_controlValues.ContainsKey(envId))
            {
                var customCtrlVals = GetCustomControlValues(envId);

                if (customCtrlVals.Any(array => array.Length != 0))
                {
                    return customCtrlVals;
                }

                return GetPredictedControlValues(envId);
            }
            else
            {
                // Copies each stored row into a new array, so callers cannot change the saved best
                // values through the result.
                var ctrlVals = _controlValues[envId].Item1.Select(v => v.ToArray()).ToList();
            
                return ctrlVals;
            }
        
        }

        public void ResetBestControlValues(string id)
        {
            if (_controlValues.ContainsKey(id))
            {
                _controlValues.Remove(id);
            }
        }

        public void SetCustomControlValues(string envId, List<float[]> controls)
        {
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
            _customSamples.Remove(envId);
        }

        private List<float[]> GetCustomControlValues(string envId)
        {
            if (HasCustomControlValues(envId))
            {
                return GetCustomControlValuesInternal(envId);
            }
        
            // If the any action concerned by MPC has custom values, we automatically compute the controls
            var samples = GetCustomSampleValuesInternal(envId);
            if (samples != null)
            {
                return ConvertSamplesIntoControlValues(ActionNameMapper, samples);
            }

            return new List<float[]>();
        }
    
        private bool HasCustomControlValues(string envId) => _customControls.ContainsKey(envId);
    
        /// <summary>
        /// Returns an empty list when the sampler or mapper factory is unset, when LoadModel
        /// returns false, or when the prediction service is null.
        /// </summary>
        private List<float[]> GetPredictedControlValues(string envId)
        {
            if(!_mlInitialized)
                InitML();

            if (_mlInitialized)
            {
                // Features come from the environment data provider and go straight into the model;
                // the flat output is then mapped like custom samples.
                var features = _environmentDataProvider.GetFeaturesData(envId);
                var acSamples = _domainMLPredictionService.GetPrediction(features);
                return ConvertSamplesIntoControlValues(ActionNameMapper, acSamples);
            }
            
            return new List<float[]>();
        }

        private List<float[]> ConvertSamplesIntoControlValues(string ActionName, float[] samples)
        {
            if (samples == null)
            {
                return new List<float[]>();
            }

            // The mapper is chosen by action name and sample count, so arrays of different lengths
            // may get different mappers or none.
            var sampleMapper = SampleMapperFactory?.Create(ActionName, samples.Length);
            var reverseSampler = ReverseSampler;

            if (sampleMapper != null && reverseSampler != null)
            {
                // Converts the mixed model output into per-environment samples, which the reverse
                // sampler then turns into one control array per control.
                var environmentSamples = sampleMapper.MapFromMixedModelOutput(samples);
                var controlValues = reverseSampler.GetControlValues(environmentSamples);
                return controlValues;
            }


            return new List<float[]>();
        }
    
        // IMPORTANT: id computed in ensureIdChanged use '_' as an separator between name and env size. Be wary of any change
        private float[] GetCustomSampleValuesInternal(string id)
        {
            // For id "Pipe_12", "Pipe" selects the outer entry; an inner key "12" or "Pipe"
            // matches because it is contained in "Pipe_12". The first matching key in dictionary
            // order wins, and null means no match.
            var actionName = id.Split('_')[0];

            if (!_customSamples.ContainsKey(actionName))
                return null;

            for (int i = 0; i < _customSamples[actionName].Keys.Count; i++)
            {
                var key = _customSamples[actionName].Keys.ToList()[i];
                if (id.Contains(key))
                    return _customSamples[actionName][key];
            }

            return null;
        }
    
        private List<float[]> GetCustomControlValuesInternal(string envId)
        {
            if (!_customControls.ContainsKey(envId))
            {
                throw new InvalidOperationException($"No custom controls available for {envId}");
            }

            return _customControls[envId];
        }
    
        private void AddOrUpdateControlValues(string envId, List<float[]> values, double cost)
        {
            if (_controlValues.ContainsKey(envId))
            {
                // Item2 always holds exactly one cost at index 0. Ties replace too: stored cost 5
                // and new cost 5 overwrite the values.
                if (_controlValues[envId].Item2[0] >= cost)
                {
                    _controlValues[envId].Item2[0] = cost;
                    // Copies values element by element into the existing inner lists instead of
                    // replacing them, so the shapes of the first saved values stay in place.
                    for (var i = 0; i < values.Count; i++)
                    {
                        for (var j = 0; j < values[i].Length; j++)
                        {
                            _controlValues[envId].Item1[i][j] = values[i][j];
                        }
                    }
                }
            }
            else
            {
                // The first save for an id copies the arrays into new lists, so later changes to
                // the caller's arrays do not affect the stored entry.
                var castedValues = new List<List<float>>();

                for (var i = 0; i < values.Count; i++)
                {
                    castedValues.Add(new List<float>());

                    for (var j = 0; j < values[i].Length; j++)
                    {
                        castedValues[i].Add(values[i][j]);
                    }
                }

                _controlValues.Add(envId, (castedValues, new List<double>() { cost }));
            }
        }

        private void InitML()
        {
            if (ReverseSampler == null)
                return;
            
            if (SampleMapperFactory == null)
                return;
            
            // A null prediction service leaves the flag false rather than throwing.
            _mlInitialized = _domainMLPredictionService?.LoadModel() ?? false;
        }
    }
}

/*
 * Declares control storage keyed by environment id: a candidate is offered with its cost as the
 * best values, read back, reset, or overridden by custom controls or samples, which have the same
 * shapes as the MPC adapter's initial controls and samples.
 */
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Stores and provides the best known control values per environment.
    /// </summary>
    public interface IControlsValueProvider
    {
        string ActionNameMapper { get; set; }
        IReverseSampler ReverseSampler { get; set; }
        ISampleMapperFactory SampleMapperFactory { get; set; }
        void SaveIfBestControlValues(string envId, List<float[]> values, double cost);
        List<float[]> GetBestControlValues(string envId);
        void ResetBestControlValues(string id);
        void SetCustomControlValues(string envId, List<float[]> controls);
        void SetCustomSampleValues(string envId, Dictionary<string, float[]> samples);
    }
}

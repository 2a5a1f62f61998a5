/*
 * Collects named control samples, each with an integer ID, and returns them as environment control
 * samples.
 */
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Common.Models.MPC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Domain.Common.Models
{
    public class ActionSampleRecorder : IActionSampleRecorder
    {
        #region Private fields

        private readonly Dictionary<string, (int, object)> _samples = new Dictionary<string, (int, object)>();

        #endregion
        
        #region Public methods

        public void RecordSample(int ID, string name, object sampleValue)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException(nameof(name));
            }

            if (sampleValue == null)
            {
                throw new ArgumentNullException(nameof(sampleValue));
            }
            
            // Recording a name that already exists replaces its ID and value, so at most one
            // sample is kept per name.
            _samples[name] = (ID, sampleValue);
        }

        public IEnvironmentControlSample[] GetRecordedSamples()
        {
            // Builds one EnvironmentControlSample per name, passing the ID, value and name; the
            // array follows the dictionary's enumeration order.
            return _samples.Select(kvp => new EnvironmentControlSample(kvp.Value.Item1, kvp.Value.Item2, kvp.Key))
                .Cast<IEnvironmentControlSample>()
                .ToArray();
        }
        
        #endregion
        
    }
}

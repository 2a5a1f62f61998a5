/*
 * Stores named action samples, keeping only the latest ID and value for each name. On request, it
 * turns them into an array of environment-control sample objects.
 */
using BelviLix.AutoDesign.Engine.Common.Models.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Domain.Models
{
    internal class ActionSampleRecorder : IActionSampleRecorder
    {
        private readonly Dictionary<string, (int, object)> _samples = new Dictionary<string, (int, object)>();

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

            // A repeated name overwrites the earlier ID and value, so each name yields at most one
            // sample.
            _samples[name] = (ID, sampleValue);
        }

        /// <summary>
        /// Builds a fresh array on each call, in the dictionary's enumeration order.
        /// </summary>
        public IEnvironmentControlSample[] GetRecordedSamples() => _samples.Select(kvp => new EnvironmentControlSample(kvp.Value.Item1, kvp.Value.Item2, kvp.Key)).Cast<IEnvironmentControlSample>().ToArray();
    }
}

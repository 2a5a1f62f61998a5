/*
 * Plain settable implementation of IManufacturerFeatureUpdateMessage with no logic; AddedFeatures,
 * RemovedFeatures and Creator stay null until set, and both Guids default to Guid.Empty.
 */
using System;
using System.Collections.Generic;
using DalneNex.Common.Messaging.Interfaces;

namespace DalneNex.Common.Messaging
{
    public class ManufacturerFeatureUpdateMessage : IManufacturerFeatureUpdateMessage
    {
        public Guid ManufacturerReference { get; set; }
        public IEnumerable<string> AddedFeatures { get; set; }
        public IEnumerable<string> RemovedFeatures { get; set; }
        public string Creator { get; set; }
        public Guid SignalRClientId { get; set; }
    }
}

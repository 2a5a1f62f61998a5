/*
 * Read-write feature change for one manufacturer: added and removed feature names as separate
 * sequences, plus creator and SignalR client id.
 */
using System;
using System.Collections.Generic;

namespace DalneNex.Common.Messaging.Interfaces
{
    public interface IManufacturerFeatureUpdateMessage
    {
        Guid ManufacturerReference { get; set; }
        IEnumerable<string> AddedFeatures { get; set; }
        IEnumerable<string> RemovedFeatures { get; set; }
        string Creator { get; set; }
        Guid SignalRClientId { get; set; }
    }
}

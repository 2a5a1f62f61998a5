/*
 * Read-only manufacturer reference plus a SignalR client id, both Guids.
 */
using System;

namespace DalneNex.Common.Messaging.Interfaces
{
    public interface ICreateOrUpdateManufacturer
    {
        Guid ExternalReference { get; }
        Guid SignalRClientId { get; }
    }
}

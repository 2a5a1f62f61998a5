/*
 * Read-only manufacturer group reference as a Guid, with no other members.
 */
using System;

namespace DalneNex.Common.Messaging.Interfaces
{
    public interface ICreateOrUpdateManufacturerGroup
    {
        Guid ExternalReference { get; }
    }
}

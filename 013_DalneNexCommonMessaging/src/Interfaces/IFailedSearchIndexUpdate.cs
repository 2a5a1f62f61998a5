/*
 * Read-only record of a failed search index update: product, manufacturer and time.
 */
using System;

namespace DalneNex.Common.Messaging.Interfaces
{
    public interface IFailedSearchIndexUpdate
    {
        Guid Product { get; }
        Guid Manufacturer { get; }
        DateTime Timestamp { get; }
    }
}

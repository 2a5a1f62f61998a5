/*
 * Read-only product and manufacturer Guids identifying a search index update.
 */
using System;

namespace DalneNex.Common.Messaging.Interfaces
{
    public interface IUpdateDalneNexSearchIndex
    {
        Guid ProductExternalReference { get; }
        Guid ManufacturerExternalReference { get; }
    }
}

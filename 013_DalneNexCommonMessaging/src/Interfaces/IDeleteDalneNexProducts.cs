/*
 * Read-only manufacturer Guid plus a sequence of product Guids named for deletion.
 */
using System;
using System.Collections.Generic;

namespace DalneNex.Common.Messaging.Interfaces
{
    public interface IDeleteDalneNexProducts
    {
        Guid ManufacturerExternalReference { get; }

        IEnumerable<Guid> ProductExternalReferences { get; }
    }
}

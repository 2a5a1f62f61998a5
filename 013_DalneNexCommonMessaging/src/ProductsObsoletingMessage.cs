/*
 * Names a manufacturer by name, long id and Guid, and lists obsolete products as a string
 * collection.
 */
using System;
using System.Collections.Generic;

namespace DalneNex.Common.Messaging
{
    public sealed class ProductsObsoletingMessage
    {
        public string ManufacturerName { get; set; }
        public long ManufacturerId { get; set; }
        public Guid ManufacturerReference { get; set; }
        public ICollection<string> ObsoleteProducts { get; set; }
    }
}

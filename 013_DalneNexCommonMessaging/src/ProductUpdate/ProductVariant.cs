/*
 * One variant in a product update: its external Guid plus its Property sequence.
 */
using System;
using System.Collections.Generic;

namespace DalneNex.Common.Messaging.ProductUpdate
{
    public class ProductVariant
    {
        public Guid ExternalReference { get; set; }
        public IEnumerable<Property> VariantProperies { get; set; }
    }
}

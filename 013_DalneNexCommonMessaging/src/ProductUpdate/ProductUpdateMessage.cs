/*
 * Concrete product update tree: a product Guid, product-level Property items and ProductVariant
 * items that carry their own properties.
 */
using System;
using System.Collections.Generic;

namespace DalneNex.Common.Messaging.ProductUpdate
{
    public class ProductUpdateMessage
    {
        public Guid ProductReference { get; set; }
        public IEnumerable<Property> ProductProperies { get; set; }
        public IEnumerable<ProductVariant> ProductVariants { get; set; }
    }
}

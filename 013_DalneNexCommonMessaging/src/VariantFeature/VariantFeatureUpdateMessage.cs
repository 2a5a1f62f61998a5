/*
 * Identifies one variant by manufacturer, product and variant Guids, plus a QPD id held as a
 * string.
 */
using System;

namespace DalneNex.Common.Messaging.VariantFeature
{
    public class VariantFeatureUpdateMessage
    {
        public Guid ManufacturerExternalReference { get; set; }
        public Guid ProductExternalReference { get; set; }
        public Guid VariantExternalReference { get; set; }
        public string QpdId { get; set; }
    }
}

/*
 * Carries only a manufacturer external reference Guid for variant feature obsoleting.
 */
using System;

namespace DalneNex.Common.Messaging.VariantFeature
{
    public class VariantFeatureObsoletingMessage
    {
        public Guid ManufacturerExternalReference { get; set; }
    }
}

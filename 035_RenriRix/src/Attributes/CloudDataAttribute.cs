using System;
using System.Reflection;
using RenriRix.Data.PartnerApi;
using RenriRix.Enums;

namespace RenriRix.Attributes
{
    /// <summary>
    /// Marks a product field that the cloud's product metadata can fill: the field of <see cref="GetProductDataProduct"/>
    /// it comes from, and whether it belongs to the product, the variant or both.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CloudDataAttribute : Attribute
    {
        public CloudDataAttribute(CloudDataType type, string cloudPropertyName)
        {
            Type = type;
            CloudProperty = typeof(GetProductDataProduct).GetProperty(cloudPropertyName)
                ?? throw new ArgumentException($"No cloud property '{cloudPropertyName}'.", nameof(cloudPropertyName));
        }

        public CloudDataType Type { get; }
        public PropertyInfo CloudProperty { get; }
        public bool IsForProduct => Type is CloudDataType.Product or CloudDataType.Both;
        public bool IsForVariant => Type is CloudDataType.Variant or CloudDataType.Both;
    }
}

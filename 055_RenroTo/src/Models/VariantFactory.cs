using System;
using System.Linq;
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.Models.Products;
using RenroTo.Models.Variants;

namespace RenroTo.Models
{
    /// <summary>
    /// Creates the variant model that belongs to a product model (FanProduct - FanVariant, ...).
    /// </summary>
    public class VariantFactory : BaseElementFactory
    {
        /// <summary>
        /// Each call returns a new variant of the class under the product, with the attributes every element starts with
        /// and the variant's own McrUpdateQParams; its ID is the given one or a new 30-character one (as a cloned variant's).
        /// </summary>
        public Variant GetVariantTemplate(uint classId, Product product, string variantId = null)
        {
            var variant = CreateModel(product);
            AddBaseElementLightTemplate(classId, variant);
            variant.AddAttribute(aid.McrUpdateQParams, typeof(byte), eaid.GetMCName(aid.McrUpdateQParams), string.Empty);
            variant.Parent = product;
            variant.ID = variantId ?? Guid.NewGuid().ToString("N").Substring(0, 30);
            return variant;
        }

        private static Variant CreateModel(Product product)
        {
            if (product == null)
            {
                return new Variant();
            }
            if (product is ElectricalFittingProductBase)
            {
                return new CableTrayAndConduitFittingsVariant();
            }
            // The variant model is named after the product model: XProduct has XVariant.
            for (var type = product.GetType(); type != typeof(Product) && type != null; type = type.BaseType)
            {
                string variantName = type.Name.Replace("Product", "Variant");
                var variantType = typeof(Variant).Assembly.GetTypes().FirstOrDefault(t =>
                    typeof(Variant).IsAssignableFrom(t) && !t.IsAbstract && string.Equals(t.Name, variantName, StringComparison.OrdinalIgnoreCase));
                if (variantType != null)
                {
                    return (Variant)Activator.CreateInstance(variantType);
                }
            }
            return new Variant();
        }
    }
}

using System;
using System.Collections.Generic;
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
        /// The attributes the save path of a variant model reads by name, for the models of the classes reading
        /// converts from sizing mode 1 (Product.ConvertToSizingMode2 builds their variant from this template).
        /// </summary>
        private static readonly Dictionary<Type, short[]> SavedAttributesByModel = new Dictionary<Type, short[]>
        {
            { typeof(StopValveVariant), new[] { aid.DpCurve, aid.HnDeviceDimData } },
            { typeof(ThreePortValveVariant), new[] { aid.DpCurve, aid.HnDeviceDimData } },
            { typeof(MixingValveVariant), new[] { aid.DpCurve, aid.HnDeviceDimData } },
            { typeof(OtherPipeComponentVariant), new[] { aid.DpCurve, aid.HnDeviceDimData } },
            { typeof(OtherValveVariant), new[] { aid.DpCurve, aid.HnDeviceDimData, aid.deviceType } },
            { typeof(RadiatorValveVariant), new[] { aid.HnDeviceDimData } },
            { typeof(BalancingValveVariant), new[] { aid.HnDeviceDimData } },
        };

        /// <summary>
        /// Each call returns a new variant of the class under the product, with the attributes every element starts with
        /// and the variant's own McrUpdateQParams (and those its model saves by name); its ID is the given one or a new
        /// 30-character one (as a cloned variant's).
        /// </summary>
        public Variant GetVariantTemplate(uint classId, Product product, string variantId = null)
        {
            var variant = CreateModel(product);
            AddBaseElementLightTemplate(classId, variant);
            variant.AddAttribute(aid.McrUpdateQParams, typeof(byte), eaid.GetMCName(aid.McrUpdateQParams), string.Empty);
            foreach (var id in SavedAttributesByModel.TryGetValue(variant.GetType(), out var ids) ? ids : new short[0])
            {
                variant.AddAttribute(id, typeof(object), eaid.GetMCName(id), string.Empty);
            }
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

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
        /// The attributes the read and save paths of a variant model read by name, and those its Fill sets only where the
        /// variant has them, with the value type the model sets (an array as object[]); a model takes those of the models
        /// it derives from. Product.ConvertToSizingMode2 builds a converted variant from this template too.
        /// </summary>
        private static readonly Dictionary<Type, (short Id, Type Type)[]> AttributesByModel = new Dictionary<Type, (short Id, Type Type)[]>
        {
            { typeof(StopValveVariant), new[] { (aid.DpCurve, typeof(object)), (aid.HnDeviceDimData, typeof(object)) } },
            { typeof(ThreePortValveVariant), new[] { (aid.DpCurve, typeof(object)), (aid.HnDeviceDimData, typeof(object)) } },
            { typeof(MixingValveVariant), new[] { (aid.DpCurve, typeof(object)), (aid.HnDeviceDimData, typeof(object)) } },
            { typeof(OtherPipeComponentVariant), new[] { (aid.DpCurve, typeof(object)), (aid.HnDeviceDimData, typeof(object)) } },
            { typeof(OtherValveVariant), new[] { (aid.DpCurve, typeof(object)), (aid.HnDeviceDimData, typeof(object)), (aid.deviceType, typeof(object)) } },
            { typeof(RadiatorValveVariant), new[] { (aid.HnDeviceDimData, typeof(object)) } },
            { typeof(BalancingValveVariant), new[] { (aid.HnDeviceDimData, typeof(object)) } },
            {
                typeof(GeneralVentilationVariant), new[]
                {
                    (aid.deviceType, typeof(string)), (aid.AirDeviceDimData, typeof(object)), (aid.DpCurve, typeof(object)),
                    (aid.aDpCurves, typeof(object[])), (aid.CnDeviceDimData, typeof(object)), (aid.HnDeviceDimData, typeof(object)),
                    (aid.CnDpCurve, typeof(object)), (aid.HnDpCurve, typeof(object)), (aid.QvDpPoints, typeof(object[])),
                    (aid.QvDpLwPoints, typeof(object[])), (aid.dLw, typeof(object[])), (aid.adLw, typeof(object[])),
                    (aid.qpdAirDpExponent, typeof(float)), (aid.qpdHnDpExponent, typeof(float)), (aid.qpdCnDpExponent, typeof(float)),
                    (aid.McrKoctSupply, typeof(object[])), (aid.McrSoundPointsSupply, typeof(object[])),
                }
            },
            {
                typeof(FanCoilVariant), new[]
                {
                    (aid.HnDeviceDimData, typeof(object)), (aid.CnDeviceDimData, typeof(object)), (aid.HnDpCurve, typeof(object)), (aid.CnDpCurve, typeof(object)),
                }
            },
            {
                typeof(FanVariant), new[]
                {
                    (aid.deviceType, typeof(string)), (aid.AirDeviceDimData, typeof(object)), (aid.QvDpPointsSupply, typeof(object[])),
                    (aid.QvDpPointsExtract, typeof(object[])), (aid.QvDpLwPointsSupply, typeof(object[])), (aid.QvDpLwPointsExtract, typeof(object[])),
                    (aid.QvDpLwPointsOutdoor, typeof(object[])), (aid.QvDpLwPointsExhaust, typeof(object[])),
                }
            },
            {
                typeof(ElectricalVariant), new[]
                {
                    (aid.ActivePower_W, typeof(float)), (aid.cosFii, typeof(float)), (aid.countOfPhases, typeof(short)), (aid.voltage_V, typeof(short)),
                    (aid.operAreaTypeId, typeof(short)), (aid.operAreaRadius, typeof(List<float>)), (aid.operAreaAngle, typeof(List<float>)),
                }
            },
        };

        /// <summary>
        /// Each call returns a new variant of the class under the product, with the attributes every element starts with
        /// and the variant's own McrUpdateQParams (and those of its model); its ID is the given one or a new
        /// 30-character one (as a cloned variant's).
        /// </summary>
        public Variant GetVariantTemplate(uint classId, Product product, string variantId = null)
        {
            var variant = CreateModel(product);
            AddBaseElementLightTemplate(classId, variant);
            variant.AddAttribute(aid.McrUpdateQParams, typeof(byte), eaid.GetMCName(aid.McrUpdateQParams), string.Empty);
            AddModelAttributes(variant, AttributesByModel);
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

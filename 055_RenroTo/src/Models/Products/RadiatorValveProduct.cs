/*
 * Models a radiator valve on top of the piping product and exposes its variant as boolean flags
 * backed by stored attributes. Integrated valves are marked by the text BIV in the deviceType
 * attribute. Normal, pressure-independent and no-valve variants are told apart by the Func code
 * inside HnDeviceDimData. After a read, the dimension parameters are applied, the integrated mark
 * is restored from SelectedDeviceType, and an empty HnDeviceDimData is filled so a func code can
 * be read. Both the exclude list and the cloned product class depend on this variant.
 */
using RenroTo.Models.OverridedMagiQpd;
using Qdraw;
using System.Collections.Generic;
using System.Linq;
using RenroTo.QbaseHandlers;
using RenroTo.Utils;

namespace RenroTo.Models.Products
{
    public class RadiatorValveProduct : PipingProduct
    {
        public bool IsInterpolationAllowed { get; set; }

        public bool IsIntegratedValve
        {
            get
            {
                // This is true only when the attribute exists and its value equals the text BIV; a
                // missing attribute or a null value reads as false.
                TryGetAttribute("deviceType", out var deviceTypeAttribute);
                if (deviceTypeAttribute != null &&
                    deviceTypeAttribute.Value != null && deviceTypeAttribute.Value.Equals("BIV"))
                {
                    return true;
                }

                return false;
            }
            set
            {
                // Assigning false changes nothing, so an integrated mark, once set, is not removed
                // through this property.
                if (value)
                {
                    TryGetAttribute("deviceType", out var deviceTypeAttribute);
                    if (deviceTypeAttribute != null)
                    {
                        deviceTypeAttribute.SetValue("BIV");
                    }
                    else
                    {
                        // When the product lacks the attribute, it is created with an empty string
                        // and then looked up again so the mark can be set on it.
                        AddAttribute(1517, typeof(string), "deviceType", string.Empty);
                        TryGetAttribute("deviceType", out deviceTypeAttribute);
                        deviceTypeAttribute.SetValue("BIV");
                    }
                }
            }
        }

        public RadiatorValveDeviceType SelectedDeviceType { get; set; }

        public bool IsNormalRadiatorValve
        {
            // The getter reads the first variant only, while the setter writes every variant. With
            // no variant, no attribute or no data, GetFuncCode gives -1 and all three func flags
            // read false.
            get => GetFuncCode() == 20;
            set
            {
                // As with the other two func flags, false is ignored. To switch variant, set the
                // new flag to true, which overwrites the code they share.
                if (value)
                {
                    SetFuncCode(20);
                }
            }
        }

        public bool IsPressureIndependentRadiatorValve
        {
            get => GetFuncCode() == 30;
            set
            {
                if (value)
                {
                    SetFuncCode(30);
                }
            }
        }

        public bool IsWithoutValve
        {
            get => GetFuncCode() == 10;
            set
            {
                if (value)
                {
                    SetFuncCode(10);
                }
            }
        }

        public override void ProductUpdateAfterRead(uint classId, QbaseController qbaseController, bool isCreateMissingQmodelParams = true)
        {
            // Dimensions are refreshed from the model parameters before the base read logic runs.
            UpdateDimensionsFromQmodelParams(isCreateMissingQmodelParams);

            // Only the Integrated choice acts here; Normal or Unknown leave any existing BIV mark
            // in place.
            if (SelectedDeviceType == RadiatorValveDeviceType.Integrated)
            {
                IsIntegratedValve = true;
            }

            // Funcproperties fix
            TryGetAttribute("HnDeviceDimData", out var hnDevAttribute);
            if (hnDevAttribute != null && hnDevAttribute.GetValue<object>() == null)
            {
                // A present but empty attribute is given Func 10, so after a read IsWithoutValve
                // reads true until another flag is set.
                var hnDeviceDimData = new HnDeviceDimData { Func = 10 };
                hnDevAttribute.SetValue<object>(hnDeviceDimData);
            }

            base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);
        }

        public override void ProductUpdateBeforeSave(bool updateVersion = true)
        {
            UpdateQmodelParamsFromDimensions();
            base.ProductUpdateBeforeSave(updateVersion);
        }

        public override void ProductSpecificInitializationOnCreate(bool isCreatedByTemplate, QbaseController qbaseController)
        {
            // Behaviour codes are written only for a 90-degree pipe angle; otherwise the attribute
            // keeps what it had.
            if (IsPipeAngle90Degrees())
            {
                TryGetAttribute(CommonUtils.GetName<z<short>>(new z<short>(1221)), out var behaviourAttribute);
                behaviourAttribute.SetValue(new List<long> { 108004, 101301, 101302, 101201, 101202, 103006, 107001, 109001 });
            }
        }

        public override void HandleExcludeApplication(string exclude = "")
        {
            if (exclude.Equals(string.Empty))
            {
                // Order decides the list. The integrated mark wins over the pressure-independent
                // class ID, which in turn wins over IsLodOnly.
                if (IsIntegratedValve)
                    base.HandleExcludeApplication("MC152,MRV201");
                else if (ClassID == (uint)PlumbingProductType.PRODUCT_PIPING_RADIATOR_VALVE_PRESSURE_INDEPENDENT)
                    base.HandleExcludeApplication("MC201,MRV201");
                else if (IsLodOnly)
                    base.HandleExcludeApplication("MC182,MRV182");
                else
                    base.HandleExcludeApplication("MC152,MRV152");
                return;
            }

            base.HandleExcludeApplication(exclude);
        }

        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null,
            List<Dataset> selectedDatasets = null)
        {
            // The target class ID picks the product class that is built. Both radiator valve class
            // IDs and any unlisted ID give a RadiatorValveProduct, and a null ID clones as this
            // class with null passed on.
            if (cloneClassID != null)
            {
                switch (cloneClassID)
                {
                    case (uint)PlumbingProductType.PRODUCT_PIPING_OTER:
                        return base.Clone<OtherPipeComponentProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                    case (uint)PlumbingProductType.PRODUCT_PIPING_VALVE_OTHER:
                        return base.Clone<OtherValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                    case (uint)PlumbingProductType.PRODUCT_PIPING_RADIATOR_VALVE_INTEGRATED:
                        return base.Clone<RadiatorValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                    case (uint)PlumbingProductType.PRODUCT_PIPING_RADIATOR_VALVE_PRESSURE_INDEPENDENT:
                        return base.Clone<RadiatorValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                    case (uint)PlumbingProductType.PRODUCT_PIPING_STOP:
                        return base.Clone<StopValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                    case (uint)PlumbingProductType.PRODUCT_PIPING_VALVE_BALANCING:
                        return base.Clone<BalancingValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                    case (uint)PlumbingProductType.PRODUCT_PIPING_VALVE_DISTRIBUTION:
                        return base.Clone<ThreePortValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                    case (uint)PlumbingProductType.PRODUCT_PIPING_VALVE_MIXING:
                        return base.Clone<MixingValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                    default:
                        return base.Clone<RadiatorValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                }
            }
            return base.Clone<RadiatorValveProduct>(selectedAttributes, null, selectedDatasets);
        }

        /// <summary>
        /// Gets the func code of attribute HnDeviceDimData.
        /// </summary>
        /// <returns>Returns -1 if attribute was not found.</returns>
        private short GetFuncCode()
        {
            ProductAttribute attribute = null;
            Variants.FirstOrDefault()?.TryGetAttribute(aid.HnDeviceDimData, out attribute);
            if (attribute != null)
            {
                var data = (HnDeviceDimData)attribute.GetValue<object>();
                if (data != null)
                {
                    return data.Func;
                }
            }
            return -1;
        }

        private void SetFuncCode(short func)
        {
            // Every variant keeps its HnDeviceDimData with only the func code changed; a new one
            // is created when none is set. A variant without the attribute throws.
            foreach (var variant in Variants)
            {
                var data = variant.Attributes["HnDeviceDimData"].GetValue<object>() as HnDeviceDimData;
                if (data == null)
                {
                    data = new HnDeviceDimData();
                }
                data.Func = func;
                variant.Attributes["HnDeviceDimData"].SetValue<object>(data);
            }
        }

        /// <summary>
        /// In this class, only Integrated is acted on, by ProductUpdateAfterRead.
        /// </summary>
        public enum RadiatorValveDeviceType
        {
            Unknown,
            Normal,
            Integrated
        }
    }
}

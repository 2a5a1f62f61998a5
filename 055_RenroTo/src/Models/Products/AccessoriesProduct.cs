/*
 * Specializes Product for accessory items. When IsNotSModeTwo holds, reading fills dimensions from
 * Qmodel parameters and saving pushes them back. The same check decides which of the port-size and
 * diameter attributes is dropped before save. Weight and the manufacturer product id are moved
 * down to a variant. The default application exclusion list depends on whether a real manufacturer
 * is set, and Clone always yields an AccessoriesProduct.
 */
using RenroTo.Models.Variants;
using RenroTo.Utils;
using System.Collections.Generic;
using System.Xml.Linq;
using RenroTo.QbaseHandlers;

namespace RenroTo.Models.Products
{
    public class AccessoriesProduct: Product
    {
        public override void ProductUpdateAfterRead(uint classId, QbaseController qbaseController, bool isCreateMissingQmodelParams = true)
        {
            if (IsNotSModeTwo())
            {
                UpdateDimensionsFromQmodelParams(isCreateMissingQmodelParams);
            }

            // The dimension update runs before the base read handling, so the base step already
            // sees the dimensions taken from the Qmodel parameters.
            base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);
        }

        public override void MoveValuesToVariant(Variant variant)
        {
            this.MoveToVariant<float>("Weight", variant);
            this.MoveToVariant<string>("qpdManufacturerProdId", variant);
        }

        public override void ProductUpdateBeforeSave(bool updateVersion = true)
        {
            if (IsNotSModeTwo())
            {
                // PortSizeA is removed in this mode and HDiameter in the other, so a saved product
                // never carries both.
                Attributes.Remove(CommonUtils.GetName(new { PropertyId.PortSizeA }));
                UpdateQmodelParamsFromDimensions();
            }
            else
            {
                Attributes.Remove(CommonUtils.GetName(new { PropertyId.HDiameter }));
            }

            // The base save runs last, after the attribute removal and the Qmodel update, so it
            // works on the final attribute set.
            base.ProductUpdateBeforeSave(updateVersion);
        }

        public override void HandleExcludeApplication(string exclude = "")
        {
            // An empty argument selects a built-in list; any other value is passed to the base
            // unchanged.
            if (exclude.Equals(string.Empty))
            {
                var manufacturer = Manufacturer;
                bool isManufacturerSet = false;
                // A null, empty or "Generic" manufacturer counts as unset, and an unset
                // manufacturer adds CRV to the excluded list.
                if (!string.IsNullOrEmpty(manufacturer) && !manufacturer.Equals("Generic"))
                {
                    isManufacturerSet = true;
                }

                if (isManufacturerSet)
                {
                    base.HandleExcludeApplication("MC250,MCE250,MRV242");
                }
                else
                {
                    base.HandleExcludeApplication("MC250,MCE250,MRV242,CRV");
                }
            }
            else
            {
                base.HandleExcludeApplication(exclude);
            }
        }

        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null,
            uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            return base.Clone<AccessoriesProduct>(selectedAttributes, cloneClassID, selectedDatasets);
        }
    }
}

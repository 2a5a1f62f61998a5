/*
 * Reads and writes an access panel variant's dimensions through a dimension-to-label mapping that
 * is stored on the parent product, so every variant of that product shares it. The four Selected
 * properties look up the label for a dimension kind, such as "L" for Length, and the update
 * methods then find the entry in Dimensions with that name and parse its value. Before save, the
 * variant rebuilds the Shape attribute and the AirDeviceDimData attribute from those values or
 * from the supply connection ports. Missing or zero sizes fall back to 100.
 */
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.Models.Products;
using RenroTo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RenroTo.Models.Variants
{
    /// <summary>
    /// Variant for access panel products whose parent is always cast to AccessPanelProduct, so it
    /// must only be attached to that product type.
    /// </summary>
    public class AccessPanelVariant : Variant
    {
        /// <summary>
        /// Returns the label mapped to Length, or an empty string when the mapping is missing or
        /// has no Length entry. Assigning updates the shared product mapping, not this variant
        /// alone.
        /// </summary>
        public string SelectedLength {
            get 
            {
                return GetParamsMappingValue(AccessPanelProduct.AccessPanelDimension.Length.ToString());
            }
            set 
            { 
                SetParamsMappingValue(AccessPanelProduct.AccessPanelDimension.Length.ToString(), value);
            } 
        }
        public string SelectedWidth {
            get 
            {
                return GetParamsMappingValue(AccessPanelProduct.AccessPanelDimension.Width.ToString());
            }
            set 
            { 
                SetParamsMappingValue(AccessPanelProduct.AccessPanelDimension.Width.ToString(), value);
            } 
        }
        public string SelectedHeight {
            get 
            {
                return GetParamsMappingValue(AccessPanelProduct.AccessPanelDimension.Height.ToString());
            }
            set 
            { 
                SetParamsMappingValue(AccessPanelProduct.AccessPanelDimension.Height.ToString(), value);
            } 
        }
        /// <summary>
        /// The duct size label is only seeded for circular products; rectangular ones use Width and
        /// Height instead.
        /// </summary>
        public string SelectedDuctSize {
            get 
            {
                return GetParamsMappingValue(AccessPanelProduct.AccessPanelDimension.DuctSize.ToString());
            }
            set 
            { 
                SetParamsMappingValue(AccessPanelProduct.AccessPanelDimension.DuctSize.ToString(), value);
            } 
        }


        #region Override methods
        /// <summary>
        /// The base update runs first, then Shape and AirDeviceDimData are rebuilt. Both rebuilds
        /// read the current Dimensions and mapping, so edits made before save are included.
        /// </summary>
        public override void VariantUpdateBeforeSave()
        {
            base.VariantUpdateBeforeSave();
            UpdateShape();
            UpdateAirDeviceDimData();
        }
        #endregion

        /// <summary>
        /// Seeds default labels only while the product has no mapping at all. Once any variant has
        /// written a mapping, later variants keep the existing one. A product that is both circular
        /// and rectangular would get Length written twice, with the same label.
        /// </summary>
        public override void ClassSpecificInitializationOfVariant()
        {
            AccessPanelProduct parent = (AccessPanelProduct)Parent;
            if (parent.Attributes[CommonUtils.GetName(() => MyMagiQpdMapper.McrQMDParamsMapping)].GetValue<object[]>() == null)
            {
                // set MCRH Duct Sizes dimension types
                if (parent.IsCircular)
                {
                    SetParamsMappingValue(AccessPanelProduct.AccessPanelDimension.DuctSize.ToString(), "D");
                    SetParamsMappingValue(AccessPanelProduct.AccessPanelDimension.Length.ToString(), "L");
                }

                // set MCRL Duct Sizes dimension types
                if (parent.IsRectangle)
                {
                    SetParamsMappingValue(AccessPanelProduct.AccessPanelDimension.Width.ToString(), "B");
                    SetParamsMappingValue(AccessPanelProduct.AccessPanelDimension.Height.ToString(), "H");
                    SetParamsMappingValue(AccessPanelProduct.AccessPanelDimension.Length.ToString(), "L");
                }
            }
        }


        /// <summary>
        /// Always clones as AccessPanelVariant and always passes true for updateAfterRead, whatever
        /// T and the updateAfterRead argument are.
        /// </summary>
        public override Variant Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null, bool updateAfterRead = true)
        {
            return base.Clone<AccessPanelVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
        }

        /// <summary>
        /// Fills AirDeviceDimData from the first supply connection port when one exists; otherwise
        /// it uses the selected dimensions. An existing object is reused and rewritten, so fields
        /// that are not set here keep their stored values.
        /// </summary>
        public void UpdateAirDeviceDimData()
        {
            List<CConnectionPortSizes> connectionPortSizes = GetConnectionPortSizeList(false);
            // Only ports with IDs from 201 to 299 count as supply connections, and only the first
            // of them is used.
            List<CConnectionPortSizes> supplyConnectionSizes = connectionPortSizes.FindAll(cps => cps.connectionpointID > 200 && cps.connectionpointID < 300);
            TryGetAttribute(CommonUtils.GetName(() => MyMagiQpdMapper.AirDeviceDimData), out ProductAttribute attribute);
            AirDeviceDimData airDeviceDimData = attribute.GetValue<object>() as AirDeviceDimData;
            if (airDeviceDimData == null)
                airDeviceDimData = new AirDeviceDimData();
            // Function code and flow and pressure limits are reset on every save, overwriting
            // whatever was stored.
            airDeviceDimData.Fnc = 1;
            airDeviceDimData.qvmin = 0;
            airDeviceDimData.qvmax = 0;
            airDeviceDimData.dpmin = 0;
            airDeviceDimData.dpmax = 0;
            if (supplyConnectionSizes.Count > 0)
            {
                // type 0, circular duct
                if (supplyConnectionSizes[0].shape == 0)
                {
                    // The port width is truncated toward zero by the cast. When shape is 0 the
                    // second dimension is cleared, because a circular duct has a single size.
                    airDeviceDimData.d1 = (short)supplyConnectionSizes[0].b;
                    airDeviceDimData.d2 = 0;
                }
                // type 1, rectangular duct
                else 
                {
                    airDeviceDimData.d1 = (short)supplyConnectionSizes[0].b;
                    airDeviceDimData.d2 = (short)supplyConnectionSizes[0].h;
                }   
            }
            else
            {
                // MCRH
                if (((AccessPanelProduct)Parent).IsCircular)
                {
                    // The label must be non-empty and must name an existing Dimensions entry;
                    // otherwise the default 100 is used. For example, a label "D" whose dimension
                    // holds "125.7" gives d1 = 125.
                    if (SelectedDuctSize != null && !SelectedDuctSize.Equals(string.Empty) && Dimensions.Any(x => x.Name.Equals(SelectedDuctSize)))
                    {
                        // If the value does not parse, TryParse leaves result at 0, so d1 becomes
                        // 0 here; no fallback to 100 applies on this path.
                        float.TryParse(Dimensions.FirstOrDefault(x => x.Name.Equals(SelectedDuctSize))?.Value, out float result);
                        airDeviceDimData.d1 = (short)Math.Truncate(result);
                    }
                    else
                        airDeviceDimData.d1 = 100;
                    airDeviceDimData.d2 = 0;
                }
                // MCRL
                else
                {
                    // Rectangular panels take width into d1 and height into d2, and each falls
                    // back to 100 on its own when its label does not resolve.
                    if (SelectedWidth != null && !SelectedWidth.Equals(string.Empty) && Dimensions.Any(x => x.Name.Equals(SelectedWidth)))
                    {
                        float.TryParse(Dimensions.FirstOrDefault(x => x.Name.Equals(SelectedWidth))?.Value, out float result);
                        airDeviceDimData.d1 = (short)Math.Truncate(result);
                    }
                    else
                        airDeviceDimData.d1 = 100;
                    if (SelectedHeight != null && !SelectedHeight.Equals(string.Empty) && Dimensions.Any(x => x.Name.Equals(SelectedHeight)))
                    {
                        float.TryParse(Dimensions.FirstOrDefault(x => x.Name.Equals(SelectedHeight))?.Value, out float result);
                        airDeviceDimData.d2 = (short)Math.Truncate(result);
                    }
                    else
                        airDeviceDimData.d2 = 100;
                }
            }
            // The rebuilt or reused object is written back so that the attribute holds it even
            // when it was newly created.
            attribute.SetValue<object>(airDeviceDimData);
        }

        /// <summary>
        /// Builds the Shape list in a fixed order: the device type code, then the duct size for
        /// circular panels or the width and height for rectangular ones, then the length. For
        /// example, a rectangular panel with width "300", height "200" and no resolvable length
        /// gives [code, 300, 200, 100].
        /// </summary>
        public void UpdateShape()
        {
            TryGetAttribute(CommonUtils.GetName(() => MyMagiQpdMapper.Shape), out ProductAttribute attribute);

            AccessPanelProduct product = (AccessPanelProduct)Parent;
            List<short> shapeList = new List<short>();
            // The first element is the code looked up for the product's current DeviceType.
            shapeList.Add(product.DeviceTypeDictionary[product.DeviceType]);
            short dimension = 0;
            if (product.IsCircular)
            {
                if (SelectedDuctSize != null && !SelectedDuctSize.Equals(string.Empty) && Dimensions.Any(x => x.Name.Equals(SelectedDuctSize)))
                {
                    float.TryParse(Dimensions.FirstOrDefault(x => x.Name.Equals(SelectedDuctSize))?.Value, out float result);
                    dimension = (short)Math.Truncate(result);
                }
                // A zero value, whether from an unparsable string or a real 0, is replaced by 100
                // so that no shape size is ever stored as 0.
                if (dimension == 0)
                    dimension = 100;
                shapeList.Add(dimension);
            }
            if(product.IsRectangle)
            {
                if (SelectedWidth != null && !SelectedWidth.Equals(string.Empty) && Dimensions.Any(x => x.Name.Equals(SelectedWidth)))
                {
                    float.TryParse(Dimensions.FirstOrDefault(x => x.Name.Equals(SelectedWidth))?.Value, out float result);
                    dimension = (short)Math.Truncate(result);
                }
                if (dimension == 0)
                    dimension = 100;
                shapeList.Add(dimension);
                if (SelectedHeight != null && !SelectedHeight.Equals(string.Empty) && Dimensions.Any(x => x.Name.Equals(SelectedHeight)))
                {
                    float.TryParse(Dimensions.FirstOrDefault(x => x.Name.Equals(SelectedHeight))?.Value, out float result);
                    dimension = (short)Math.Truncate(result);
                }
                if (dimension == 0)
                    dimension = 100;
                shapeList.Add(dimension);
            }
            // The length is always appended last, for both shapes. It is reset to 0 first so that
            // it starts from its own lookup.
            dimension = 0;
            if (SelectedLength != null && !SelectedLength.Equals(string.Empty) && Dimensions.Any(x => x.Name.Equals(SelectedLength)))
            {
                float.TryParse(Dimensions.FirstOrDefault(x => x.Name.Equals(SelectedLength))?.Value, out float result);
                dimension = (short)Math.Truncate(result);
            }
            if (dimension == 0)
                dimension = 100;
            shapeList.Add(dimension);
            attribute.SetValue<List<short>>(shapeList);
        }

        /// <summary>
        /// Find dimension mapping value for selected dimension in qmodel.par file 
        /// </summary>
        /// <param name="currentDimension">current dimension that will be searched from array</param>
        /// <returns>mapping value for current dimension</returns>
        private string GetParamsMappingValue(string currentDimension)
        {
            // Returns the empty string when the product has no mapping or no entry matches.
            string result = string.Empty;
            object[] mcrQMDParamsMapping = ((Product)Parent).Attributes[CommonUtils.GetName(() => MyMagiQpdMapper.McrQMDParamsMapping)].GetValue<object[]>();
            if (mcrQMDParamsMapping != null)
            {
                foreach (McrQMDParamsMapping route in mcrQMDParamsMapping)
                {
                    // Stored names are fixed-size byte arrays, so trailing bytes are trimmed and
                    // the decoded text is trimmed again before it is compared with the enum name.
                    // The first match wins.
                    byte[] bytes = CommonUtils.TrimEnd(route.DimensionType);
                    if (Encoding.ASCII.GetString(bytes).Trim().Equals(currentDimension))
                    {
                        bytes = CommonUtils.TrimEnd(route.QmdLabel);
                        result = Encoding.ASCII.GetString(bytes).Trim();
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Set current dimension param mapping in qmodel.par. All other dimension params were already set so they cant be updated in this point.
        /// </summary>
        /// <param name="currentDimension">dimension that will be updated</param>
        /// <param name="mappingValue">value to be added to replace qmodel variable</param>
        private void SetParamsMappingValue(string currentDimension, string mappingValue)
        {
            List<object> mcrQMDParamsMappingList;
            Product product = (Product)Parent;
            // The mapping lives on the parent product's attributes, so this write is seen by every
            // variant of the product.
            object[] mcrQMDParamsMapping = product.Attributes[CommonUtils.GetName(() => MyMagiQpdMapper.McrQMDParamsMapping)].GetValue<object[]>();

            if (mcrQMDParamsMapping == null)
                mcrQMDParamsMappingList = new List<object>();
            else
                mcrQMDParamsMappingList = mcrQMDParamsMapping.ToList();

            bool exist = false;
            foreach (McrQMDParamsMapping route in mcrQMDParamsMappingList)
            {
                byte[] bytes = CommonUtils.TrimEnd(route.DimensionType);
                if (Encoding.ASCII.GetString(bytes).Trim().Equals(currentDimension))
                {
                    exist = true;
                    // An existing entry is changed in place inside the stored array. The label is
                    // padded or cut to exactly 10 bytes, so labels longer than 10 ASCII characters
                    // are truncated.
                    route.QmdLabel = Encoding.ASCII.GetBytes(mappingValue);
                    Array.Resize(ref route.QmdLabel, 10);
                    break;
                }
            }
            if (!exist)
            {
                // A new entry uses fixed widths of 20 bytes for the dimension name and 10 for the
                // label, padded with zero bytes. A new array replaces the old one only in this
                // branch.
                McrQMDParamsMapping mcrQMDParamsMappingRoute = new McrQMDParamsMapping();
                mcrQMDParamsMappingRoute.DimensionType = Encoding.ASCII.GetBytes(currentDimension);
                Array.Resize(ref mcrQMDParamsMappingRoute.DimensionType, 20);
                mcrQMDParamsMappingRoute.QmdLabel = Encoding.ASCII.GetBytes(mappingValue);
                Array.Resize(ref mcrQMDParamsMappingRoute.QmdLabel, 10);
                mcrQMDParamsMappingList.Add(mcrQMDParamsMappingRoute);
                mcrQMDParamsMapping = mcrQMDParamsMappingList.ToArray();
            }
            // The array is written back in both cases, so a mapping that was null becomes a
            // one-entry array.
            product.Attributes[CommonUtils.GetName(() => MyMagiQpdMapper.McrQMDParamsMapping)].SetValue<object[]>(mcrQMDParamsMapping);
        }
    }
}

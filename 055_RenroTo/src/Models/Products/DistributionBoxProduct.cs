namespace RenroTo.Models.Products
{
    using log4net;
    using RenroTo.Models;
    using RenroTo.Models.OverridedMagiQpd;
    using static RenroTo.Models.OverridedMagiQpd.aid;
    using RenroTo.QbaseHandlers;
    using RenroTo.Utils;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    /// <summary>
    ///  Distribution box product.
    /// </summary>
    public class DistributionBoxProduct : Product
    {
        /// <summary>
        ///  Dimension of the distribution box.
        /// </summary>
        public enum DistributionBoxDimension
        {
            /// <summary>
            /// Enum member names are used verbatim as mapping keys in McrQMDParamsMapping, so
            /// renaming or recasing a member (for example "width" to "Width") breaks lookup of
            /// values already stored.
            /// </summary>
            Length,
            width,
            height
        }

        /// <summary>
        ///  Gets or sets the extra duct connection count.
        /// </summary>
        public int ExtraDuctConnectionCount { get; set; }

        /// <summary>
        ///  Gets or sets the selected length dimension.
        /// </summary>
        public string SelectedLength
        {
            // Returns an empty string, never null, when no mapping entry exists for this
            // dimension.
            get => GetParamsMappingValue(DistributionBoxDimension.Length.ToString());
            set => SetParamsMappingValue(DistributionBoxDimension.Length.ToString(), value);
        }

        /// <summary>
        ///  Gets or sets the selected width dimension.
        /// </summary>
        public string SelectedWidth
        {
            get => GetParamsMappingValue(DistributionBoxDimension.width.ToString());
            set => SetParamsMappingValue(DistributionBoxDimension.width.ToString(), value);
        }

        /// <summary>
        ///  Gets or sets the selected height dimension.
        /// </summary>
        public string SelectedHeight
        {
            get => GetParamsMappingValue(DistributionBoxDimension.height.ToString());
            set => SetParamsMappingValue(DistributionBoxDimension.height.ToString(), value);
        }

        /// <summary>
        ///  List of sound levels (DLw values)
        /// </summary>
        public List<QvDpLwPointsGeneral> DLwList { get; set; }

        /// <summary>
        ///  Product update mandatory to refresh the product after read operation.
        /// </summary>
        /// <param name="classId">Class ID.</param>
        /// <param name="qbaseController">Qbase controller.</param>
        /// <param name="isCreateMissingQmodelParams">isCreateMissingQmodelParams.</param>
        public override void ProductUpdateAfterRead(uint classId, QbaseController qbaseController, bool isCreateMissingQmodelParams = true)
        {
            // Step 1: Update Dimensions from Read Qmodel Params.
            // Step 2: Update Extradict connection count from Connection Point Sizes
            // Step 3: Call base method to handle specific Qbase Attribute names.
            // Step 4: Set Special Attribute DLw
            UpdateDimensionsFromQmodelParams(isCreateMissingQmodelParams);
            // Runs before the base read update so ExtraDuctConnectionCount and the CPS attribute
            // are already in sync when base logic reads them.
            HandleConnectionPorts();

            base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);

            ProductAttribute productAttribute;
            // The out value is used without checking the result, so a product class without a DLw
            // attribute leaves productAttribute null on the next line.
            this.TryGetAttribute(CommonUtils.GetName(new { DLw }), out productAttribute);
            this.DLwList = productAttribute.DLwArrayToList();
        }

        /// <summary>
        /// True when any of the three dimensions maps to a label that matches no entry in
        /// Dimensions; an unmapped dimension gives an empty label, which also counts as invalid
        /// unless a dimension is named "".
        /// </summary>
        public bool HasInvalidMappings()
        {
            var validValues = this.Dimensions.Select(d => d.Name);
            foreach(var dimensionName in Enum.GetNames(typeof(DistributionBoxDimension)))
            {
                var currentValue = GetParamsMappingValue(dimensionName);
                if (!validValues.Any(valid => valid == currentValue))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///  Product update mandatory to refresh the product after write operation.
        /// </summary>
        /// <param name="updateVersion">Update version.</param>
        public override void ProductUpdateBeforeSave(bool updateVersion = true)
        {
            // Step 1: Update Qmodel Params from Dimensions.
            // Step 2: Update Connection Point Sizes
            // Step 3: Sync Dimensions for Shape Number Generation
            // Step 4: Special Attribute DLw ArrayCreation from List
            // Step 5: Call base method to refresh product
            UpdateQmodelParamsFromDimensions();
            // Qmodel params must be updated first, because UpdateDimensions reads the mapped
            // Dimensions to write Width, Height and Length.
            HandleConnectionPorts();
            UpdateDimensions();
            DLwListToArray();

            base.ProductUpdateBeforeSave(updateVersion);
        }

        /// <summary>
        ///  Method to manage ConnectionPorts CPSs.
        /// </summary>
        public void HandleConnectionPorts()
        {
            // Save Extradict count in selected CPS.
            var selectedExtraDuctPorts = this.GetConnectionPortSizeList(true);
            if (selectedExtraDuctPorts.Count > 0)
            {
                // Only connection point IDs 210 to 219 inclusive count as extra duct ports; for
                // example, IDs 210, 215 and 300 give a count of 2.
                this.ExtraDuctConnectionCount = selectedExtraDuctPorts.Count(p => p.connectionpointID >= 210 && p.connectionpointID <= 219);
                if (this.TryGetAttribute(CommonUtils.GetName(new { CPS }), out ProductAttribute productAttribute))
                {
                    // The whole selected list is written to CPS, not just the extra duct ports
                    // counted above.
                    productAttribute.SetValue<object[]>(selectedExtraDuctPorts.ToArray());
                }
            }
            else
            {
                // With no selected ports the CPS attribute is cleared, but
                // ExtraDuctConnectionCount keeps its previous value.
                if (this.TryGetAttribute(CommonUtils.GetName(new { CPS }), out ProductAttribute productAttribute))
                {
                    productAttribute.Clear();
                }
            }
        }

        /// <summary>
        ///  Logic to handle save of DLw List
        /// </summary>
        public void DLwListToArray()
        {
            // A first-entry Lw63 of -999 marks the sound list as unset, so DLw is cleared rather
            // than saved; only the first list entry is ever stored.
            if (this.DLwList != null && this.DLwList.Count > 0 && this.DLwList[0].Lw63AsLong != -999)
            {
                var dLwStructure = this.SetDLwSoundAttenuationStructure(this.DLwList[0]);
                if (this.TryGetAttribute(CommonUtils.GetName(new { DLw }), out ProductAttribute productAttribute))
                {
                    productAttribute.SetValue<object>(dLwStructure);
                }
            }
            else
            {
                if (this.TryGetAttribute(CommonUtils.GetName(new { DLw }), out ProductAttribute productAttribute))
                {
                    productAttribute.SetValue<object>(null);
                }
            }
        }

        /// <summary>
        ///  Applies specific application excludes manipulations for current class
        /// </summary>
        /// <param name="exclude">Exclude string to be applied if requested.</param>
        public override void HandleExcludeApplication(string exclude = "")
        {
            // Step 1: If exclude is not null, call base method with exclude parameter.
            // Step 2: If exclude is null, call base method with default exclude parameters.
            if (!exclude.Equals(string.Empty))
            {
                // A non-empty exclude string replaces the defaults completely; a null argument
                // throws on Equals instead of taking the default path.
                base.HandleExcludeApplication(exclude);
                return;
            }

            if (this.IsLodOnly)
            {
                // LOD-only products exclude MRV182, and all others exclude MRV173; MC221 is
                // excluded in both cases.
                base.HandleExcludeApplication("MC221,MRV182");
                return;
            }

            base.HandleExcludeApplication("MC221,MRV173");
        }

        /// <summary>
        ///  A method to hold any product specific initialization logic on creation of product.
        /// </summary>
        /// <param name="isCreatedByTemplate">is created by template.</param>
        /// <param name="qbaseController">Qbase Controller.</param>
        public override void ProductSpecificInitializationOnCreate(bool isCreatedByTemplate, QbaseController qbaseController)
        {
            //Step 1: Load Predefined Dimension Values if New Product Creation.
            if (this.Attributes["McrQMDParamsMapping"].GetValue<object[]>() == null)
            {
                // The defaults are applied only when no mapping array exists yet, so products
                // created by template keep their own mapping.
                SetParamsMappingValue(DistributionBoxDimension.width.ToString(), "BW");
                SetParamsMappingValue(DistributionBoxDimension.height.ToString(), "BH");
                SetParamsMappingValue(DistributionBoxDimension.Length.ToString(), "BL");
            }

            base.ProductSpecificInitializationOnCreate(isCreatedByTemplate, qbaseController);
        }


        /// <summary>
        /// Clone Current Product.
        /// </summary>
        /// <param name="selectedAttributes">Attributes to be copied [Default is NULL for All].</param>
        /// <param name="cloneClassID">Target class ID.</param>
        /// <param name="selectedDatasets">Datasets to copied [Default is NULL for All].</param>
        /// <returns>A new Product Instance with selected Attributes and DatsetFilter.</returns>
        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            DistributionBoxProduct newProduct = base.Clone<DistributionBoxProduct>(selectedAttributes, cloneClassID, selectedDatasets) as DistributionBoxProduct;
            // ExtraDuctConnectionCount is not an attribute, so it has to be copied by hand;
            // DLwList is not copied.
            newProduct.ExtraDuctConnectionCount = this.ExtraDuctConnectionCount;
            return newProduct;
        }

        private void UpdateDimensions()
        {
            float width = 0f;
            if (this.SelectedWidth != null && !this.SelectedWidth.Equals(string.Empty) && this.Dimensions.Any(x => x.Name.Equals(this.SelectedWidth)))
            {
                var dimensionWidthValue = this.Dimensions.FirstOrDefault(x => x.Name.Equals(this.SelectedWidth));

                float.TryParse(dimensionWidthValue?.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out width);
            }

            // A missing, unparsable or zero value falls back to 100; a width of 0 can never be
            // saved.
            if (width == 0f)
            {
                width = 100f;
            }

            if (this.TryGetAttribute(CommonUtils.GetName(new { Width }), out ProductAttribute widthAttribute))
            {
                // The fraction is truncated toward zero before narrowing to short, for example
                // 250.9 becomes 250; values beyond the short range wrap.
                widthAttribute.SetValue((short)Math.Truncate(width));
            }

            float height = 0f;
            if (this.SelectedHeight != null && !this.SelectedHeight.Equals(string.Empty) && this.Dimensions.Any(x => x.Name.Equals(this.SelectedHeight)))
            {
                var dimensionHeightValue = this.Dimensions.FirstOrDefault(x => x.Name.Equals(this.SelectedHeight));

                float.TryParse(dimensionHeightValue?.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out height);
            }

            if (height == 0f)
            {
                height = 100f;
            }

            if (this.TryGetAttribute(CommonUtils.GetName(new { Height }), out ProductAttribute heightAttribute))
            {
                heightAttribute.SetValue((short)Math.Truncate(height));
            }

            float length = 0f;
            if (this.SelectedLength != null && !this.SelectedLength.Equals(string.Empty) && this.Dimensions.Any(x => x.Name.Equals(this.SelectedLength)))
            {
                var dimensionLengthValue = this.Dimensions.FirstOrDefault(x => x.Name.Equals(this.SelectedLength));

                float.TryParse(dimensionLengthValue?.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out length);
            }

            if (length == 0f)
            {
                length = 100f;
            }

            if (this.TryGetAttribute(CommonUtils.GetName(new { Length }), out ProductAttribute lengthAttribute))
            {
                lengthAttribute.SetValue((short)Math.Truncate(length));
            }
        }

        /// <summary>
        ///  Get parameter mapping dimension.
        /// </summary>
        /// <param name="currentDimension">Current Dimension.</param>
        /// <returns>MagiQPD dimension name.</returns>
        private string GetParamsMappingValue(string currentDimension)
        {
            string selectedValue = string.Empty;
            var mappingValues = this.Attributes["McrQMDParamsMapping"].GetValue<object[]>();
            if (mappingValues != null)
            {
                foreach (McrQMDParamsMapping value in mappingValues)
                {
                    // DimensionType is a fixed-width, padded byte field, so the text is decoded
                    // and trimmed before it is compared.
                    var bytes = value.DimensionType.TrimEnd();
                    if (Encoding.ASCII.GetString(bytes).Trim().Equals(currentDimension))
                    {
                        var bytes2 = value.QmdLabel.TrimEnd();
                        selectedValue = Encoding.ASCII.GetString(bytes2).Trim(); // remove trailing spaces if any for comparasion
                        break;
                    }
                }
            }

            return selectedValue;
        }

        /// <summary>
        ///  Actual dimension set param mapping method.
        /// </summary>
        /// <param name="currentDimension">Current Dimension.</param>
        /// <param name="mappingValue">mapping value.</param>
        private void SetParamsMappingValue(string currentDimension, string mappingValue)
        {
            List<object> mappingValues;
            object[] existingValue = this.Attributes["McrQMDParamsMapping"].GetValue<object[]>();

            if (existingValue == null)
            {
                mappingValues = new List<object>();
            }
            else
            {
                mappingValues = existingValue.ToList();
            }

            bool valueUpdated = false;
            foreach (McrQMDParamsMapping value in mappingValues)
            {
                var bytes = value.DimensionType.TrimEnd();

                if (Encoding.ASCII.GetString(bytes).Trim().Equals(currentDimension))
                {
                    valueUpdated = true;
                    // The label is padded or cut to 10 bytes and the dimension name to 20 bytes,
                    // so longer strings are silently truncated.
                    value.QmdLabel = Encoding.ASCII.GetBytes(mappingValue);
                    Array.Resize(ref value.QmdLabel, 10);
                    break;
                }
            }

            // New value to be created
            if (!valueUpdated)
            {
                var mapping = new McrQMDParamsMapping();
                mapping.DimensionType = Encoding.ASCII.GetBytes(currentDimension);
                Array.Resize(ref mapping.DimensionType, 20);
                mapping.QmdLabel = Encoding.ASCII.GetBytes(mappingValue);
                Array.Resize(ref mapping.QmdLabel, 10);
                mappingValues.Add(mapping);
                // existingValue is rebuilt only when an entry is added; an in-place update changes
                // the mapping objects already held in that array.
                existingValue = mappingValues.ToArray();
            }

            this.Attributes["McrQMDParamsMapping"].SetValue(existingValue);
        }

        /// <summary>
        ///  Builds the DLw sound attenuation structure from the given sound levels.
        /// </summary>
        /// <param name="qvdplwPointsGeneral">Sound levels.</param>
        /// <returns>The DLw structure.</returns>
        private CdLw SetDLwSoundAttenuationStructure(QvDpLwPointsGeneral qvdplwPointsGeneral)
        {
            var dLw = new CdLw();

            // Zero or negative levels are stored as 0. Levels above 255 wrap on the byte cast, for
            // example 300 becomes 44.
            if (qvdplwPointsGeneral.Lw63AsLong <= 0)
            {
                dLw.dLw63 = 0;
            }
            else
            {
                dLw.dLw63 = (byte)qvdplwPointsGeneral.Lw63AsLong;
            }

            if (qvdplwPointsGeneral.Lw125AsLong <= 0)
            {
                dLw.dLw125 = 0;
            }
            else
            {
                dLw.dLw125 = (byte)qvdplwPointsGeneral.Lw125AsLong;
            }

            if (qvdplwPointsGeneral.Lw250AsLong <= 0)
            {
                dLw.dLw250 = 0;
            }
            else
            {
                dLw.dLw250 = (byte)qvdplwPointsGeneral.Lw250AsLong;
            }

            if (qvdplwPointsGeneral.Lw500AsLong <= 0)
            {
                dLw.dLw500 = 0;
            }
            else
            {
                dLw.dLw500 = (byte)qvdplwPointsGeneral.Lw500AsLong;
            }

            if (qvdplwPointsGeneral.Lw1000AsLong <= 0)
            {
                dLw.dLw1000 = 0;
            }
            else
            {
                dLw.dLw1000 = (byte)qvdplwPointsGeneral.Lw1000AsLong;
            }

            if (qvdplwPointsGeneral.Lw2000AsLong <= 0)
            {
                dLw.dLw2000 = 0;
            }
            else
            {
                dLw.dLw2000 = (byte)qvdplwPointsGeneral.Lw2000AsLong;
            }

            if (qvdplwPointsGeneral.Lw4000AsLong <= 0)
            {
                dLw.dLw4000 = 0;
            }
            else
            {
                dLw.dLw4000 = (byte)qvdplwPointsGeneral.Lw4000AsLong;
            }

            if (qvdplwPointsGeneral.Lw8000AsLong <= 0)
            {
                dLw.dLw8000 = 0;
            }
            else
            {
                dLw.dLw8000 = (byte)qvdplwPointsGeneral.Lw8000AsLong;
            }

            return dLw;
        }
    }
}

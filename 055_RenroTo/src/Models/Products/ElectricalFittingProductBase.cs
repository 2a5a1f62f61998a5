namespace RenroTo.Models.Products
{
    using RenroTo;
    using RenroTo.Models.OverridedMagiQpd;
    using RenroTo.QbaseHandlers;
    using RenroTo.Utils;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    ///  Abstract base product for electrical fitting products.
    /// </summary>
    public abstract class ElectricalFittingProductBase : CodeStructProduct
    {
        /// <summary>
        /// Clone Current Product.
        /// </summary>
        /// <param name="selectedAttributes">Attributes to be copied [Default is NULL for All].</param>
        /// <param name="cloneClassID">Target class ID.</param>
        /// <param name="selectedDatasets">Datasets to copied [Default is NULL for All].</param>
        /// <returns>A new Product Instance with selected Attributes and DatsetFilter.</returns>
        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            // Every derived fitting is cloned as ConduitFittingsProduct, whatever the concrete
            // subclass is.
            return base.Clone<ConduitFittingsProduct>(selectedAttributes, cloneClassID, selectedDatasets);
        }

        /// <summary>
        /// Method to exclude the applications.
        /// </summary>
        /// <param name="exclude">Application dtring to be excluded.</param>
        public override void HandleExcludeApplication(string exclude = "")
        {
            // Step 1: If generic, Not Required.
            // Step 2: Else, Exclude MC Thermal for CLOUD Shift.
            // Step 3: Exclude MC Thermal, Acoustics and MRV as all other cases.
            var excludeString = "MC,MRV182,MCRV";

            // The exclude argument is ignored. CRV is added only for non-generic products of class
            // 5461059 or 5526339.
            if (CommonUtils.IsGenericOrStandard(QbaseController.Current.Manufacturer))
            {
                excludeString += ",CLOUD";
            }
            else if (this.ClassID == 5461059u || this.ClassID == 5526339u)
            {
                excludeString += ",CRV";
            }

            base.HandleExcludeApplication(excludeString, false);
        }

        /// <summary>
        /// Update the product after read Qbase Data.
        /// </summary>
        /// <param name="classId">Product Class Identifier.</param>
        /// <param name="qbaseController">Instance of Qbase Controller Connection.</param>
        /// <param name="isCreateMissingQmodelParams">isCreateMissingQmodelParams.</param>
        public override void ProductUpdateAfterRead(uint classId, QbaseController qbaseController, bool isCreateMissingQmodelParams = true)
        {
            // Step 1: Update Dimension from Read QmodelParams.
            // Step 2: Call base method to handle specific Qbase Attribute names.
            // tep 3: Update Qschema Sizing method specific properties.
            UpdateDimensionsFromQmodelParams(isCreateMissingQmodelParams);
            base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);

            if (IsSizingMode4())
            {
                ShapeList = new List<Shape>(CylinderArrayToList());
            }

            // Handling Sizing Mode 3 and 5.
            if (IsSizingMode5() || IsSizingMode3())
            {
                ShapeList = new List<Shape>(RectanglesArrayToList());
            }

            DistinctShapeList = DistinctRectanglesArrayToList();
            RectangleRangeList = RectangleRangeArrayToList();

            // When there are no distinct shapes and no ranges, all shapes are copied into the
            // distinct list so it is not left empty.
            if ((ShapeList?.Count > 0) && DistinctShapeList.Count == 0 && RectangleRangeList.Count == 0)
            {
                if (ShapeList != null)
                {
                    foreach (var shape in ShapeList)
                    {
                        DistinctShapeList.Add(shape);
                    }
                }
            }
        }

        /// <summary>
        /// Update the product before write Qbase Data.
        /// </summary>
        /// <param name="updateVersion">Update version.</param>
        public override void ProductUpdateBeforeSave(bool updateVersion = true)
        {
            // Step 1: Update Qmodel Params from Dimensions.
            // Step 2: Sync Dimensions for Shape Number Generation.
            // Step 3: Handle Qschema Sizing method specific properties. (SizingMode 3,4,5).
            // Step 4: Call base method to refresh product.
            UpdateQmodelParamsFromDimensions();

            // The shape lists are written back to their arrays only in sizing modes 3, 4 and 5,
            // and this must happen before the base save.
            if (IsSizingMode3Or4Or5())
            {
                ShapeListToArray();
                DistinctShapeListToArray();
                RectangleRangeListToArray();
            }

            base.ProductUpdateBeforeSave(updateVersion);
        }

    }
}

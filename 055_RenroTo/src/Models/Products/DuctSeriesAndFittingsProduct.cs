/// <summary>
/// Define the DuctSeriesAndFittingsProduct type.
/// </summary>
namespace RenroTo.Models.Products
{
    using RenroTo;
    using RenroTo.QbaseHandlers;
    using RenroTo.Models.OverridedMagiQpd;
    using RenroTo.Utils;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    ///  AIR Duct Series and Fitting
    /// </summary>
    public class DuctSeriesAndFittingsProduct : CodeStructProduct
    {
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
            // Dimensions are loaded before the base read, and the shape lists are built from the
            // attributes that the base read fills.
            base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);

            if (IsSizingMode4())
            {
                ShapeList = new List<Shape>(CylinderArrayToList());
            }

            // Handling Sizing Mode 3 and 5.
            if (IsSizingMode5() || IsSizingMode3())
            {
                // Modes 3 and 5 run after mode 4 and overwrite ShapeList if more than one mode
                // check is true.
                ShapeList = new List<Shape>(RectanglesArrayToList());
            }

            DistinctShapeList = DistinctRectanglesArrayToList();
            RectangleRangeList = RectangleRangeArrayToList();

            // If there are no distinct shapes and no ranges, every shape is copied into
            // DistinctShapeList so the distinct list is never left empty when shapes exist.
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

            // check whether duct is rectangle form or round form
            checkDuctForm();

            // Handling of attribute qpdSubTypeCode based on duct shape
            if (Attributes.ContainsKey("qpdSubTypeCode"))
            {
                if (Attributes["qpdSubTypeCode"].GetValue<List<short>>() == null || Attributes["qpdSubTypeCode"].GetValue<List<short>>().Count == 0)
                {
                    if (IsRoundDuct)
                    {
                        Attributes["qpdSubTypeCode"].SetValue(new List<short>() { 0, 0, 0, 0, 0 });
                    }
                    else if (IsRectangleDuct)
                    {
                        Attributes["qpdSubTypeCode"].SetValue(new List<short>() { 1, 0, 0, 0, 0 });
                    }
                    else  // Default case
                    {
                        Attributes["qpdSubTypeCode"].SetValue(new List<short>() { 0, 0, 0, 0, 0 });
                    }
                }
            }

            // if the connection Types are not assigned, assign it with default 0 for all
            if (Attributes.ContainsKey("connectionTypeId"))
            {
                if (Attributes["connectionTypeId"].GetValue<List<short>>() == null || Attributes["connectionTypeId"].GetValue<List<short>>().Count == 0)
                {
                    // connectionTypeId expects 4 inputs when the duct is reduction
                    if (ClassID == 6248514u)
                    {
                        // The first matching branch decides the count, so the IDs 6247490, 6248514
                        // and 6248770 in the two-input list never reach it.
                        Attributes["connectionTypeId"].SetValue(new List<short>() { 0, 0, 0, 0 });
                    }

                    // connectionTypeId expects 3 inputs when the duct is transition or Angle Dividing
                    else if (ClassID == 6247490u ||
                        ClassID == 6248770u)
                    {
                        Attributes["connectionTypeId"].SetValue(new List<short>() { 0, 0, 0 });
                    }

                    // connectionTypeId expects 2 inputs when the duct is bend, Branch, Flow Divider,
                    // Transition Rectangle To Oval, Transition Oval To Round, Transition Rectangle To Round, offset and Objective Rectangle
                    else if (ClassID == 6242882u ||
                        ClassID == 6247234u ||
                        ClassID == 6244930u ||
                        ClassID == 6246978u ||
                        ClassID == 6247490u ||
                        ClassID == 6248514u ||
                        ClassID == 6248770u)
                    {
                        Attributes["connectionTypeId"].SetValue(new List<short>() { 0, 0 });
                    }
                    else
                    {
                        Attributes["connectionTypeId"].SetValue(new List<short>() { 0 });
                    }
                }
            }

            // Explicit code line to add the extra new connectionTypeId in Bend and Anglevalve
            if (ClassID == 6247490u || ClassID == 6248770u)
            {
                if (Attributes.ContainsKey("connectionTypeId") && Attributes["connectionTypeId"].GetValue<List<short>>() != null)
                {
                    List<short> connectionTypeId = Attributes["connectionTypeId"].GetValue<List<short>>();
                    if (connectionTypeId.Count == 1)
                    {
                        // Older data for these two classes is padded with 0 up to three connection
                        // types; lists already longer than that are left as they are.
                        Attributes["connectionTypeId"].SetValue(new List<short>() { connectionTypeId[0], 0, 0 });
                    }
                    else if (connectionTypeId.Count == 2)
                    {
                        Attributes["connectionTypeId"].SetValue(new List<short>() { connectionTypeId[0], connectionTypeId[1], 0 });
                    }
                }
            }

            // Upgrade the connectiontype for Reduction from 2 to 4
            if (ClassID == 6248514u)
            {
                if (Attributes.ContainsKey("connectionTypeId") && Attributes["connectionTypeId"].GetValue<List<short>>() != null)
                {
                    List<short> connectionTypeId = Attributes["connectionTypeId"].GetValue<List<short>>();
                    if (connectionTypeId.Count == 1)
                    {
                        // Reduction data is padded with 0 up to four entries while keeping the
                        // existing values.
                        Attributes["connectionTypeId"].SetValue(new List<short>() { connectionTypeId[0], 0, 0, 0 });
                    }
                    else if (connectionTypeId.Count == 2)
                    {
                        Attributes["connectionTypeId"].SetValue(new List<short>() { connectionTypeId[0], connectionTypeId[1], 0, 0 });
                    }
                    else if (connectionTypeId.Count == 3)
                    {
                        Attributes["connectionTypeId"].SetValue(new List<short>() { connectionTypeId[0], connectionTypeId[1], connectionTypeId[2], 0 });
                    }
                }
            }

            // make all the new created object shape number as read only.
            if (Attributes.ContainsKey("shapeNumber") && Attributes["shapeNumber"].IsValueSet)
            {
                // Once a shape number is set, the product is no longer editable.
                IsEditEnabled = false;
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

            if (IsSizingMode3Or4Or5())
            {
                ShapeListToArray();
                DistinctShapeListToArray();
                RectangleRangeListToArray();
            }

            if (Attributes.ContainsKey("connectionTypeId") && Attributes["connectionTypeId"].GetValue<List<short>>() != null)
            {
                List<short> connectionTypeId = Attributes["connectionTypeId"].GetValue<List<short>>();
                if (ClassID == 6248514u)
                {
                    // connectionTypeId expects only 4 inputs when the duct is reduction
                    if (connectionTypeId.Count > 4)
                    {
                        Attributes["connectionTypeId"].SetValue(new List<short>() { connectionTypeId[0], connectionTypeId[1], connectionTypeId[2], connectionTypeId[3] });
                    }
                    else if (connectionTypeId.Count < 4)
                    {
                        // A short list is filled by repeating its first value, not by keeping the
                        // later entries; an empty list throws here.
                        Attributes["connectionTypeId"].SetValue(new List<short>() { connectionTypeId[0], connectionTypeId[0], connectionTypeId[0], connectionTypeId[0] });
                    }
                }
                else if (ClassID == 6247490u ||
                    ClassID == 6248770u)
                {
                    // connectionTypeId expects only 3 inputs when the duct is transition or Angle Dividing
                    if (connectionTypeId.Count > 3)
                    {
                        Attributes["connectionTypeId"].SetValue(new List<short>() { connectionTypeId[0], connectionTypeId[1], connectionTypeId[2] });
                    }
                    else if (connectionTypeId.Count < 3)
                    {
                        Attributes["connectionTypeId"].SetValue(new List<short>() { connectionTypeId[0], connectionTypeId[0], connectionTypeId[0] });
                    }

                }
                else if (ClassID == 6242882u ||
                        ClassID == 6247234u ||
                        ClassID == 6244930u ||
                        ClassID == 6246978u ||
                        ClassID == 6247490u ||
                        ClassID == 6248514u ||
                        ClassID == 6248770u)
                {
                    // connectionTypeId expects only 2 inputs when the duct is bend,Branch,Flow Divider,
                    // Transition Rectangle To Oval, Transition Oval To Round and Transition Rectangle To Round
                    if (connectionTypeId.Count > 2)
                    {
                        Attributes["connectionTypeId"].SetValue(new List<short>() { connectionTypeId[0], connectionTypeId[1] });
                    }
                    else if (connectionTypeId.Count < 2)
                    {
                        Attributes["connectionTypeId"].SetValue(new List<short>() { connectionTypeId[0], connectionTypeId[0] });
                    }
                }
                else
                {
                    // "connectionTypeId" expects only 1 input when the duct is "straight_rectangle or fittings(Elbow, Cap, 
                    // lateral, tee, lobster_elbow, endpipe, CrossTee, Y_Junction, CrossTee_Oblique)",
                    // data is selected in index 0 so only index[0] value can be taken
                    Attributes["connectionTypeId"].SetValue(new List<short>() { connectionTypeId[0] });
                }
            }

            base.ProductUpdateBeforeSave(updateVersion);
        }

        /// <summary>
        /// Occurs while a new product is created.
        /// </summary>
        /// <param name="isCreatedByTemplate">is created by template.</param>
        /// <param name="qbaseController">Active product qbase controller.</param>
        public override void ProductSpecificInitializationOnCreate(bool isCreatedByTemplate, QbaseController qbaseController)
        {
            // if the connection Types are not assigned, assign it with default 0 for all
            if (Attributes.ContainsKey("connectionTypeId"))
            {
                // Unlike the read path, creation always overwrites connectionTypeId, whatever
                // value it already has.
                if (ClassID == 6248514u)
                {
                    // connectionTypeId expects 4 inputs when the duct is reduction
                    Attributes["connectionTypeId"].SetValue(new List<short>() { 0, 0, 0, 0 });
                }
                else if (ClassID == 6247490u ||
                    ClassID == 6248770u)
                {
                    // connectionTypeId expects 3 inputs when the duct is transition or Angle Dividing
                    Attributes["connectionTypeId"].SetValue(new List<short>() { 0, 0, 0 });
                }
                else if (ClassID == 6242882u ||
                    ClassID == 6247234u ||
                    ClassID == 6244930u ||
                    ClassID == 6246978u ||
                    ClassID == 6247490u ||
                    ClassID == 6248514u ||
                    ClassID == 6248770u)
                {
                    // connectionTypeId expects 2 inputs when the duct is bend, Branch, Flow Divider,
                    // Transition Rectangle To Oval, Transition Oval To Round and Transition Rectangle To Round
                    Attributes["connectionTypeId"].SetValue(new List<short>() { 0, 0 });
                }
                else
                {
                    Attributes["connectionTypeId"].SetValue(new List<short>() { 0 });
                }
            }

            // Assign qpdSubTypeCode based on the duct shape selected
            if (Attributes.ContainsKey("qpdSubTypeCode"))
            {
                if (IsRoundDuct)
                {
                    Attributes["qpdSubTypeCode"].SetValue(new List<short>() { 0, 0, 0, 0, 0 });
                }
                else if (IsRectangleDuct)
                {
                    Attributes["qpdSubTypeCode"].SetValue(new List<short>() { 1, 0, 0, 0, 0 });
                }
            }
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

            // Generic or standard manufacturers also exclude CLOUD; only non-generic products of
            // class 6243394 exclude CRV. The exclude argument is ignored.
            if (CommonUtils.IsGenericOrStandard(QbaseController.Current.Manufacturer))
            {
                excludeString += ",CLOUD";
            }
            else if (this.ClassID == 6243394u)
            {
                excludeString += ",CRV";
            }

            base.HandleExcludeApplication(excludeString, false);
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
            return base.Clone<DuctSeriesAndFittingsProduct>(selectedAttributes, cloneClassID, selectedDatasets);
        }

        /// <summary>
        /// Check the parent duct is rectangle forn round form
        /// </summary>
        public void checkDuctForm()
        {
            if (Attributes.ContainsKey("CodeStructALL"))
            {
                string codeStructALL = Attributes["CodeStructALL"].GetValue<string>();
                if(!string.IsNullOrEmpty(codeStructALL))
                {
                    // A code structure holding both "{H" and "{B" counts as rectangular; otherwise
                    // "{D" marks it as round. If neither matches, both flags keep their earlier
                    // values.
                    if (codeStructALL.Contains("{H") && codeStructALL.Contains("{B"))
                    {
                        IsRectangleDuct = true;
                        IsRoundDuct = false;
                        return;
                    }
                    else if (codeStructALL.Contains("{D"))
                    {
                        IsRectangleDuct = false;
                        IsRoundDuct = true;
                    }
                }
            }
        }
    }
}

/*
 * Specializes the general ventilation product with per-type attribute tables and sizing-mode
 * handling. The attribute tables are built once under locks and shared by all instances. On read,
 * the base read must run first so the sizing mode is known; then, for sizing modes 3 to 5, the
 * shape, distinct-shape and rectangle-range lists are built from stored arrays. Before a save, the
 * same lists are written back before the base save. Duct geometry comes from a 3D model, either a
 * given stream or one fetched through the controller. Its first two connection points decide
 * whether the duct bends at a right angle, which selects sizing mode 2 on creation.
 */
using RenroTo.Utils;
using RenroTo.Models.OverridedMagiQpd;
using static RenroTo.Models.OverridedMagiQpd.aid;
using RenroTo.QbaseHandlers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Qdraw;
using static RenroTo.Utils.CommonUtils;

namespace RenroTo.Models.Products
{
    public class ComponentsProduct : GeneralVentilationProduct
    {
        private static readonly object MandatoryAttributesLock = new object();
        /// <summary>
        /// Built on first access and then shared by every instance of this type; the lock makes
        /// sure concurrent first reads cannot both build it.
        /// </summary>
        private static List<short> mandatoryAttributesForTheType = null;

        private static readonly object MandatoryAttributesWithSpecialValidationLock = new object();
        private static List<short> mandatoryAttributesWithSpecialValidationForTheType = null;

        protected override List<short> MandatoryAttributes
        {
            get
            {
                lock (MandatoryAttributesLock)
                {
                    if (mandatoryAttributesForTheType == null)
                    {
                        // Copies the base list so the base result is not changed; the array added
                        // after it is empty, so the result is the base list minus SizingMode.
                        mandatoryAttributesForTheType = new List<short>(base.MandatoryAttributes);
                        mandatoryAttributesForTheType.AddRange(new short[]
                        {
                        });
                        // Throws when any value occurs twice: for [3, 5, 3] the value 3 has first
                        // index 0 and last index 2, so the indices differ and the exception fires.
                        if (mandatoryAttributesForTheType.Exists(item =>
                            !mandatoryAttributesForTheType.FindIndex(pred => pred == item)
                              .Equals(mandatoryAttributesForTheType.FindLastIndex(pred => pred == item))))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesForTheType list!");
                        }
                        // Removed after the duplicate check, so at most one occurrence exists and
                        // Remove drops it entirely; sizing mode is therefore not mandatory for
                        // this type.
                        mandatoryAttributesForTheType.Remove((short)MCAttr.SizingMode);
                    }
                }
                // Every caller receives the same list instance, so a change made through one
                // product is seen by all of them.
                return mandatoryAttributesForTheType;
            }
        }

        protected override List<short> MandatoryAttributesWithSpecialValidation
        {
            get
            {
                lock (MandatoryAttributesWithSpecialValidationLock)
                {
                    if (mandatoryAttributesWithSpecialValidationForTheType == null)
                    {
                        // Unlike the mandatory list, nothing is removed here, so this equals the
                        // base list as long as that list has no duplicates.
                        mandatoryAttributesWithSpecialValidationForTheType = new List<short>(base.MandatoryAttributesWithSpecialValidation);
                        mandatoryAttributesWithSpecialValidationForTheType.AddRange(new short[]
                        {
                        });
                        if (mandatoryAttributesWithSpecialValidationForTheType.Exists(item =>
                            !mandatoryAttributesWithSpecialValidationForTheType.FindIndex(pred => pred == item)
                              .Equals(mandatoryAttributesWithSpecialValidationForTheType.FindLastIndex(pred => pred == item))))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesWithSpecialValidationForTheType list!");
                        }
                    }
                }
                return mandatoryAttributesWithSpecialValidationForTheType;
            }
        }

        private static readonly object AIDToElemNamesLock = new object();
        private static Dictionary<short, string> aidToElemNamesForTheType = null;

        protected override Dictionary<short, string> AIDToElemNames
        {
            get
            {
                lock (AIDToElemNamesLock)
                {
                    lock (AIDToElemNamesLock)
                    {
                        // Filled once, as a copy of the base table, on the first access; later
                        // calls return the same shared dictionary.
                        if (aidToElemNamesForTheType == null)
                        {
                            aidToElemNamesForTheType = new Dictionary<short, string>();
                            InitAIDToElemNames();
                        }
                        return aidToElemNamesForTheType;
                    }
                }
            }
        }

        private void InitAIDToElemNames()
        {
            // Add would throw on a repeated key, but the source is itself a dictionary, so its
            // keys are already unique.
            foreach (var item in base.AIDToElemNames)
            {
                aidToElemNamesForTheType.Add(item.Key, item.Value);
            }
        }

        public override bool Fill(XElement productInfo)
        {
            // A null element fails at once without calling the base fill.
            if (productInfo == null)
                return false;

            bool result = base.Fill(productInfo);
            // Runs after the base fill, so the mode-2 value set here is the one that remains.
            SetValueForAttributeIfKeyExist(eaid.GetMCName((short)MCAttr.SizingMode), SIZING_MODE_2);
            foreach (short aid in new short[] { })
            {
                // The non-short-circuit | makes SetAttribute run for every id, and a failed set
                // lowers the result only for a mandatory id. The id array is empty, so the result
                // is the base fill's result.
                result &= !MandatoryAttributes.Contains(aid) | SetAttribute(productInfo, typeof(XElement), aid);
            }
            return result;
        }

        public override bool Validate()
        {
            // Validity here is exactly the base validation.
            if (!base.Validate())
                return false;
            return true;
        }

        public override void ProductUpdateAfterRead(uint classId, QbaseController qbaseController, Boolean isCreateMissingQmodelParams = true)
        {
            base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);

            // After base.ProductUpdateAfterRead. SizeingMode.value is needed.
            IsAngle90BetweenConnectionPoints = IsDuctAngle90Degrees(qbaseController, null);

            // Only sizing modes 3, 4 and 5 keep shape lists: mode 4 reads cylinders, while modes 3
            // and 5 read rectangles.
            if (IsSizingMode3Or4Or5())
            {
                if (IsSizingMode4())
                {
                    ShapeList = new List<Shape>(CylinderArrayToList());
                }
                if (IsSizingMode5() || IsSizingMode3())
                {
                    ShapeList = new List<Shape>(RectanglesArrayToList());
                }

                DistinctShapeList = DistinctRectanglesArrayToList();
                RectangleRangeList = RectangleRangeArrayToList();

                // Fallback. If shaperectanglearray is empty use the shape (vi) catalogdata instead
                if (ShapeList?.Count > 0 && DistinctShapeList.Count == 0 && RectangleRangeList.Count == 0)
                {
                    if (ShapeList != null)
                    {
                        foreach (var item in ShapeList)
                        {
                            // Reached only when the stored distinct and range arrays gave nothing,
                            // so the distinct list becomes an item-by-item copy of the catalog
                            // shape list.
                            DistinctShapeList.Add(item);
                        }
                    }
                }
            }

        }

        public override void AfterModelChanged()
        {
            // Variant method and code number are reconciled. When both are set, the code number is
            // cleared. When the variant method attribute exists but is empty and a code number is
            // set, the code number moves into it and is then cleared. Example: method empty and
            // code A1 ends as method A1 and an empty code.
            ProductAttribute variantMethod = null;
            TryGetAttribute((short)MCAttr.VariantMethod, out variantMethod);
            String specialVariantMethod = variantMethod?.GetValue<String>();

            ProductAttribute codeNumberAttribute = null;
            TryGetAttribute((short)MCAttr.CodeNumber, out codeNumberAttribute);
            String variantCodeNumber = codeNumberAttribute?.GetValue<String>();

            // If both code number and variant method exist, then clear code number
            if (!CommonUtils.IsNullOrEmpty(specialVariantMethod) && !CommonUtils.IsNullOrEmpty(variantCodeNumber))
            {
                // Clear code number
                codeNumberAttribute.Clear();
            }
            // Else, if variant method doesn't exist but variant number does, then use it and swap
            else if (variantMethod != null && CommonUtils.IsNullOrEmpty(specialVariantMethod) && !CommonUtils.IsNullOrEmpty(variantCodeNumber))
            {
                // VariantMethod exists here. If only CodeNumber exists, the code number is kept.
                variantMethod.SetValue<String>(variantCodeNumber);
                // Clear code number
                codeNumberAttribute.Clear();
            }

            // Editing is enabled only while the exclude list is recomputed, then turned off again
            // before the base handler runs.
            IsEditEnabled = true;
            HandleExcludeApplication();
            IsEditEnabled = false;

            base.AfterModelChanged();
        }

        public override void ProductUpdateBeforeSave(Boolean updateVersion = true)
        {
            // EA14597: Force save DividerAttenuation value into mode 2 for one way noise calculations
            // EA14789 DividerAttenuation has been deprecated - thickness should be copied into silencermaintitle instead
            if (IsNotSModeTwo() && this.Variants.Count > 0)
            {
                // Only for products not in mode 2 that have variants: the first variant's divider
                // attenuation attribute replaces this product's, and its silencer main title is
                // taken as well when the variant has one.
                Attributes[CommonUtils.GetName(() => MCAttr.DividerAttenuation)] = Variants[0].Attributes[CommonUtils.GetName(() => MCAttr.DividerAttenuation)];

                // FDG-255 Silencer.SilencerMainTitle is removed but can some old types use it,
                // and this is may only way to get it Duct and Silencer.
                if (this.Variants[0].TryGetAttribute((short)MCAttr.SilencerMaintitle, out ProductAttribute silencerMaintitleAttr))
                {
                    Attributes[CommonUtils.GetName(() => MCAttr.SilencerMaintitle)] = silencerMaintitleAttr;
                }
            }

            if (IsSizingMode3Or4Or5())
            {
                // Writes the lists built after the read back into their arrays before the base
                // save runs; modes outside 3 to 5 keep no lists.
                ShapeListToArray();
                DistinctShapeListToArray();
                RectangleRangeListToArray();
            }

            base.ProductUpdateBeforeSave(updateVersion);
        }

        // Sets default values for attributes that have them. Overriden (adds stuff at the end) in
        // children tpyes so that those attributes are also set
        public override void ProductSpecificInitializationOnCreate(Boolean isCreatedByTemplate, QbaseController qbaseController)
        {
            // Runs for products not created from a template, and for template products already in
            // sizing mode 3. A right-angle duct gets mode 2; otherwise the mode comes from the
            // geometry.
            if (!isCreatedByTemplate || IsSizingMode3())
            {
                IsAngle90BetweenConnectionPoints = IsDuctAngle90Degrees(qbaseController, null);

                ProductAttribute attribute = new ProductAttribute();

                if (IsAngle90BetweenConnectionPoints)
                {
                    attribute.SetValue(SIZING_MODE_2);
                }
                else
                {
                    attribute.SetValue(GetSizingModeFromGeometry());
                }

                // The newly built attribute replaces the sizing mode entry by name.
                SetAttribute<short>(CommonUtils.GetName(() => MCAttr.SizingMode), attribute);
            }
        }

        public bool IsDuctAngle90Degrees(QbaseController qbaseController, MemoryStream memoryStream)
        {
            // Only flexible ducts can report a right angle; any other class returns false without
            // reading the model.
            if (this.ClassID != (uint)QCT.Flexibleduct)
                return false;

            CQmdConnectionPoint[] connectionPointArray = GetDuctConnectionPointsFromModel(qbaseController, memoryStream);
            // Fewer than two points, including no array at all, counts as not right-angled; only
            // the first two points are compared.
            if (connectionPointArray == null || connectionPointArray.Length < 2)
                return false;
            return CommonUtils.GetPortOrientation(connectionPointArray[0], connectionPointArray[1]) == ConnectionPortOrientation.RightAngle;
        }

        public override void HandleExcludeApplication(String exclude = "")
        {
            // An empty argument picks a default pair by product kind. Round ducts are checked
            // first, so a product that is both LOD-only and in modes 3 to 5 gets the round-duct
            // pair.
            if (exclude.Equals(String.Empty))
            {
                // Round ducts
                if (IsLodOnly)
                {
                    base.HandleExcludeApplication($"{MCAppId.MC182},{MCAppId.MRV182}");
                }
                // Rectangular flexible ducts
                else if (IsSizingMode3Or4Or5())
                {
                    base.HandleExcludeApplication($"{MCAppId.MC161},{MCAppId.MRV151}");
                }
                // Other products
                else
                {
                    base.HandleExcludeApplication($"{MCAppId.MC151},{MCAppId.MRV151}");
                }
            }
            else
            {
                // An explicit list is passed through unchanged.
                base.HandleExcludeApplication(exclude);
            }
        }

        public Qdraw.CQmdConnectionPoint[] GetDuctConnectionPointsFromModel(QbaseController qbaseController, MemoryStream memoryStream)
        {
            Qdraw.C3dGeometry qmodelReader = new Qdraw.C3dGeometry();
            Qdraw.CQmdConnectionPoint[] connectionPointArray = null;

            // With no stream given, the model is fetched through the controller: the first-mill
            // model name is used, falling back to the model id when that name is empty.
            if (memoryStream == null)
            {
                if (qbaseController == null)
                    new ErrorHandler().AddFatalError(new PException("Database is not open."));
                else
                {
                    ProductAttribute productAttribute;
                    this.TryGetAttribute(CommonUtils.GetName(() => MCAttr.Model1stMill), out productAttribute);
                    var modelFileName = productAttribute.GetValue<String>();
                    if (modelFileName == String.Empty)
                    {
                        this.TryGetAttribute(CommonUtils.GetName(() => MCAttr.ModelId), out productAttribute);
                        modelFileName = productAttribute.GetValue<String>();
                    }
                    if (!String.IsNullOrEmpty(modelFileName))
                        qbaseController.Get3DGeometry(modelFileName, ref memoryStream);
                }
            }

            // Failures here and below are recorded through ErrorHandler rather than thrown, so
            // callers must handle a null or short array in the result.
            if (!qmodelReader.setQModel(ref memoryStream))
            {
                new ErrorHandler().AddFatalError(new PException("Setting Qmodel did not succeed"));
            }
            // Requests the points with ids 201 and 202; if that fails, a warning is recorded and
            // the array can stay null.
            if (!qmodelReader.getConnectionPoints(201, 202, ref connectionPointArray))
            {
                new ErrorHandler().AddWarning("Connection ports are not available");
            }

            return connectionPointArray;
        }

        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            // Always clones as ComponentsProduct, whatever T or target class id is passed.
            return base.Clone<ComponentsProduct>(selectedAttributes, cloneClassID, selectedDatasets);
        }
    }
}

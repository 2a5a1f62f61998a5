/*
 * Extends CodeStructProduct with radiator data: water volume rectangles, thermal output entries
 * and effective areas. Each is held as an in-memory list and stored as an attribute array or a
 * float list. ProductUpdateAfterRead rebuilds those lists from the attributes, and
 * ProductUpdateBeforeSave writes them back, so edits to the lists reach storage only through a
 * save. For ClassID 5392456, the Params and McrIsVolumeForHeights attributes switch between the
 * thermal output and water volume modes. For other classes the mode properties always report true
 * and their setters do nothing. Clone re-runs the read step on the copy so its lists match its
 * attributes.
 */
using RenroTo.Models.OverridedMagiQpd;
using static RenroTo.Models.OverridedMagiQpd.aid;
using RenroTo.QbaseHandlers;
using RenroTo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenroTo.Models.Products
{
    public class RadiatorsProduct : CodeStructProduct
    {
        /// <summary>
        /// Filled from CalcWVRectangles on read and written back on save; width and height are
        /// narrowed to short when stored.
        /// </summary>
        public List<Rectangles> WaterVolumeList { get; set; }
        /// <summary>
        /// Built on read only when IsThermalOutputUsingEN422 is false. Each entry carries a height
        /// plus FiiN and NValue read from ThermalOutput.
        /// </summary>
        public List<Rectangles> ThermalOutputList { get; set; }
        /// <summary>
        /// Mirrors the EffectiveArea attribute; a null list here makes the save leave that
        /// attribute alone.
        /// </summary>
        public List<EffectiveArea> EffectiveAreas { get; set; }

        /// <summary>
        /// if true, calculate the thermal output according to EN 422 if else caculate the thermal ouput from the ThemalOutput list attribute
        /// </summary>
        public bool IsThermalOutputUsingEN422
        {
            get
            {
                // True unless ClassID is 5392456 and the first Params value is 6; a null or empty
                // Params list also gives true.
                bool value = true;
                if (ClassID == 5392456)
                {
                    var pattr = Attributes["Params"].GetValue<List<float>>();
                    if (pattr != null && pattr.Count > 0 && Attributes["Params"].GetValue<List<float>>()[0] == 6)
                    {
                        value = false;
                    }
                }

                return value;
            }
            set
            {
                if (ClassID == 5392456)
                {
                    //Set a default/empty value to avoid to saving Params
                    Attributes["Params"].SetValue(new List<float>());
                    if (value)
                    {
                        // Both modes start from an empty Params list and pass 2 or 6 with
                        // different trailing arguments; the getter tests only the first value
                        // against 6.
                        SetValueForAttributeIfKeyExist("Params", (float)2, 0, (int)6);
                    }
                    else
                    {
                        SetValueForAttributeIfKeyExist("Params", (float)6, 0, (int)3);
                    }
                }
            }
        }
        /// <summary>
        /// if true uses list of heights for water volume when calculating. Else uses list of sizes for water volume
        /// </summary>
        public bool IsVolumeForSeparateHeights
        {
            get
            {
                // Only ClassID 5392456 reads McrIsVolumeForHeights; a stored 0 gives false and any
                // other byte gives true.
                bool value = true;

                if (ClassID == 5392456 && Attributes["McrIsVolumeForHeights"].GetValue<byte>() == 0)
                {
                    value = false;
                }

                return value;
            }
            set
            {
                if (ClassID == 5392456)
                {
                    // Setting this to true stores 1, which makes IsVolumeForSeparateSizes read
                    // false.
                    Attributes["McrIsVolumeForHeights"].SetValue(value ? Convert.ToByte(1) : Convert.ToByte(0));
                }
            }
        }
        /// <summary>
        /// if true uses list of sizes for water volume when calculating. Else uses list of heights for water volume
        /// </summary>
        public bool IsVolumeForSeparateSizes
        {
            get
            {
                bool value = true;

                // Reads the same byte as IsVolumeForSeparateHeights, but here a stored 1 gives
                // false.
                if (ClassID == 5392456 && Attributes["McrIsVolumeForHeights"].GetValue<byte>() == 1)
                {
                    value = false;
                }

                return value;
            }
            set
            {
                if (ClassID == 5392456)
                {
                    // Stores the opposite byte to the heights setter, so setting Sizes to true
                    // stores 0.
                    Attributes["McrIsVolumeForHeights"].SetValue(value ? Convert.ToByte(0) : Convert.ToByte(1));
                }
            }
        }
        public override void ProductUpdateAfterRead(uint classId, QbaseController qbaseController, bool isCreateMissingQmodelParams = true)
        {
            // Dimensions are refreshed from qmodel params before the base read, and the lists
            // below are rebuilt only after it.
            UpdateDimensionsFromQmodelParams(isCreateMissingQmodelParams);
            base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);

            ShapeList = RectanglesArrayToList();
            DistinctShapeList = DistinctRectanglesArrayToList();
            RectangleRangeList = RectangleRangeArrayToList();
            EffectiveAreas = EffectiveAreaArrayToList();
            // Fallback for when only plain shapes were stored: each rectangle is copied into
            // DistinctShapeList as a Shape. Example: three shapes, no distinct shapes and no
            // ranges give three distinct shapes.
            if (ShapeList.Count > 0 && DistinctShapeList.Count == 0 && RectangleRangeList.Count == 0)
            {
                foreach (var rectangle in ShapeList)
                {
                    DistinctShapeList.Add((Shape)rectangle);
                }
            }
            WaterVolumeList = WaterVolumeRectanglesArrayToList();
            // Runs last and depends on Params through IsThermalOutputUsingEN422.
            InitializeThermalOutputList();
        }

        public override void ProductSpecificInitializationOnCreate(bool isCreatedByTemplate, QbaseController qbaseController)
        {
            if (ClassID == 5392456)
            {
                // A stored 0 is switched to heights mode, so new radiators of this class start
                // with IsVolumeForSeparateHeights true.
                if (Attributes["McrIsVolumeForHeights"].GetValue<byte>() == 0)
                {
                    IsVolumeForSeparateHeights = true;
                }
                // Emptying Params leaves IsThermalOutputUsingEN422 reporting true for the new
                // product.
                Attributes["Params"].SetValue(new List<float>());
                Attributes["volumeParams"].SetValue(new List<float>());
            }
        }

        public override void ProductUpdateBeforeSave(bool updateVersion = true)
        {
            // Save reverses the read: list data is pushed into attribute arrays first, the thermal
            // output attribute is then adjusted, and the base save runs last.
            UpdateQmodelParamsFromDimensions();

            RectanglesListToArray();
            DistinctShapeListToArray();
            RectangleRangeListToArray();
            WaterVolumeRectanglesListToArray();
            EffectiveAreaListToArray();

            TryGetAttribute(CommonUtils.GetName(() => Attributes["ThermalOutput"]), out ProductAttribute thermalOutputAttribute);
            if (thermalOutputAttribute != null)
            {
                var thermalOutputAttributeData = thermalOutputAttribute.GetValue<List<float>>();
                if (thermalOutputAttributeData != null)
                {
                    // An empty ThermalOutput list gets Params set with the same call the
                    // IsThermalOutputUsingEN422 setter makes for false. ThermalOutput is then
                    // filled from ThermalOutputList when that list has entries.
                    if (thermalOutputAttributeData.Count == 0)
                    {
                        SetValueForAttributeIfKeyExist("Params", (float)6, 0, (int)3);
                        if (ThermalOutputList != null && ThermalOutputList.Count > 0)
                        {
                            ThermalOutputToParams();
                        }
                    }
                    else if (!IsThermalOutputUsingEN422)
                    {
                        ThermalOutputToParams();
                    }
                    else
                    {
                        // In EN422 mode, a list that starts with 2 and holds more than five values
                        // loses the element at index 5; for example, seven values become six.
                        if (thermalOutputAttributeData[0] == 2 && thermalOutputAttributeData.Count > 5)
                        {
                            thermalOutputAttributeData.RemoveAt(5);
                        }
                    }
                }
            }

            base.ProductUpdateBeforeSave(updateVersion);
        }

        public override void HandleExcludeApplication(string exclude = "")
        {
            if (exclude.Equals(string.Empty))
            {
                if (IsLodOnly)
                {
                    base.HandleExcludeApplication("MC182,MRV182");
                }
                else
                {
                    base.HandleExcludeApplication("MC161,MRV151");
                }
            }
            else
            {
                base.HandleExcludeApplication(exclude);
            }
        }
        public List<Rectangles> WaterVolumeRectanglesArrayToList()
        {
            TryGetAttribute(CommonUtils.GetName(() => Attributes["CalcWVRectangles"]), out ProductAttribute rectanglesAttribute);
            List<Rectangles> WaterVolumeList = new List<Rectangles>();
            if (rectanglesAttribute != null && rectanglesAttribute.GetValue<object[]>() != null)
            {
                // The typed foreach casts each stored object to CMcrRectanglesWV; an element of
                // another type throws InvalidCastException.
                foreach (CMcrRectanglesWV cRectangle in rectanglesAttribute.GetValue<object[]>())
                {
                    Rectangles rectangle = new Rectangles(cRectangle.Width, cRectangle.Height, cRectangle.Volume);
                    WaterVolumeList.Add(rectangle);
                }
            }
            return WaterVolumeList;
        }
        public void WaterVolumeRectanglesListToArray()
        {
            List<CMcrRectanglesWV> cRectanglesList = new List<CMcrRectanglesWV>();

            // A null WaterVolumeList still writes an empty array and so clears the stored
            // rectangles, unlike EffectiveAreaListToArray.
            if (WaterVolumeList != null)
            {
                foreach (var rectangle in WaterVolumeList)
                {
                    CMcrRectanglesWV cRectangle = new CMcrRectanglesWV
                    {
                        Width = (short)rectangle.WidthAsLong,
                        Height = (short)rectangle.HeightAsLong,
                        Volume = rectangle.VolumeAsFloat
                    };
                    cRectanglesList.Add(cRectangle);
                }
            }

            if (TryGetAttribute(CommonUtils.GetName(() => Attributes["CalcWVRectangles"]), out ProductAttribute rectanglesAttribute))
            {
                rectanglesAttribute.SetValue<object[]>(cRectanglesList.ToArray());

            }
        }
        public void InitializeThermalOutputList()
        {
            // The list is replaced even in EN422 mode, where it stays empty.
            ThermalOutputList = new List<Rectangles>();
            if (!IsThermalOutputUsingEN422)
            {
                TryGetAttribute(CommonUtils.GetName(() => Attributes["ThermalOutput"]), out ProductAttribute thermalOutputAttribute);
                if (thermalOutputAttribute != null && thermalOutputAttribute.GetValue<List<float>>() != null)
                {
                    // ThermalOutput holds one leading value followed by triples of height, FiiN
                    // and NValue; the loop starts at 1 and steps by 3. Example: with seven values,
                    // i takes 1 and 4, reading indices 1 to 3 and 4 to 6 as two entries. With six
                    // values only i = 1 runs, and the incomplete trailing pair is skipped.
                    for (int i = 1; i <= thermalOutputAttribute.GetValue<List<float>>().Count - 3; i += 3)
                    {
                        long x = (long)thermalOutputAttribute.GetValue<List<float>>()[i];
                        // Only the height comes from the list; width and volume are 0.
                        Rectangles rectangle = new Rectangles(0, x, 0);
                        rectangle.FiiNAsFloat = thermalOutputAttribute.GetValue<List<float>>()[i + 1];
                        rectangle.NValueAsFloat = thermalOutputAttribute.GetValue<List<float>>()[i + 2];
                        ThermalOutputList.Add(rectangle);
                    }
                }
            }
        }
        public void ThermalOutputToParams()
        {
            // Writes the layout InitializeThermalOutputList reads, with 6 as the leading value;
            // entries whose FiiN or NValue is 0 are dropped.
            List<float> paramsData = new List<float> { (float)6 };
            foreach (var thermalOutput in ThermalOutputList)
            {
                if (thermalOutput.FiiNAsFloat != 0 && thermalOutput.NValueAsFloat != 0)
                {
                    paramsData.Add(thermalOutput.HeightAsLong);
                    paramsData.Add(thermalOutput.FiiNAsFloat);
                    paramsData.Add(thermalOutput.NValueAsFloat);
                }
            }
            TryGetAttribute(CommonUtils.GetName(() => Attributes["ThermalOutput"]), out ProductAttribute thermalOutputAttribute);
            if (thermalOutputAttribute != null)
            {
                thermalOutputAttribute.SetValue(paramsData);
            }
        }
        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            RadiatorsProduct cloneProduct = (RadiatorsProduct)base.Clone<RadiatorsProduct>(selectedAttributes, cloneClassID, selectedDatasets);

            // Re-reading on the clone rebuilds its in-memory lists from its own attributes, using
            // QbaseController.Current.
            cloneProduct.ProductUpdateAfterRead(ClassID, QbaseController.Current);

            return cloneProduct;
        }

        public void InitializeEffectiveAreas()
        {
            if (Attributes["EffectiveArea"] != null)
            {
                _ = Attributes["EffectiveArea"].IsValueSet;
            }
        }
        /// <summary>
        /// Writes the given areas straight to EffectiveArea without updating EffectiveAreas, so a
        /// later save overwrites them whenever EffectiveAreas is not null. A null argument throws
        /// in the foreach.
        /// </summary>
        public void SetEffectiveAreas(List<EffectiveArea> effectiveAreas)
        {
            List<CEffectiveArea> cEffectiveAreas = new List<CEffectiveArea>();
            foreach (var effectiveArea in effectiveAreas)
            {
                cEffectiveAreas.Add(effectiveArea.CEffectiveArea);
            }

            Attributes["EffectiveArea"].SetValue(cEffectiveAreas.ToArray());
        }
        public List<EffectiveArea> EffectiveAreaArrayToList()
        {
            TryGetAttribute(CommonUtils.GetName(() => Attributes["EffectiveArea"]), out ProductAttribute effectiveAreaAttribute);
            List<EffectiveArea> effectiveAreaList = new List<EffectiveArea>();
            if (effectiveAreaAttribute != null && effectiveAreaAttribute.GetValue<object[]>() != null)
            {
                foreach (var cEffectiveArea in effectiveAreaAttribute.GetValue<object[]>())
                {
                    // Each stored object is cast to CEffectiveArea and wrapped in an
                    // EffectiveArea.
                    EffectiveArea effectiveArea = new EffectiveArea((CEffectiveArea)cEffectiveArea);
                    effectiveAreaList.Add(effectiveArea);
                }
            }
            return effectiveAreaList;
        }
        /// <summary>
        /// An empty list clears the stored effective areas; a null list leaves them unchanged.
        /// </summary>
        public void EffectiveAreaListToArray()
        {
            if (EffectiveAreas != null)
            {
                List<CEffectiveArea> cEffectiveAreas = new List<CEffectiveArea>();
                foreach (var effectiveArea in EffectiveAreas)
                {
                    cEffectiveAreas.Add(effectiveArea.CEffectiveArea);
                }

                if (TryGetAttribute(CommonUtils.GetName(() => Attributes["EffectiveArea"]), out ProductAttribute effectiveAreaAttribute))
                {
                    effectiveAreaAttribute.SetValue<object[]>(cEffectiveAreas.ToArray());
                }
            }
        }
        public void InitializeEffectiveAreaList()
        {
            // Leaves an empty list, so the next save clears the stored effective areas.
            EffectiveAreas = new List<EffectiveArea>();
        }
    }
}

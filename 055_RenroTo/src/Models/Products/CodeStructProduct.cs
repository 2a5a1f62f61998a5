/*
 * Moves shape data between in-memory lists (ShapeList, DistinctShapeList, RectangleRangeList) and
 * stored product attributes holding CRectangles, CMcrRectangles, CMcrRectangleRange entries or
 * short diameters. The ArrayToList methods read attributes into new lists. The ToArray methods
 * sort the lists in place when all dimension texts are filled, drop entries marked -999, narrow
 * values to short and write them back, so lists should be loaded and edited before those calls.
 * The sizing mode decides whether cylinders or rectangles are handled, and
 * GetSizingModeFromGeometry derives a mode from the 3D model's parameters. The class also adjusts
 * base behaviour for datasets, exclusion handling and saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenroTo.Utils;
using RenroTo.Models.OverridedMagiQpd;
using static RenroTo.Models.OverridedMagiQpd.aid;
using Qdraw;
using RenroTo.QbaseHandlers;
using System.IO;

namespace RenroTo.Models.Products
{
    /// <summary>
    /// Product is code struct that have shape list
    /// </summary>
    public class CodeStructProduct : Product
    {
        /// <summary>
        /// Gets, sets the shape list.
        /// </summary>
        /// <value>The shape list.</value>
        public List<Shape> ShapeList
        {
            get;
            set;
        }
        /// <summary>
        /// Builds a new dictionary from the base datasets so the base result is left untouched. It
        /// then adds ConnectionSizes unless this instance is one of the four listed product types;
        /// because "is" also matches derived types, their subclasses are excluded too.
        /// Dictionary.Add throws if the base already contains ConnectionSizes.
        /// </summary>
        public override Dictionary<Dataset, List<string>> AvailableDatasets
        {
            get
            {
                Dictionary<Dataset, List<string>> retVal = new Dictionary<Dataset, List<string>>();
                CommonUtils.ForEach(base.AvailableDatasets, x => { retVal.Add(x.Key, x.Value); });
                if (this is RadiatorsProduct !=true &&
                    this is AirTerminalDevicesProduct != true &&
                    this is ClimateBeamsProduct != true &&
                    this is PipeSeriesAndFittingsProduct != true)
                {
                    retVal.Add(Dataset.ConnectionSizes, ConnectionSizeAttributes);
                }                
                return retVal;
            }
        }
        /// <summary>
        /// Returns a fresh list of the base keys, so callers that add or remove keys do not alter
        /// the base list.
        /// </summary>
        public override List<string> BasicAttributes
        {
            get
            {
                List<string> keys = new List<string>();
                base.BasicAttributes.ForEach(x => { keys.Add(x); });
                return keys;
            }
        }
        /// <summary>
        /// Gets, sets the distinct shape list.
        /// </summary>
        /// <value>The shape list.</value>
        public List<Shape> DistinctShapeList
        {
            get;
            set;
        }
        public List<RectangleRange> RectangleRangeList
        {
            get;
            set;
        }
        /// <summary>
        /// Before the base save logic runs, an ExcludeApplication value that is non-empty and
        /// differs from a non-empty SplitProduct value is cleared. For example, split "X" with
        /// exclude "Y" clears the exclude, while exclude "X" or an empty exclude is left alone.
        /// Doing this first means the base save sees the cleared attribute.
        /// </summary>
        public override void ProductUpdateBeforeSave(bool updateVersion = true)
        {
            ProductAttribute asplit;
            TryGetAttribute(CommonUtils.GetName(() => SplitProduct), out asplit);
            if (asplit != null)
            {
                string splitString = (string)asplit.GetValue<string>();
                if (splitString != null && !splitString.Equals(string.Empty))
                {
                    ProductAttribute aexclude;
                    TryGetAttribute(CommonUtils.GetName(() => ExcludeApplication), out aexclude);
                    if (aexclude != null)
                    {
                        string excludeString = (string)aexclude.GetValue<string>();
                        if (excludeString != null && !excludeString.Equals(string.Empty) && !excludeString.Equals(splitString))
                        {
                            aexclude.Clear();
                        }
                    }
                }
            }
            base.ProductUpdateBeforeSave(updateVersion);
        }
        /// <summary>
        /// In sizing modes 3, 4 or 5 an existing non-empty ExcludeApplication value is kept, and
        /// the base handler runs only when that value is null or empty. When the attribute is
        /// missing, or in any other mode, the call always goes through to the base.
        /// </summary>
        public override void HandleExcludeApplication(string exclude = "")
        {
            ProductAttribute aexclude;
            TryGetAttribute(CommonUtils.GetName(() => ExcludeApplication), out aexclude);
            if (aexclude != null && IsSizingMode3Or4Or5())
            {
                if (aexclude.GetValue<string>() == null || aexclude.GetValue<string>().Equals(string.Empty))
                {
                    base.HandleExcludeApplication(exclude);
                }
            }
            else
            {
                base.HandleExcludeApplication(exclude);
            }            
        }
        /// <summary>
        /// Rebuilds Rectangles shapes from the stored RectanglesList array, passing 0 as each third
        /// constructor argument. A missing attribute or null array yields an empty list, and every
        /// element must be a CRectangles or the foreach cast throws.
        /// </summary>
        public List<Shape> RectanglesArrayToList()
        {
            ProductAttribute attr;
            TryGetAttribute(CommonUtils.GetName(() => RectanglesList), out attr);
            List<Shape> retVal = new List<Shape>();
            if (attr != null)
            {
                if (attr.GetValue<object[]>() != null)
                {
                    foreach (CRectangles rec in attr.GetValue<object[]>())
                    {
                        Rectangles newRectangles = new Rectangles(rec.Width, rec.Height, 0);
                        retVal.Add(newRectangles);
                    }
                }
            }
            return retVal;
        }
        /// <summary>
        /// Turns each stored short diameter in CylindersList into a Cylinder; a missing attribute
        /// or null value yields an empty list.
        /// </summary>
        public List<Cylinder> CylinderArrayToList()
        {
            ProductAttribute attr;
            TryGetAttribute(CommonUtils.GetName(() => CylindersList), out attr);
            List<Cylinder> retVal = new List<Cylinder>();
            if (attr != null)
            {
                if (attr.GetValue<List<short>>() != null)
                {
                    foreach (short x in attr.GetValue<List<short>>())
                    {
                        Cylinder newCylinder = new Cylinder(x);
                        retVal.Add(newCylinder);
                    }
                }
            }
            return retVal;
        }
        /// <summary>
        /// Mode 4 writes cylinders, modes 3 and 5 write rectangles, and other modes write nothing.
        /// ShapeList must hold only the element type of the chosen writer, because each writer's
        /// foreach casts every entry.
        /// </summary>
        public void ShapeListToArray()
        {
            if (IsSizingMode4())
            {
                CylinderListToArray();
            }
            if (IsSizingMode5() || IsSizingMode3())
            {
                RectanglesListToArray();
            }
        }        
        /// <summary>
        /// Writes ShapeList into the RectanglesList attribute; a null ShapeList stores an empty
        /// array, which replaces earlier values.
        /// </summary>
        public void RectanglesListToArray()
        {
            List<CRectangles> retVal = new List<CRectangles>();
            if (ShapeList != null)
            {
                bool isHeightWidthDefined = true;
                // Sorting happens only when every rectangle has non-empty Width and Height text; a
                // single blank dimension leaves the current order.
                foreach (Rectangles r in ShapeList)
                {
                    if (r.Width.Equals(string.Empty) || r.Height.Equals(string.Empty))
                    {
                        isHeightWidthDefined = false;
                    }
                }
                if (isHeightWidthDefined)
                {
                    List<Rectangles> tempRectanglesList = new List<Rectangles>();
                    List<Rectangles> tempList = ShapeList.Cast<Rectangles>().ToList();
                    // Sorts by height, then by width. For example, (H200,W100), (H100,W300),
                    // (H100,W150) become (H100,W150), (H100,W300), (H200,W100). ShapeList itself
                    // is cleared and refilled, so other holders of the same list see the new
                    // order.
                    tempRectanglesList.AddRange(tempList.OrderBy(x => x.HeightAsLong).ThenBy(x => x.WidthAsLong));
                    ShapeList.Clear();                    
                    ShapeList.AddRange(tempRectanglesList);
                }
                // Only entries with neither dimension equal to -999 are stored; for example, W
                // -999 with H 50 is dropped.
                List<Rectangles> undefinedCylindersList = new List<Rectangles>();
                foreach (Rectangles r in ShapeList)
                {
                    if (r.WidthAsLong != -999 && r.HeightAsLong != -999)
                    {
                        undefinedCylindersList.Add(r);
                    }
                }
                foreach (Rectangles r in undefinedCylindersList)
                {
                    // In an unchecked context the short casts keep only the low 16 bits, so a
                    // dimension above 32767 would be stored as a different number.
                    CRectangles rec = new CRectangles()
                    {
                        Width = (short)r.WidthAsLong,
                        Height = (short)r.HeightAsLong
                    };
                    retVal.Add(rec);
                }
            }
            ProductAttribute attr;
            if (TryGetAttribute(CommonUtils.GetName(() => RectanglesList), out attr))
            {
                attr.SetValue<object[]>(retVal.ToArray());
            }
        }
        /// <summary>
        /// Cylinder counterpart of RectanglesListToArray. It sorts ShapeList by DiameterAsLong when
        /// every Diameter text is non-empty, drops -999 diameters, and stores the rest as shorts in
        /// CylindersList. For example, diameters 50 and 20 are stored as [20, 50], and a null
        /// ShapeList stores an empty list.
        /// </summary>
        private void CylinderListToArray()
        {
            List<short> retVal = new List<short>();
            if (ShapeList != null)
            {
                bool isDiameterDefined = true;
                foreach (Cylinder c in ShapeList)
                {
                    if (c.Diameter.Equals(string.Empty))
                    {
                        isDiameterDefined = false;
                    }
                }
                if (isDiameterDefined)
                {
                    List<Cylinder> tempCylindersList = new List<Cylinder>();
                    List<Cylinder> tempList = ShapeList.Cast<Cylinder>().ToList();
                    tempCylindersList.AddRange(tempList.OrderBy(x => x.DiameterAsLong));
                    ShapeList.Clear();
                    ShapeList.AddRange(tempCylindersList);
                }
                List<Cylinder> undefinedCylinderList = new List<Cylinder>();
                foreach (Cylinder c in ShapeList)
                {
                    if (c.DiameterAsLong != -999)
                    {
                        undefinedCylinderList.Add(c);
                    }
                }
                foreach (Cylinder c in undefinedCylinderList)
                {
                    short diameterAsShort = (short)c.DiameterAsLong;
                    retVal.Add(diameterAsShort);
                }                
            }
            ProductAttribute attr;
            if (TryGetAttribute(CommonUtils.GetName(() => CylindersList), out attr))
            {
                attr.SetValue(retVal);
            }
        }
        /// <summary>
        /// Reads DistinctRectanglesList as CMcrRectangles, whereas RectanglesArrayToList reads
        /// CRectangles, and passes -999 instead of 0 as the third Rectangles argument.
        /// </summary>
        public List<Shape> DistinctRectanglesArrayToList()
        {
            ProductAttribute attr;
            TryGetAttribute(CommonUtils.GetName(() => DistinctRectanglesList), out attr);
            List<Shape> retVal = new List<Shape>();
            if (attr != null)
            {
                if (attr.GetValue<object[]>() != null)
                {
                    foreach (CMcrRectangles rec in attr.GetValue<object[]>())
                    {
                        Rectangles newRectangles = new Rectangles(rec.Width, rec.Height, -999);
                        retVal.Add(newRectangles);
                    }
                }
            }
            return retVal;
        }
        /// <summary>
        /// This is an else-if chain, so mode 4 is checked first and the rectangle writer runs only
        /// when mode 4 is false.
        /// </summary>
        public void DistinctShapeListToArray()
        {
            if (IsSizingMode4())
            {
                DistinctCylinderListToArray();
            }
            else if (IsSizingMode5() || IsSizingMode3())
            {
                DistinctRectanglesListToArray();
            }
        }        
        /// <summary>
        /// The ShapeList null check gates the work, but the method reads and sorts
        /// DistinctShapeList, so DistinctShapeList must be non-null whenever ShapeList is. It
        /// reorders DistinctShapeList in place by DiameterAsLong when every Diameter text is
        /// non-empty and stores no attribute.
        /// </summary>
        private void DistinctCylinderListToArray()
        {
            if (ShapeList != null)
            {
                bool isDiameterDefined = true;
                foreach (Cylinder c in DistinctShapeList)
                {
                    if (c.Diameter.Equals(string.Empty))
                    {
                        isDiameterDefined = false;
                    }
                }
                if (isDiameterDefined)
                {
                    List<Cylinder> tempDistinctCylindersList = new List<Cylinder>();
                    List<Cylinder> tempCylinderList = new List<Cylinder>();
                    DistinctShapeList.ForEach(x => { tempCylinderList.Add((Cylinder)x); });
                    tempDistinctCylindersList.AddRange(tempCylinderList.OrderBy(x => x.DiameterAsLong));
                    DistinctShapeList.Clear();
                    DistinctShapeList.AddRange(tempDistinctCylindersList);
                }
            }
        }
        /// <summary>
        /// Applies the same steps as RectanglesListToArray to DistinctShapeList and stores the
        /// result as CMcrRectangles in DistinctRectanglesList. Work is gated on ShapeList, so
        /// DistinctShapeList must be non-null whenever ShapeList is, and a null ShapeList stores an
        /// empty array.
        /// </summary>
        private void DistinctRectanglesListToArray()
        {
            List<CMcrRectangles> retVal = new List<CMcrRectangles>();
            if (ShapeList != null)
            {
                bool isHeightWidthDefined = true;
                foreach (Rectangles r in DistinctShapeList)
                {
                    if (r.Width.Equals(string.Empty) || r.Height.Equals(string.Empty))
                    {
                        isHeightWidthDefined = false;
                    }
                }
                if (isHeightWidthDefined)
                {
                    List<Rectangles> tempDistinctRectanglesList = new List<Rectangles>();
                    List<Rectangles> tempRectangleList = new List<Rectangles>();
                    DistinctShapeList.ForEach(x => { tempRectangleList.Add((Rectangles)x); });
                    tempDistinctRectanglesList.AddRange(tempRectangleList.OrderBy(x => x.HeightAsLong).ThenBy(x => x.WidthAsLong));
                    DistinctShapeList.Clear();
                    DistinctShapeList.AddRange(tempDistinctRectanglesList);
                }
                List<Rectangles> definedRectangleList = new List<Rectangles>();
                foreach (Rectangles r in DistinctShapeList)
                {
                    if (r.WidthAsLong != -999 && r.HeightAsLong != -999)
                    {
                        definedRectangleList.Add(r);
                    }
                }
                foreach (Rectangles r in definedRectangleList)
                {
                    CMcrRectangles rec = new CMcrRectangles()
                    {
                        Width = (short)r.WidthAsLong,
                        Height = (short)r.HeightAsLong
                    };
                    retVal.Add(rec);
                }
            }
            ProductAttribute attr;
            if (TryGetAttribute(CommonUtils.GetName(() => DistinctRectanglesList), out attr))
            {
                attr.SetValue<object[]>(retVal.ToArray());
            }
        }
        /// <summary>
        /// Every mode, mode 3 included, reads CMcrRectangleRange entries from
        /// DistinctRectangleRangeList.
        /// </summary>
        public List<RectangleRange> RectangleRangeArrayToList()
        {
            // Each stored CMcrRectangleRange becomes a RectangleRange of min, max and step for
            // width, then for height. A missing attribute or null array gives an empty list.
            List<RectangleRange> retList = new List<RectangleRange>();
            if (IsSizingMode3())
            {
                ProductAttribute attr;
                TryGetAttribute(CommonUtils.GetName(() => DistinctRectangleRangeList), out attr);
                if (attr != null)
                {
                    if (attr.GetValue<object[]>() != null)
                    {
                        foreach (CMcrRectangleRange rect in attr.GetValue<object[]>())
                        {
                            RectangleRange newrect = new RectangleRange(rect.MinWidth, rect.MaxWidth, rect.WidthStep, rect.MinHeight, rect.MaxHeight, rect.HeightStep);
                            retList.Add(newrect);
                        }
                    }
                }
            }
            else
            {
                ProductAttribute attr;
                TryGetAttribute(CommonUtils.GetName(() => DistinctRectangleRangeList), out attr);
                if (attr != null)
                {
                    if (attr.GetValue<object[]>() != null)
                    {
                        foreach (CMcrRectangleRange rect in attr.GetValue<object[]>())
                        {
                            RectangleRange newrect = new RectangleRange(rect.MinWidth, rect.MaxWidth, rect.WidthStep, rect.MinHeight, rect.MaxHeight, rect.HeightStep);
                            retList.Add(newrect);
                        }
                    }
                }
            }
            return retList;
        }
        /// <summary>
        /// Inverse of RectangleRangeArrayToList. Ranges whose MinWidth or MaxWidth is -999 are
        /// skipped, while height values are not checked. All six values are narrowed to short and
        /// replace DistinctRectangleRangeList. For example, ranges (MinW 100, MaxW 500) and (MinW
        /// -999, MaxW 400) store only the first, and a null RectangleRangeList stores an empty
        /// array.
        /// </summary>
        public void RectangleRangeListToArray()
        {
            List<CMcrRectangleRange> retVal = new List<CMcrRectangleRange>();
            if (RectangleRangeList != null)
            {
                List<RectangleRange> definedRectangleList = new List<RectangleRange>();
                foreach (RectangleRange r in RectangleRangeList)
                {
                    if (r.MinWidthAsLong != -999 && r.MaxWidthAsLong != -999)
                    {
                        definedRectangleList.Add(r);
                    }
                }
                foreach (RectangleRange r in definedRectangleList)
                {
                    CMcrRectangleRange recr = new CMcrRectangleRange()
                    {
                        MinWidth = (short)r.MinWidthAsLong,
                        MaxWidth = (short)r.MaxWidthAsLong,
                        WidthStep = (short)r.WidthStepAsLong,
                        MinHeight = (short)r.MinHeightAsLong,
                        MaxHeight = (short)r.MaxHeightAsLong,
                        HeightStep = (short)r.HeightStepAsLong
                    };
                    retVal.Add(recr);
                }
            }
            ProductAttribute attr;
            if (TryGetAttribute(CommonUtils.GetName(() => DistinctRectangleRangeList), out attr))
            {
                attr.SetValue<object[]>(retVal.ToArray());
            }
        }
        /// <summary>
        /// Cast followed by ToList enumerates at once, so a null ShapeList throws
        /// ArgumentNullException and any non-Rectangles entry throws InvalidCastException right
        /// here.
        /// </summary>
        public List<Rectangles> GetRectangleList()
        {
            return ShapeList.Cast<Rectangles>().ToList();
        }
        /// <summary>
        /// Same as GetRectangleList, but for Cylinder entries.
        /// </summary>
        public List<Cylinder> GetCylinderList()
        {
            return ShapeList.Cast<Cylinder>().ToList();
        }
        /// <summary>
        /// Loads the product's 3D model and returns 4 when any model parameter has id "D",
        /// otherwise 5. ModelDll is tried first, and Geometry is used only when ModelDll is exactly
        /// empty; a null ModelDll skips the fallback. Any path that cannot read parameters,
        /// including a missing ModelDll attribute or an empty body, adds a warning and returns 5.
        /// </summary>
        public short GetSizingModeFromGeometry()
        {
            ProductAttribute attr;
            if (TryGetAttribute(CommonUtils.GetName(() => ModelDll), out attr))
            {
                C3dGeometry geometry = new C3dGeometry();
                string body = attr.GetValue<string>();
                if (body == string.Empty)
                {
                    TryGetAttribute(CommonUtils.GetName(() => Geometry), out attr);
                    body = attr.GetValue<string>();
                }
                if (!string.IsNullOrEmpty(body))
                {
                    QbaseController qbc = QbaseController.Current;
                    MemoryStream Ms = null;

                    qbc.Get3DGeometry(body, ref Ms);
                    // A failed setQModel records a fatal error in a new ErrorHandler but does not
                    // return, so parameter reading is still attempted.
                    if (!geometry.setQModel(ref Ms))
                    {
                        ErrorHandler wrnHandler = new ErrorHandler();
                        wrnHandler.AddFatalError(new PException("Setting Qmodel did not succeed"));
                    }
                    if (geometry.getQmodelParameters(out CQmdParameter[] param))
                    {
                        // For example, parameters W and H give 5, while any parameter D, with or
                        // without others, gives 4.
                        if (param.Any(x => x.id.Equals("D")) == false)
                        {
                            return 5;
                        }
                        else
                        {
                            return 4;
                        }
                    }
                }
            }
            ErrorHandler warningHandler = new ErrorHandler();
            warningHandler.AddWarning("Failed to determine sizing mode. Using default 5");
            return 5;
        }
    }
}

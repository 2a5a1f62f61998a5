/*
 * Adds device-specific behaviour to a Product. It keeps the Dimension attribute holding an
 * HnDeviceDimData value and syncs dimensions with qmodel parameters around read and save. It also
 * extends the base attribute lists for diagram limits and pressure. On read, dimensions are
 * refreshed before a null Dimension is seeded and before the base read runs. On save, parameters
 * are written from dimensions before the base save.
 */
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.QbaseHandlers;
using RenroTo.Utils;
using System.Collections.Generic;

namespace RenroTo.Models.Products
{
    public class OtherDeviceProduct : Product
    {
        public List<InstallationDef> InstallationDefList { get; set; }
        /// <summary>
        /// Returns a new dictionary filled with the base entries, so callers can add or remove keys
        /// without changing the base. The List values are the same objects as the base's.
        /// </summary>
        public override Dictionary<Dataset, List<string>> AvailableDatasets
        {
            get
            {
                Dictionary<Dataset, List<string>> dict = new Dictionary<Dataset, List<string>>();
                CommonUtils.ForEach(base.AvailableDatasets, x => dict.Add(x.Key, x.Value));
                return dict;
            }
        }
        /// <summary>
        /// Builds a new list on each call: the base keys followed by HnDeviceDimData.
        /// </summary>
        public override List<string> DiagramLimitAttributes
        {
            get
            {
                List<string> keys = new List<string>();
                base.DiagramLimitAttributes.ForEach(x => keys.Add(x));
                keys.Add("HnDeviceDimData");

                return keys;
            }
        }
        /// <summary>
        /// Same pattern as above: DpCurve is appended after the base pressure keys.
        /// </summary>
        public override List<string> PressureAttributes
        {
            get
            {
                List<string> keys = new List<string>();
                base.PressureAttributes.ForEach(x => keys.Add(x));
                keys.Add("DpCurve");

                return keys;
            }
        }
        public override void ProductUpdateAfterRead(uint classId, QbaseController qbaseController, bool isCreateMissingQmodelParams = true)
        {
            UpdateDimensionsFromQmodelParams(isCreateMissingQmodelParams);

            TryGetAttribute(CommonUtils.GetName(() => Attributes["Dimension"]), out ProductAttribute dimensionAttribute);
            if (dimensionAttribute != null)
            {
                // Only a null value is replaced, with one whose Func is 10; an existing
                // HnDeviceDimData is kept.
                if (dimensionAttribute.GetValue<object>() == null)
                {
                    HnDeviceDimData data = new HnDeviceDimData { Func = 10 };
                    dimensionAttribute.SetValue<object>(data);
                }
            }

            base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);
        }
        public override void ProductUpdateBeforeSave(bool updateVersion = true)
        {
            UpdateQmodelParamsFromDimensions();

            base.ProductUpdateBeforeSave(updateVersion);
        }
        /// <summary>
        /// An empty exclude argument selects defaults from IsLodOnly; any other string is passed
        /// through unchanged.
        /// </summary>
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
                    base.HandleExcludeApplication("MC141,MRV141");
                }
            }
            else
            {
                base.HandleExcludeApplication(exclude);
            }
        }
        public override void ProductSpecificInitializationOnCreate(bool isCreatedByTemplate, QbaseController qbaseController)
        {
            // Products created from a template keep the template's Dimension. Otherwise a new
            // HnDeviceDimData with DpMin 1 is stored.
            if (!isCreatedByTemplate)
            {
                TryGetAttribute(CommonUtils.GetName(() => Attributes["Dimension"]), out ProductAttribute diementionAttribute);
                if (diementionAttribute != null)
                {
                    HnDeviceDimData data = new HnDeviceDimData { DpMin = 1 };
                    diementionAttribute.SetValue<object>(data);
                }
            }
        }
        /// <summary>
        /// The generic argument is not used; the clone is always created as an OtherDeviceProduct.
        /// </summary>
        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            return base.Clone<OtherDeviceProduct>(selectedAttributes, cloneClassID, selectedDatasets);
        }
    }
}

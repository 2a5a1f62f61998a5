/*
 * Maintains a balancing valve variant's opening curves and valve type. After a read, the valve
 * type is taken from HnDeviceDimData.Func into the parent product, but only by the product's first
 * variant, and the aDpCurves attribute is turned into an editable ADpCurvesPiping list sorted by
 * opening. Before save, the type is written back into Func, flow limits are copied into
 * QvDpLimits, and the list is turned back into aDpCurves. For automatic valves a fixed zero row is
 * added before the single editable row. The Func codes used at initialization (20, 30, 50) are the
 * same values that are cast to and from BalancingValveProduct.ValveType.
 */
using RenroTo.Models.Products;
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenroTo.Models.Variants
{
    public class BalancingValveVariant : PipeComponentVariant
    {
        /// <summary>
        /// Editable curve rows. This list is only the working copy; it reaches the attribute when
        /// ADpCurvesPipingListToArray runs during save.
        /// </summary>
        public List<ADpCurvesPiping> ADpCurvesPipingList { get; set; }


        public BalancingValveVariant() : base()
        {
            ADpCurvesPipingList = new List<ADpCurvesPiping>();
        }

        /// <summary>
        /// Returns a new dictionary on each call: the base datasets plus Pressure mapped to this
        /// class's pressure attributes. Dictionary.Add throws if the base set already holds
        /// Pressure.
        /// </summary>
        public override Dictionary<Dataset, List<string>> AvailableDatasets
        {
            get
            {
                Dictionary<Dataset, List<string>> pairs = new Dictionary<Dataset, List<string>>();
                base.AvailableDatasets.ForEach(x => pairs.Add(x.Key, x.Value));
                pairs.Add(Dataset.Pressure, PressureAttributes);
                return pairs;
            }
        }

        /// <summary>
        /// Returns a fresh copy of the base list, so changes a caller makes to the result do not
        /// reach the base.
        /// </summary>
        public override List<string> DiagramLimitAttributes
        {
            get
            {
                List<string> keys = new List<string>();
                base.DiagramLimitAttributes.ForEach(x => keys.Add(x));
                return keys;
            }
        }

        /// <summary>
        /// The extra pressure attribute depends on the stored valve function code. For example,
        /// Func 30, the code used for pressure-independent valves, adds QvDpLimits. A missing
        /// HnDeviceDimData gives null, so only aDpCurves is added.
        /// </summary>
        public override List<string> PressureAttributes
        {
            get
            {
                List<string> keys = new List<string>();
                base.PressureAttributes.ForEach(x => keys.Add(x));
                keys.Add(CommonUtils.GetName(() => MyMagiQpdMapper.@aDpCurves));

                int? valveType = (int?)Attributes[CommonUtils.GetName(() => MyMagiQpdMapper.HnDeviceDimData)].GetValue<HnDeviceDimData>()?.Func;
                if (valveType == 40)
                    keys.Add(CommonUtils.GetName(() => MyMagiQpdMapper.PressureRange));
                if (valveType == 30)
                    keys.Add(CommonUtils.GetName(() => MyMagiQpdMapper.@QvDpLimits));
                if (valveType == 50)
                    keys.Add(CommonUtils.GetName(() => MyMagiQpdMapper.@ConstPressureValve));
                return keys;
            }
        }
        #region Override methods

        /// <summary>
        /// The valve type must be set on the product before the curve list is built, because the
        /// list conversion branches on SelectedValveType.
        /// </summary>
        public override void VariantUpdateAfterRead()
        {
            base.VariantUpdateAfterRead();
            DefineValveTypeFromFirstVariant(false);
            InitializeADpCurvesPipingList();
        }

        /// <summary>
        /// Each step writes attributes before the base save runs, so the base sees the final Func,
        /// limits and curves.
        /// </summary>
        public override void VariantUpdateBeforeSave()
        {
            UpdateConnectionPortSizesAndDN();
            SetValveTypeToHnDeviceDimData();
            SetMinAndMaxFlow();
            ADpCurvesPipingListToArray();
            base.VariantUpdateBeforeSave();
        }
        #endregion

        /// <summary>
        /// Pressure-independent valves get interpolation 1 with Qv limit 0 when interpolation is
        /// allowed, and 0 with limit 0.2 when it is not. A default HnDeviceDimData is set only when
        /// none exists. For constant pressure valves the value is overwritten even if one exists. A
        /// missing or non-balancing-valve parent falls to the last branch, Func 20.
        /// </summary>
        public override void ClassSpecificInitializationOfVariant()
        {
            UpdateDimensionsFromQmodelParams(true);
            BalancingValveProduct product = Parent as BalancingValveProduct;
            TryGetAttribute(CommonUtils.GetName(() => MyMagiQpdMapper.@HnDeviceDimData), out ProductAttribute attribute);
            if (product != null && product.SelectedValveType == BalancingValveProduct.ValveType.PressureIndependentValve)
            {
                if (product.IsInterpolationAllowed)
                    UpdateCartridgeSettingsForVendorParams(1f, 0.0f);
                else
                    UpdateCartridgeSettingsForVendorParams(0.0f, 0.2f);
                if (attribute != null && attribute.GetValue<object>() == null)
                    attribute.SetValue<object>(new HnDeviceDimData()
                    {
                        DpMin = 1f,
                        Func = 30,
                    });
            }
            else if (product != null && product.SelectedValveType == BalancingValveProduct.ValveType.ConstantPressureValve)
                attribute.SetValue<object>(new HnDeviceDimData()
                {
                    DpMin = 1f,
                    Func = 50,
                });
            else if (attribute != null && attribute.GetValue<object>() == null)
                attribute.SetValue<object>(new HnDeviceDimData()
                {
                    DpMin = 1f,
                    Func = 20
                });
        }


        /// <summary>
        /// Skipped for constant pressure valves. Sorting by opening only happens when the first
        /// row's Kv is not empty.
        /// </summary>
        public void InitializeADpCurvesPipingList()
        {
            BalancingValveProduct product = Parent as BalancingValveProduct;
            if (product != null && product.SelectedValveType != BalancingValveProduct.ValveType.ConstantPressureValve)
            {
                TryGetAttribute(CommonUtils.GetName(() => MyMagiQpdMapper.@aDpCurves), out ProductAttribute attribute);
                if (attribute != null)
                {
                    ADpCurvesPipingArrayToList(attribute);
                    if (ADpCurvesPipingList != null && ADpCurvesPipingList.Count > 0 && !ADpCurvesPipingList[0].Kv.Equals(string.Empty))
                    {
                        List<ADpCurvesPiping> temp = new List<ADpCurvesPiping>();
                        temp.AddRange(ADpCurvesPipingList.OrderBy(x => x.AAsFloat));
                        ADpCurvesPipingList.Clear();
                        ADpCurvesPipingList.AddRange(temp);
                    }
                }
            }
        }

        /// <summary>
        /// The list is replaced only when the attribute has a value; otherwise the current rows
        /// stay.
        /// </summary>
        public void ADpCurvesPipingArrayToList(ProductAttribute attribute)
        {
            List<ADpCurvesPiping> adpCurvesPipingList = new List<ADpCurvesPiping>();
            if (attribute.IsValueSet)
            {
                BalancingValveProduct product = Parent as BalancingValveProduct;
                if (product != null && product.SelectedValveType == BalancingValveProduct.ValveType.AutomaticBalancingValve)
                {
                    // Automatic valve
                    object[] adpcurves = attribute.GetValue<object[]>();
                    if (adpcurves != null)
                    {
                        ADpCurves val;
                        // Automatic valves are stored as a zero row followed by the open row, as
                        // built by MoveADpCurvesPipingToADpCurves. The second element is therefore
                        // the editable one, and a single stored row is used as it is.
                        if (adpcurves.Length > 1)
                        { 
                            val = (adpcurves[1] as ADpCurves);
                        }
                        else
                        {
                            val = adpcurves.Length > 0 ? adpcurves[0] as ADpCurves : null;
                        }

                        if (val != null)
                        {
                            ADpCurvesPiping adpCurvesPiping = new ADpCurvesPiping(val.a, val.Qv, val.Dp, GetDiameter());
                            adpCurvesPipingList.Add(adpCurvesPiping);
                        }
                    }
                }
                else
                {
                    // For the other valve types every stored row becomes one piping row, each
                    // computed with the same diameter.
                    object[] adpcurves = attribute.GetValue<object[]>();
                    foreach (ADpCurves adpcurve in adpcurves)
                    {
                        ADpCurvesPiping adpCurvesPiping = new ADpCurvesPiping(adpcurve.a, adpcurve.Qv, adpcurve.Dp, GetDiameter());
                        adpCurvesPipingList.Add(adpCurvesPiping);
                    }
                }
                ADpCurvesPipingList = adpCurvesPipingList;
            }
        }

        /// <summary>
        /// Clones variant
        /// </summary>
        /// <param name="selectedAttributes">selected attribute</param>
        /// <param name="cloneClassID">cloned class id</param>
        /// <param name="selectedDatasets">selected datasets</param>
        /// <param name="updateAfterRead">try also mecher variant selection table</param>
        /// <returns>Cloned variant</returns>
        public override Variant Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null, bool updateAfterRead = true)
        {
            // A null class ID clones as this class using its own ClassID. Listed IDs select the
            // matching variant type, and unknown IDs fall back to BalancingValveVariant.
            // updateAfterRead is always passed as true.
            if (cloneClassID == null)
                return base.Clone<BalancingValveVariant>(selectedAttributes, (uint)ClassID, selectedDatasets, true);
            switch (cloneClassID)
            {
                case 5396040:
                    return base.Clone<RadiatorValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                case 4411976:
                    return base.Clone<RadiatorValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                case 5461576:
                    return base.Clone<StopValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                case 5649224:
                    return base.Clone<ThreePortValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                case 6248008:
                    return base.Clone<OtherValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                case 5724232:
                    return base.Clone<OtherPipeComponentVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                case 5655895:
                    return base.Clone<MixingValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                case 5920328:
                    return base.Clone<BalancingValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                default:
                    return base.Clone<BalancingValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
            }
        }

        /// <summary>
        /// Sorts the working list by opening in place before conversion, so both the saved array
        /// and the list keep ascending order.
        /// </summary>
        private void ADpCurvesPipingListToArray()
        {
            List<ADpCurves> adpCurvesList = new List<ADpCurves>();
            if (ADpCurvesPipingList != null)
            {
                List<ADpCurvesPiping> temp = new List<ADpCurvesPiping>();
                temp.AddRange(ADpCurvesPipingList.OrderBy(x => x.AAsFloat));
                ADpCurvesPipingList.Clear();
                ADpCurvesPipingList.AddRange(temp);

                MoveADpCurvesPipingToADpCurves(adpCurvesList);
            }
            if (TryGetAttribute(CommonUtils.GetName(() => MyMagiQpdMapper.@aDpCurves), out ProductAttribute attribute))
            {
                // An automatic valve converts to either 0 or 2 rows. Fewer than two means that no
                // valid open row exists, and the attribute is cleared instead of being written.
                if (((BalancingValveProduct)Parent).SelectedValveType == BalancingValveProduct.ValveType.AutomaticBalancingValve && adpCurvesList.Count < 2)
                    attribute.Clear();
                else
                    attribute.SetValue<object[]>(adpCurvesList.ToArray());
            }
        }

        /// <summary>
        /// Appends rows to the supplied list and expects ADpCurvesPipingList to be non-null. Any
        /// row that has -999 in its opening, Dp or Qv is left out.
        /// </summary>
        public void MoveADpCurvesPipingToADpCurves(List<ADpCurves> adpCurvesList)
        {
            float zeroValue = 0.0f;
            float open = 1.0f;

            if (((BalancingValveProduct)Parent).SelectedValveType == BalancingValveProduct.ValveType.AutomaticBalancingValve)
            {
                // Fixed closed row for automatic valves: opening 0, Qv 0.0001, Dp 100.
                ADpCurves zeroAdpCurve = new ADpCurves
                {
                    a = zeroValue,
                    Qv = 0.0001f,
                    Dp = 100f
                };

                // Choose only 1st value because automatic valve allow only two opening rows and only one of them can be changed.
                if (ADpCurvesPipingList.Count > 0)
                {
                    // Only the first working row is used, and it is saved with opening 1 whatever
                    // opening it had. Both rows are added together or neither is.
                    ADpCurves openADpCurve = new ADpCurves
                    {
                        a = open,
                        Dp = ADpCurvesPipingList[0].DpAsFloat,
                        Qv = ADpCurvesPipingList[0].QvAsFloat
                    };
                    if (openADpCurve.a != -999f &&
                        openADpCurve.Dp != -999f &&
                        openADpCurve.Qv != -999f)
                    {
                        adpCurvesList.Add(zeroAdpCurve);
                        adpCurvesList.Add(openADpCurve);
                    }
                }
            }
            else
            {
                foreach (ADpCurvesPiping adpCurve in ADpCurvesPipingList)
                {
                    ADpCurves piping = new ADpCurves
                    {
                        a = adpCurve.AAsFloat,
                        Dp = adpCurve.DpAsFloat,
                        Qv = adpCurve.QvAsFloat
                    };

                    if (piping.a != -999f &&
                        piping.Dp != -999f &&
                        piping.Qv != -999f)

                    {
                        adpCurvesList.Add(piping);
                    }
                }
            }
        }

        /// <summary>
        /// Checks if default valve is selected and fills up information for BalancingValveProduct.
        /// </summary>
        public void DefineValveTypeFromFirstVariant(bool templateProduct = false)
        {
            // Yields -1 when the parent is missing or is not a balancing valve product, which on
            // its own makes the first two tests fail.
            int variants = Parent != null && Parent is BalancingValveProduct ? ((BalancingValveProduct)Parent).Variants.Count : -1;
            // Because == binds tighter than |, this runs when the product has no variants or
            // templateProduct is set, or when this variant is the product's first one.
            if (variants == 0 | templateProduct || (variants > 0 && ((BalancingValveProduct)Parent)?.Variants[0] == this))
            {
                TryGetAttribute(CommonUtils.GetName(() => MyMagiQpdMapper.@HnDeviceDimData), out ProductAttribute hndevicedemdata);
                HnDeviceDimData hnDeviceDimData = (HnDeviceDimData)hndevicedemdata?.GetValue<object>();
                if (hnDeviceDimData != null)
                {
                    BalancingValveProduct product = (BalancingValveProduct)Parent;
                    // The stored function code is cast straight to the enum.
                    // SetValveTypeToHnDeviceDimData does the reverse cast.
                    product.SelectedValveType = (BalancingValveProduct.ValveType)hnDeviceDimData.Func;
                    if (product.SelectedValveType == BalancingValveProduct.ValveType.PressureIndependentValve)
                    {
                        // Interpolation is read from index 1 of a three-value list: 0 means off
                        // and 1 means on. Any other value, or another list length, leaves the
                        // current setting unchanged.
                        List<float> list = Attributes[CommonUtils.GetName(() => MyMagiQpdMapper.qpdVendorParams)].GetValue<List<float>>();
                        if (list == null)
                            product.IsInterpolationAllowed = false;
                        else if (list.Count == 3)
                        {
                            if (list[1] == 0)
                                product.IsInterpolationAllowed = false;
                            else if (list[1] == 1)
                                product.IsInterpolationAllowed = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates cartrige settings for vendor Params. Interpolation - for diagram and Limit Qv for diagram.
        ///     Interpolation;  - is linear line between dp/qv points
        ///     Limit Qv - is minimum Qv allowed for ExValve device
        /// </summary>
        /// <param name="adjustment">interpolation type</param>
        public void UpdateCartridgeSettingsForVendorParams(float adjustment, float limitQv)
        {
            ProductAttribute attribute = Attributes[CommonUtils.GetName(() => MyMagiQpdMapper.qpdVendorParams)];
            List<float> list = attribute.GetValue<List<float>>();
            // A missing list, or one that does not hold exactly three values, is replaced by the
            // default { 103, 0, 0 }.
            if (list == null || list.Count != 3)
                list = new List<float> { 103f, 0.0f, 0.0f };
            // Index 0 keeps its stored value. For example, adjustment 1 and limit 0 turn [x, 0,
            // 0.2] into [x, 1, 0].
            list[1] = adjustment;
            list[2] = limitQv;
            attribute.SetValue<List<float>>(list);
        }

        private void SetValveTypeToHnDeviceDimData()
        {
            TryGetAttribute(CommonUtils.GetName(() => MyMagiQpdMapper.HnDeviceDimData), out ProductAttribute hndevicedemdata);
            if (hndevicedemdata != null)
            {
                HnDeviceDimData hnDeviceDimData = (HnDeviceDimData)hndevicedemdata.GetValue<object>();
                if (hnDeviceDimData != null)
                {
                    BalancingValveProduct product = (BalancingValveProduct)Parent;
                    // Sets Func on the object obtained from the attribute. Nothing happens when
                    // the attribute or its value is missing.
                    hnDeviceDimData.Func = (short)product.SelectedValveType;
                }
            }
        }

        /// <summary>
        /// Copies QvMin and QvMax from HnDeviceDimData into the existing QvDpLimits object. Nothing
        /// is created when either value is missing.
        /// </summary>
        private void SetMinAndMaxFlow()
        {
            TryGetAttribute(CommonUtils.GetName(() => MyMagiQpdMapper.HnDeviceDimData), out ProductAttribute hndevicedemdata);
            if(hndevicedemdata != null)
            {
                HnDeviceDimData hnDeviceDimData = (HnDeviceDimData)hndevicedemdata.GetValue<object>();
                if (hnDeviceDimData != null)
                {
                    TryGetAttribute(CommonUtils.GetName(() => MyMagiQpdMapper.QvDpLimits), out ProductAttribute qvdplimits);
                    if (qvdplimits != null)
                    {
                        QvDpLimits limits = (QvDpLimits)qvdplimits.GetValue<object>();
                        if (limits != null)
                        {
                            limits.qvmin = hnDeviceDimData.QvMin;
                            limits.qvmax = hnDeviceDimData.QvMax;
                        }
                    }
                }
            }
        }
    }
}

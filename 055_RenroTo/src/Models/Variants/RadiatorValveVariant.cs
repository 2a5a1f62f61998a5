/*
 * Pipe-component variant that keeps its stored curve array as an editable list of ADpCurvesPiping
 * rows. The list is rebuilt from the array after reading and written back, sorted and filtered,
 * before saving. After reading, it also sets the parent product's IsInterpolationAllowed from the
 * first variant's vendor parameters. Before saving, it runs a fixed chain: connector distance from
 * CGAP dimensions, rows back to the array, port sizes, valve type in HnDeviceDimData, flow limits,
 * and only then the base save step. Initialization picks the valve type and writes cartridge
 * settings into a three-value vendor parameter list.
 */
using System;
using System.Collections.Generic;
using GarnoNex.Utils;
using RenroTo.Models.Products;
using RenroTo.Utils;
using System.Linq;
using RenroTo.Models.OverridedMagiQpd;

namespace RenroTo.Models.Variants
{
	public class RadiatorValveVariant : PipeComponentVariant
	{
		/// <summary>
		/// Starts with an empty list so that the rows are usable before any read fills them.
		/// </summary>
		public RadiatorValveVariant()
		{
			ADpCurvesPipingList = new List<ADpCurvesPiping>();
		}

		/// <summary>
		/// Editable rows, rebuilt by ADpCurvesPipingArrayToList and written back to the stored
		/// array by ADpCurvesPipingListToArray before saving.
		/// </summary>
		public List<ADpCurvesPiping> ADpCurvesPipingList { get; set; }
		public override Dictionary<Dataset, List<string>> AvailableDatasets {
			get
			{
				Dictionary<Dataset, List<string>> datasets = new Dictionary<Dataset, List<string>>();
				base.AvailableDatasets.ForEach(x => datasets.Add(x.Key, x.Value));
				// Dictionary.Add throws if the base already holds Dataset.Pressure.
				datasets.Add(Dataset.Pressure, PressureAttributes);
				return datasets;
			}
		}

		public override List<string> DiagramLimitAttributes {
			get {
				// Returns a fresh copy of the base list and adds nothing to it.
				var keys = new List<string>();
				base.DiagramLimitAttributes.ForEach(x => keys.Add(x));
				return keys;
			}
		}

		public override List<string> PressureAttributes {
			get {
				var keys = new List<string>();
				base.PressureAttributes.ForEach(x => keys.Add(x));
				keys.Add("aDpCurves");
				return keys;
			}
		}

		public override void VariantUpdateAfterRead()
		{
			base.VariantUpdateAfterRead();
			// This acts only for the parent's first variant, or when the parent has no variants,
			// so later variants do not overwrite IsInterpolationAllowed.
			DefineValveTypeFromFirstVariant();
			InitializeADpCurvesPipingList();
		}

		public override void VariantUpdateBeforeSave()
		{
            // Each step writes attributes, and base.VariantUpdateBeforeSave runs last, after all
            // of them.
            UpdateConnectorDistance();
            ADpCurvesPipingListToArray();
            _ = Parent;
            UpdateConnectionPortSizesAndDN();
			SetValveTypeToHnDeviceDimData();
            SetMinAndMaxFlow();
            base.VariantUpdateBeforeSave();
		}

		public override void ClassSpecificInitializationOfVariant()
		{
			UpdateDimensionsFromQmodelParams(true);
			TryGetAttribute("HnDeviceDimData", out ProductAttribute hnDeviceDimData);
			
			if (hnDeviceDimData != null)
			{
				// Default the Valve Type to Simple (20)
				short valveType = 20;
				// A pressure-independent parent raises the type to 30 and overwrites the cartridge
				// entries of the vendor parameter list: (1, 0) when interpolation is allowed,
				// otherwise (0, 0.2). Any other parent keeps 20, and the type 10 used for
				// IsWithoutValve is only set at save time.
				if(Parent is RadiatorValveProduct) {
					RadiatorValveProduct radiatorValve = (RadiatorValveProduct)Parent;
					if(radiatorValve.IsPressureIndependentRadiatorValve) {
						valveType = 30;
						if (radiatorValve.IsInterpolationAllowed) {
							UpdateCartridgeSettingsForVendorParams(1, 0);
                        } else {
                            UpdateCartridgeSettingsForVendorParams(0, 0.2f);
                        }
					}
				}
					
				
				// An empty value gets a new HnDeviceDimData with DpMin 1; an existing one keeps
				// its other fields and only has Func overwritten.
				if (hnDeviceDimData.GetValue<object>() == null)
				{
					hnDeviceDimData.SetValue<object>(new HnDeviceDimData { DpMin = 1f, Func = valveType });
				}
				else
				{
					HnDeviceDimData hnDeviceDimDataValue = hnDeviceDimData.GetValue<HnDeviceDimData>();
					if (hnDeviceDimDataValue != null)
					{
						hnDeviceDimDataValue.Func = valveType;
					}
				}
			}
		}
		/// <summary>
		/// Reloads the rows from the stored array, then sorts them by their numeric A value when
		/// the first row has a non-empty Kv text. Sorting clears and refills the same list object,
		/// so any holder of the reference sees the new order. A missing attribute leaves the list
		/// unchanged.
		/// </summary>
		public void InitializeADpCurvesPipingList()
		{
			TryGetAttribute(CommonUtils.GetName<aq<short>>(new aq<short>(1652)), out ProductAttribute attribute);
			if (attribute != null)
			{
				ADpCurvesPipingArrayToList(attribute);

				if (ADpCurvesPipingList != null && ADpCurvesPipingList.Count > 0 && !ADpCurvesPipingList[0].Kv.Equals(string.Empty))
				{
					var newOrderADpCurvesPipingList = new List<ADpCurvesPiping>();
					newOrderADpCurvesPipingList.AddRange(ADpCurvesPipingList.OrderBy(x => x.AAsFloat));
					ADpCurvesPipingList.Clear();
					ADpCurvesPipingList.AddRange(newOrderADpCurvesPipingList);
				}
			}
		}

		/// <summary>
		/// Replaces the list with one row per stored ADpCurves, each taking its a, Qv and Dp plus
		/// the current GetDiameter() result; a null array yields an empty list. Every array element
		/// must be an ADpCurves, because the foreach casts each one.
		/// </summary>
		public void ADpCurvesPipingArrayToList(ProductAttribute attribute)
		{
			var newADpCurveList = new List<ADpCurvesPiping>();
			if (attribute.GetValue<object[]>() != null)
			{
				var adpCurvesOld = attribute.GetValue<object[]>();
				foreach (ADpCurves adpCurveValue in adpCurvesOld)
				{
					ADpCurvesPiping newADpCurvePiping = new(adpCurveValue.a, adpCurveValue.Qv, adpCurveValue.Dp, GetDiameter());
					newADpCurveList.Add(newADpCurvePiping);
				}
			}
			ADpCurvesPipingList = newADpCurveList;
		}

		/// <summary>
		/// Appends to the given list without clearing it, and skips any row whose float a, Dp or Qv
		/// equals -999f. For example, rows with a = 0.5, 1.0 and -999 produce two ADpCurves.
		/// </summary>
		public void MoveADpCurvesPipingToADpCurves(List<ADpCurves> adpCurvesList)
		{
			foreach (ADpCurvesPiping adpCurvesPiping in ADpCurvesPipingList)
			{
                ADpCurves newADpCurve = new() { a = adpCurvesPiping.AAsFloat, Dp = adpCurvesPiping.DpAsFloat, Qv = adpCurvesPiping.QvAsFloat };
                if (newADpCurve.a != -999f && newADpCurve.Dp != -999f && newADpCurve.Qv != -999f) {
                    adpCurvesList.Add(newADpCurve);
                }
            }
		}

		/// <summary>
		/// Uses the same class-ID mapping as MixingValveVariant.Clone, but unknown IDs fall back to
		/// RadiatorValveVariant and a missing ID passes null instead of ClassID. The after-read
		/// update is always requested.
		/// </summary>
		public override Variant Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null, bool updateAfterRead = true) {
			if (cloneClassID.HasValue) {
				switch (cloneClassID) {
					case (uint)ClassType.OtherPipeComponent:
						return base.Clone<OtherPipeComponentVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
					case (uint)ClassType.OtherValve:
						return base.Clone<OtherValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
					case (uint)ClassType.RadiatorValve:
					case (uint)ClassType.RadiatorValve2:
						return base.Clone<RadiatorValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
					case (uint)ClassType.StopValve:
						return base.Clone<StopValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
					case (uint)ClassType.BalancingValve:
						return base.Clone<BalancingValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
					case (uint)ClassType.ThreePortValve:
						return base.Clone<ThreePortValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
					case (uint)ClassType.MixingValve:
						return base.Clone<MixingValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
					default:
						return base.Clone<RadiatorValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
				}
			} else { return base.Clone<RadiatorValveVariant>(selectedAttributes, null, selectedDatasets, true); }
		}

		/// <summary>
		/// Sorts rows by A only when every row has non-empty A, Qv, Kv and Zeta texts; a single
		/// blank field leaves the current order. Rows are then converted through
		/// MoveADpCurvesPipingToADpCurves, and the result replaces the stored array. A null list
		/// still writes an empty array, which clears the stored curves.
		/// </summary>
		private void ADpCurvesPipingListToArray()
		{
			var outputAdpCurvesList = new List<ADpCurves>();
			if (ADpCurvesPipingList != null)
			{
				bool notEmpty = true;
				foreach (var adpCurvePipingValue in ADpCurvesPipingList)
				{                   
                    if (adpCurvePipingValue.A.Equals(string.Empty) || adpCurvePipingValue.Qv.Equals(string.Empty)
                        || adpCurvePipingValue.Kv.Equals(string.Empty) || adpCurvePipingValue.Zeta.Equals(string.Empty)) {
                        notEmpty = false;
                    }
				}
				if (notEmpty)
				{
					var newADpCurvesPipingList = new List<ADpCurvesPiping>();
					newADpCurvesPipingList.AddRange(ADpCurvesPipingList.OrderBy(x => x.AAsFloat));
					ADpCurvesPipingList.Clear();
					ADpCurvesPipingList.AddRange(newADpCurvesPipingList);
				}
				MoveADpCurvesPipingToADpCurves(outputAdpCurvesList);
			}

			if (TryGetAttribute(CommonUtils.GetName<aq<short>>(new aq<short>(1652)), out ProductAttribute attribute))
			{
				attribute.SetValue<object[]>(outputAdpCurvesList.ToArray());
			}
		}

		/// <summary>
		/// Sets IsInterpolationAllowed only for the parent's first variant, a parent with no
		/// variants, or a call with templateProduct true. It also requires a pressure-independent
		/// parent and a non-empty HnDeviceDimData value. A parent that is not a
		/// RadiatorValveProduct gives a count of -1, which matches only when templateProduct is
		/// set.
		/// </summary>
		public void DefineValveTypeFromFirstVariant(bool templateProduct = false)
		{
			int numberOfVariants = -1;
			if (Parent != null && Parent is RadiatorValveProduct)
			{
				numberOfVariants = ((RadiatorValveProduct)Parent).Variants.Count;
			}
			if ((numberOfVariants == 0 | templateProduct) || (numberOfVariants > 0 && ((RadiatorValveProduct)Parent)?.Variants[0].ID == ID))
			{
				TryGetAttribute(CommonUtils.GetName<ap<short>>(new ap<short>(1649)), out ProductAttribute hnDeviceDimData);
				if (((HnDeviceDimData)hnDeviceDimData?.GetValue<object>()) != null)
				{
					RadiatorValveProduct radiatorValveProduct = (RadiatorValveProduct)Parent;
					if (radiatorValveProduct.IsPressureIndependentRadiatorValve)
					{
						// A null list turns interpolation off. A three-value list decides by its
						// second value: 0 turns it off and 1 turns it on, so [x, 1, y] turns it
						// on. Any other value or length leaves the flag as it was.
						List<float> vendorQpd = Attributes["qpdVendorParams"].GetValue<List<float>>();
						if (vendorQpd == null)
						{
							radiatorValveProduct.IsInterpolationAllowed = false;
						}
						else if (vendorQpd.Count == 3)
						{
							if (vendorQpd[1] == 0) {
								radiatorValveProduct.IsInterpolationAllowed = false;
							} else if (vendorQpd[1] == 1) {
								radiatorValveProduct.IsInterpolationAllowed = true;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Overwrites the second and third values of the vendor parameter list with adjustment and
		/// limitQv. A missing attribute is created and starts from [103, 0, 0]. A null list, or one
		/// longer than three after padding, is replaced by that same default; otherwise the first
		/// value is kept. For example, (0, 0.2f) on a missing attribute stores [103, 0, 0.2].
		/// </summary>
		public void UpdateCartridgeSettingsForVendorParams(float adjustment, float limitQv) {
			bool valueExists = TryGetAttribute(CommonUtils.GetName<av<short>>(new av<short>(1312)), out ProductAttribute attribute);
			
			List<float> currentVendorParams = null;

			if (!valueExists) {
				attribute = new ProductAttribute(1312, CommonUtils.GetName<av<short>>(new av<short>(1312)));
				Attributes[attribute.AttributeName] = attribute;
				currentVendorParams = new List<float> {103, 0, 0};
			} else {
				currentVendorParams = attribute.GetValue<List<float>>();
				CollectionUtils.PadToLength(currentVendorParams, 3);

				if (currentVendorParams != null && currentVendorParams.Count <= 3) {
					// Don't change the cartridge settings, this vendor param is one that we want to save along side
					// the other vendor settings, and is not related to cartridge settings.
					
					// This should only ever happen if someone saves this product out while editing in MagiQ _before_
					// even running this code (this happens if a templateProduct is being set up).
				} else {
					currentVendorParams = new List<float> {103, 0, 0};
				}
			}

			currentVendorParams[1] = adjustment;
			currentVendorParams[2] = limitQv;

			attribute.SetValue(currentVendorParams);
		}
		/// <summary>
		/// Unlike UpdateCartridgeSettingsForVendorParams, this never overwrites: an attribute that
		/// already holds a value is left alone. Otherwise it creates the attribute if absent and
		/// stores [103, adjustment, limitQv].
		/// </summary>
		public void InitializeCartridgeSettingsForVendorParams(float adjustment, float limitQv) {
			bool valueExists = TryGetAttribute(CommonUtils.GetName<av<short>>(new av<short>(1312)), out ProductAttribute attribute);

			if (valueExists && attribute != null && attribute.IsValueSet) {
				return;
			}

			if (attribute == null) {
				attribute = new ProductAttribute(1312, CommonUtils.GetName<av<short>>(new av<short>(1312)));
				Attributes[attribute.AttributeName] = attribute;
			}

			List<float> currentVendorParams = new List<float> {103, 0, 0};

			currentVendorParams[1] = adjustment;
			currentVendorParams[2] = limitQv;

			attribute.SetValue(currentVendorParams);
		}
		public void RemoveVendorParams() {
			// This will remove the vendor params that was added if this is an imported valve and the vendor did not use the vendor qpd params
			Attributes["qpdVendorParams"].Clear();
		}

		/// <summary>
		/// Sets Func on the stored HnDeviceDimData object in place. The value is 20 by default, 30
		/// for a pressure-independent parent, and 10 when the parent has IsWithoutValve, which wins
		/// over 30. For example, a pressure-independent parent without a valve gets 10, and a null
		/// Parent keeps 20.
		/// </summary>
		private void SetValveTypeToHnDeviceDimData()
		{
			TryGetAttribute("HnDeviceDimData", out ProductAttribute attribute);
			if (attribute != null)
			{
				var hnDeviceDimData = (HnDeviceDimData)attribute.GetValue<object>();
				if (hnDeviceDimData != null)
				{
					var radiatorValveProduct = (RadiatorValveProduct)Parent;

					// Default the Valve Type to Simple (20)
					short valveType = 20;

					if (radiatorValveProduct != null && radiatorValveProduct.IsPressureIndependentRadiatorValve)
					{
						valveType = 30;
					}
                    
                    //Without valve
                    if(radiatorValveProduct != null && radiatorValveProduct.IsWithoutValve)
                    {
                        valveType = 10;
                    }

                    hnDeviceDimData.Func = valveType;
				}
			}
		}

        /// <summary>
        /// Copies QvMin and QvMax from HnDeviceDimData into the QvDpLimits value. When none is set,
        /// a new QvDpLimits is created and stored; an existing one is updated in place. Nothing
        /// happens if either attribute or the HnDeviceDimData value is missing.
        /// </summary>
        private void SetMinAndMaxFlow()
        {
            TryGetAttribute(CommonUtils.GetName<ap<short>>(new ap<short>(1649)), out ProductAttribute attribute);
            if (attribute != null)
            {
                var hnDeviceDimData = (HnDeviceDimData)attribute.GetValue<object>();
                if (hnDeviceDimData != null)
                {
                    TryGetAttribute(CommonUtils.GetName<ar<short>>(new ar<short>(1658)), out ProductAttribute qvDpAttribute);
                    if (qvDpAttribute != null)
                    {
                        var qvDpLimits = (QvDpLimits)qvDpAttribute.GetValue<object>();
                        if (qvDpLimits != null)
                        {
                            qvDpLimits.qvmin = hnDeviceDimData.QvMin;
                            qvDpLimits.qvmax = hnDeviceDimData.QvMax;
                        }
                        else
                        {
                            qvDpLimits = new QvDpLimits();
                            qvDpLimits.qvmin = hnDeviceDimData.QvMin;
                            qvDpLimits.qvmax = hnDeviceDimData.QvMax;
                            qvDpAttribute.SetValue<object>(qvDpLimits);
                        }
                    }
                }
            }
        }

        // Used to update the CGAP dimension values to connectorDistance attribute for Radiator Valve products
        private void UpdateConnectorDistance()
		{
            // Every dimension whose name contains CGAP and whose value parses as a float is
            // written to the attribute, so with several matches the last parsable one wins. For
            // example, a CGAP value of "12.5" stores 12.5f, and unparsable values are skipped.
            if (this.Dimensions != null)
            {
                Dimension cGap = null;
                foreach (var dim in Dimensions)
                {
                    if (dim.Name.Contains("CGAP"))
                    {
                        cGap = dim;
                        float val = 0.0f;
                        if(float.TryParse(cGap.Value, out val))
                        {
                            TryGetAttribute(CommonUtils.GetName<aw<short>>(new aw<short>(1345)), out ProductAttribute attribute);
                            if(attribute != null)
                            {
                                attribute.SetValue(val);
                            }
                        }
                    }
                }
            }
        }

    }
}

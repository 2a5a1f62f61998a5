/*
 * Pipe-component variant that adds a pressure dataset holding the base pressure attributes plus
 * DpCurve. After reading, it builds the pipe-component Dp curve list. Before saving, it drops a
 * DpCurve whose Dp and Qv are both -999f and then refreshes port sizes and DN. Initialization
 * fills dimensions from qmodel parameters and gives two attributes default objects when they are
 * empty. Clone picks the variant type from the requested class ID.
 */
using System.Collections.Generic;
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.Utils;
using RenroTo.Models.Products;

namespace RenroTo.Models.Variants
{
	public class MixingValveVariant : PipeComponentVariant
	{
		public override Dictionary<Dataset, List<string>> AvailableDatasets {
			get {
				Dictionary<Dataset, List<string>> datasets = new Dictionary<Dataset, List<string>>();
				base.AvailableDatasets.ForEach(x => datasets.Add(x.Key, x.Value));
				// Dictionary.Add throws if the base already holds Dataset.Pressure, so the base
				// must not supply that key.
				datasets.Add(Dataset.Pressure, PressureAttributes);
				return datasets;
			}
		}

		public override List<string> PressureAttributes {
			get {
				var keys = new List<string>();
				base.PressureAttributes.ForEach(x => keys.Add(x));
				keys.Add("DpCurve");
				return keys;
			}
		}

		public override void VariantUpdateAfterRead()
		{
			base.VariantUpdateAfterRead();
			InitializeDpCurvesPipeComponentList();
		}

		public override void VariantUpdateBeforeSave()
		{
			base.VariantUpdateBeforeSave();
			DpCurve dpCurvePipeComponent = Attributes["DpCurve"].GetValue<object>() as DpCurve;
			if (dpCurvePipeComponent != null)
			{
				// Only a curve with both values at -999f is cleared; a curve with a single -999f
				// value is saved as is.
				if (dpCurvePipeComponent.Dp == -999f && dpCurvePipeComponent.Qv == -999f)
				{
					Attributes["DpCurve"].SetValue<object>(null);
				}
			}
			UpdateConnectionPortSizesAndDN();
		}

		public override void ClassSpecificInitializationOfVariant()
		{
			UpdateDimensionsFromQmodelParams(true);
			// A missing attribute leaves qpdSetting null, and the null-conditional calls skip it;
			// an existing attribute with an empty value gets a new DpCurve.
			TryGetAttribute(CommonUtils.GetName<au<short>>(new au<short>(1651)), out ProductAttribute qpdSetting);
			if (qpdSetting?.GetValue<object>() == null)
			{
				qpdSetting?.SetValue<object>(new DpCurve());
			}
			TryGetAttribute(CommonUtils.GetName<ap<short>>(new ap<short>(1649)), out ProductAttribute hnDeviceDimData);
			if (hnDeviceDimData?.GetValue<object>() == null)
			{
				// Only an empty value gets a default with DpMin 1; an existing object is left
				// untouched.
				hnDeviceDimData?.SetValue<object>(new HnDeviceDimData { DpMin = 1f });
			}
		}

		public override Variant Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null, bool updateAfterRead = true) {
			// Known class IDs map to their variant types, and unknown ones fall back to
			// MixingValveVariant. Without an ID the copy keeps this variant's ClassID, and the
			// after-read update is always requested.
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
						return base.Clone<MixingValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
				}
			}
			else { return base.Clone<MixingValveVariant>(selectedAttributes, ClassID, selectedDatasets, true); }
		}
	}
}

/*
 * Variant subtype that keeps the base datasets and fills dimensions from qmodel parameters at
 * initialization. After the base save step it refreshes gas connection port sizes and diameters.
 */
using System.Collections.Generic;
using RenroTo.Utils;

namespace RenroTo.Models.Variants
{
public class GasValveVariant : Variant {
		public override Dictionary<Dataset, List<string>> AvailableDatasets {
			get {
				Dictionary<Dataset, List<string>> datasets = new Dictionary<Dataset, List<string>>();
				// Builds a fresh dictionary on every access from the base entries; the lists
				// themselves are shared, not copied.
				base.AvailableDatasets.ForEach(x => datasets.Add(x.Key, x.Value));
				return datasets;
			}
		}

		public override void VariantUpdateAfterRead() {
			base.VariantUpdateAfterRead();
		}

		public override void VariantUpdateBeforeSave() {
			base.VariantUpdateBeforeSave();
			UpdateGasConnectionPortSizesAndDiameters();
		}

		public override void ClassSpecificInitializationOfVariant() {
			UpdateDimensionsFromQmodelParams(true);
		}

		public override Variant Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null, bool updateAfterRead = true) {
			// The copy is always a GasValveVariant: null is passed for the class ID and true for
			// the after-read update.
			return base.Clone<GasValveVariant>(selectedAttributes, null, selectedDatasets, true);
		}
	}
}

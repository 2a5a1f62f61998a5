/*
 * Declares a Variant subtype that reports no available datasets. Its Clone always produces a
 * CableTrayAndConduitFittingsVariant and always passes true for the after-read update.
 */
using System.Collections.Generic;
using RenroTo.Utils;
using RenroTo.Models.Products;
using GarnoNex.Utils;
using System.Resources;

namespace RenroTo.Models.Variants {
  public class CableTrayAndConduitFittingsVariant : Variant {
		public override Dictionary<Dataset, List<string>> AvailableDatasets => new Dictionary<Dataset, List<string>>{};

		public override Variant Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null, bool updateAfterRead = true)
		{
			return base.Clone<CableTrayAndConduitFittingsVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
		}
	}
}

/*
 * Variant subtype that adds a VirtualDiagramLimits dataset to the base datasets, listing the base
 * diagram-limit attributes plus HnDeviceDimData. Both properties build new collections on every
 * access.
 */
using RenroTo.Models.Products;
using RenroTo.Utils;
using System.Collections.Generic;

namespace RenroTo.Models.Variants
{
	public class PipingVariant : Variant
	{
		public override Dictionary<Dataset, List<string>> AvailableDatasets {
			get
			{
				Dictionary<Dataset, List<string>> datasets = new Dictionary<Dataset, List<string>>();
				base.AvailableDatasets.ForEach(x => datasets.Add(x.Key, x.Value));
				// Add throws if the base already contains VirtualDiagramLimits.
				datasets.Add(Dataset.VirtualDiagramLimits, DiagramLimitAttributes);
				return datasets;
			}
		}


		public override List<string> DiagramLimitAttributes {
			get {
				var keys = new List<string>();
				base.DiagramLimitAttributes.ForEach(x => keys.Add(x));
				keys.Add("HnDeviceDimData");
				return keys;
			}
		}
	}
}

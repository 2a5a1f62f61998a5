/*
 * Variant subtype whose only override reports an empty AvailableDatasets dictionary.
 */
using RenroTo.Utils;
using System.Collections.Generic;

namespace RenroTo.Models.Variants
{
	public class DuctSeriesAndFittingsVariant : Variant
	{
		public override Dictionary<Dataset, List<string>> AvailableDatasets => new Dictionary<Dataset, List<string>>();
	}
}

/*
 * Electrical variants copy their qmodel parameters L, W and H into the Length, width and height
 * attributes on every save, after the base save step. SimpleElectricalVariant inherits this
 * behaviour and only changes cloning, so that the copy keeps its own type.
 */
using System;
using System.Collections.Generic;
using GarnoNex.Utils;
using RenroTo.Utils;

namespace RenroTo.Models.Variants
{
	public class SimpleElectricalVariant : GeneralElectricalVariant {
		public SimpleElectricalVariant() { }

		public override Variant Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null, bool updateAfterRead = true)
		{
            return base.Clone<SimpleElectricalVariant>(selectedAttributes, cloneClassID, selectedDatasets, updateAfterRead);
		}
	}

	public class GeneralElectricalVariant : Variant
    {
		public override void VariantUpdateBeforeSave() {
			base.VariantUpdateBeforeSave();
			UpdateSymbolDimensionsFromQmodelParams();
		}

		/// <summary>
		/// Each value is truncated toward zero before the cast to short, so 123.9 becomes 123 and
		/// -2.7 becomes -2. Attributes that are absent are skipped, and nothing changes when no
		/// qmodel parameters attribute is found.
		/// </summary>
		private void UpdateSymbolDimensionsFromQmodelParams() {
			ProductAttribute qmodelParamsAttribute = QmodelParams.GetQmodelParams(this);

			if (qmodelParamsAttribute != null) {
				if (TryGetAttribute("Length", out ProductAttribute lengthAttribute)) {
					float lengthQmodelParam = QmodelParams.GetValue(qmodelParamsAttribute, "L");
					lengthAttribute.SetValue((short)Math.Truncate(lengthQmodelParam));
				}
				if (TryGetAttribute("width", out ProductAttribute widthAttribute)) {
					float widthQmodelParam = QmodelParams.GetValue(qmodelParamsAttribute, "W");
					widthAttribute.SetValue((short)Math.Truncate(widthQmodelParam));
				}
				if (TryGetAttribute("height", out ProductAttribute heightAttribute)) {
					float heightQmodelParam = QmodelParams.GetValue(qmodelParamsAttribute, "H");
					heightAttribute.SetValue((short)Math.Truncate(heightQmodelParam));
				}
			}
		}
	}

}

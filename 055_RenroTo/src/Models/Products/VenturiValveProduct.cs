/*
 * Models a venturi valve that overrides only the default exclude string and the choice of type
 * when cloning.
 */
using RenroTo.QbaseHandlers;
using RenroTo.Utils;
using System;
namespace RenroTo.Models.Products
{
	public class VenturiValveProduct : Product
	{
		public override void HandleExcludeApplication(string exclude = "")
		{
			// A non-empty exclude passes through unchanged; an empty one becomes a fixed default,
			// with no IsLodOnly branch.
			if (exclude.Equals(string.Empty))
			{
				base.HandleExcludeApplication("MC,MRV212");
				return;
			}
			base.HandleExcludeApplication(exclude);
		}
		/// <summary>
		/// A null or unlisted cloneClassID clones as VenturiValveProduct; otherwise the ID picks
		/// one of the valve or component subclasses, and two IDs both give RadiatorValveProduct.
		/// </summary>
		public override Product Clone<T>(System.Collections.Generic.Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, System.Collections.Generic.List<Dataset> selectedDatasets = null)
		{
			uint? num = cloneClassID;
			if (!num.HasValue)
			{
				return base.Clone<VenturiValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
			}
			switch (num.GetValueOrDefault())
			{
			case 5396040u:
			case 4411976u:
				return base.Clone<RadiatorValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
			case 5461576u:
				return base.Clone<StopValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
			case 5649224u:
				return base.Clone<ThreePortValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
			case 5655895u:
				return base.Clone<MixingValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
			case 5724232u:
				return base.Clone<OtherPipeComponentProduct>(selectedAttributes, cloneClassID, selectedDatasets);
			case 5920328u:
				return base.Clone<BalancingValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
			case 6248008u:
				return base.Clone<OtherValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
			default:
				return base.Clone<VenturiValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
			}
		}
	}
}

/*
 * Models a three-port valve; the only state handled here is the behavior code list, set to a fixed
 * list when the pipe angle is 90 degrees, both on creation and before each save. Reading adds
 * nothing to the base processing. HandleExcludeApplication turns an empty exclude into a fixed
 * string, and Clone builds the product subclass that matches a class ID.
 */
using RenroTo.QbaseHandlers;
using RenroTo.Utils;
using System;
using System.Collections.Generic;
namespace RenroTo.Models.Products
{
	public class ThreePortValveProduct : PipingProduct
	{
		public override void ProductUpdateAfterRead(uint classId, QbaseController qbaseController, bool isCreateMissingQmodelParams = true)
		{
			base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);
		}
		public override void ProductUpdateBeforeSave(bool updateVersion = true)
		{
			// Behavior is set before the base save, so the saved attribute holds the current list.
			this.SetBehaviour();
			base.ProductUpdateBeforeSave(updateVersion);
		}
		public override void HandleExcludeApplication(string exclude = "")
		{
			if (exclude.Equals(string.Empty))
			{
				base.HandleExcludeApplication("MC191,MRV191");
				return;
			}
			base.HandleExcludeApplication(exclude);
		}
		public override void ProductSpecificInitializationOnCreate(bool isCreatedByTemplate, QbaseController qbaseController)
		{
			// Only the behavior list is set on creation.
			this.SetBehaviour();
		}
		/// <summary>
		/// At any angle other than 90 degrees the existing behavior list is kept as is; the list
		/// written matches the one OtherValveProduct uses for non-safety valves at that angle.
		/// </summary>
		private void SetBehaviour()
		{
			if (base.IsPipeAngle90Degrees())
			{
				ProductAttribute attribute;
				base.TryGetAttribute(new z<short>(1221).GetName<z<short>>(), out attribute);
				attribute.SetValue<System.Collections.Generic.List<long>>(new System.Collections.Generic.List<long>
				{
					108004L,
					101301L,
					101302L,
					101201L,
					101202L,
					103006L,
					107001L,
					109001L
				});
			}
		}
		/// <summary>
		/// A null or unlisted cloneClassID keeps ThreePortValveProduct; each listed ID selects a
		/// specific subclass, with two IDs both giving RadiatorValveProduct.
		/// </summary>
		public override Product Clone<T>(System.Collections.Generic.Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, System.Collections.Generic.List<Dataset> selectedDatasets = null)
		{
			uint? num = cloneClassID;
			if (!num.HasValue)
			{
				return base.Clone<ThreePortValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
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
				return base.Clone<ThreePortValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
			}
		}
	}
}

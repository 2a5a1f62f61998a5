/*
 * Models a piping component whose device kind is held in memory as DeviceType and stored as a
 * single short code in a product attribute. Reading turns the first stored code into the enum
 * through deviceTypeDictionary. Saving first pushes dimensions into model parameters, then writes
 * the code back, then rebuilds the behavior code list. That list depends on how many connection
 * ports in the 301–399 range exist and on how two pipe connections are oriented. Clone maps a
 * target class ID to the product subclass to build, and HandleExcludeApplication picks an exclude
 * string from the pipe angle and IsLodOnly.
 */
using RenroTo.QbaseHandlers;
using RenroTo.Utils;
using Qdraw;
using System;
using System.Collections.Generic;
using System.Linq;
namespace RenroTo.Models.Products
{
	public class OtherPipeComponentProduct : PipingProduct
	{
		public enum ComponentDeviceType
		{
			FlowMeter,
			ExpansionVessel,
			Accumulator,
			AirSeparator,
			Joint,
			Filter,
			Other,
			UNKNOWN
		}
		private OtherPipeComponentProduct.ComponentDeviceType deviceType;
		/// <summary>
		/// Maps each device kind to the short code that is stored; UNKNOWN has no entry here.
		/// </summary>
		private Dictionary<OtherPipeComponentProduct.ComponentDeviceType, short> deviceTypeDictionary = new Dictionary<OtherPipeComponentProduct.ComponentDeviceType, short>
		{
			{
				OtherPipeComponentProduct.ComponentDeviceType.FlowMeter,
				500
			},
			{
				OtherPipeComponentProduct.ComponentDeviceType.ExpansionVessel,
				505
			},
			{
				OtherPipeComponentProduct.ComponentDeviceType.Accumulator,
				506
			},
			{
				OtherPipeComponentProduct.ComponentDeviceType.AirSeparator,
				510
			},
			{
				OtherPipeComponentProduct.ComponentDeviceType.Joint,
				520
			},
			{
				OtherPipeComponentProduct.ComponentDeviceType.Filter,
				530
			},
			{
				OtherPipeComponentProduct.ComponentDeviceType.Other,
				590
			}
		};
		public OtherPipeComponentProduct.ComponentDeviceType DeviceType
		{
			get
			{
				return this.deviceType;
			}
			set
			{
				this.deviceType = value;
			}
		}
		/// <summary>
		/// Returns the same dictionary instance, so changes made through it alter the codes used on
		/// both read and save.
		/// </summary>
		public Dictionary<OtherPipeComponentProduct.ComponentDeviceType, short> DeviceTypeDictionary
		{
			get
			{
				return this.deviceTypeDictionary;
			}
		}
		public override void ProductUpdateAfterRead(uint classId, QbaseController qbaseController, bool isCreateMissingQmodelParams = true)
		{
			ProductAttribute attribute;
			// Only the first element of the stored list is used; a missing attribute or an empty
			// list falls back to Other.
			base.TryGetAttribute(new am<short>(1110).GetName<am<short>>(), out attribute);
			if (attribute != null && attribute.GetValue<System.Collections.Generic.List<short>>() != null && attribute.GetValue<System.Collections.Generic.List<short>>().Count > 0)
			{
				// When no entry has the stored code, FirstOrDefault yields a default pair whose
				// Key is the enum's zero member, FlowMeter; e.g. a stored 505 gives
				// ExpansionVessel, while a stored 999 gives FlowMeter.
				this.DeviceType = (
					from x in this.deviceTypeDictionary
					where x.Value == attribute.GetValue<System.Collections.Generic.List<short>>()[0]
					select x).FirstOrDefault<System.Collections.Generic.KeyValuePair<OtherPipeComponentProduct.ComponentDeviceType, short>>().Key;
			}
			else
			{
				this.DeviceType = OtherPipeComponentProduct.ComponentDeviceType.Other;
			}
			base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);
		}
		public override void ProductUpdateBeforeSave(bool updateVersion = true)
		{
			// Dimensions are pushed into the model parameters before SetBehavior queries ports
			// with current dimensions and before the base save runs.
			this.UpdateQmodelParamsFromDimensions();
			ProductAttribute attribute;
			base.TryGetAttribute(new am<short>(1110).GetName<am<short>>(), out attribute);
			// If the attribute is absent, no code is written and nothing is created; if present,
			// indexing throws KeyNotFoundException when DeviceType is UNKNOWN.
			if (attribute != null)
			{
				attribute.SetValue<System.Collections.Generic.List<short>>(new System.Collections.Generic.List<short>
				{
					this.deviceTypeDictionary[this.DeviceType]
				});
			}
			this.SetBehavior();
			base.ProductUpdateBeforeSave(updateVersion);
		}
		public override void ProductSpecificInitializationOnCreate(bool isCreatedByTemplate, QbaseController qbaseController)
		{
			this.DeviceType = OtherPipeComponentProduct.ComponentDeviceType.Other;
			base.ProductSpecificInitializationOnCreate(isCreatedByTemplate, qbaseController);
		}
		/// <summary>
		/// The exclude argument is ignored: the string comes only from whether the pipe angle is 90
		/// degrees and from IsLodOnly, giving four fixed combinations.
		/// </summary>
		public override void HandleExcludeApplication(string exclude = "")
		{
			if (base.IsPipeAngle90Degrees())
			{
				if (base.IsLodOnly)
				{
					base.HandleExcludeApplication("MC142,MRV182");
					return;
				}
				base.HandleExcludeApplication("MC142,MRV141");
				return;
			}
			else
			{
				if (base.IsLodOnly)
				{
					base.HandleExcludeApplication("MC182,MRV182");
					return;
				}
				base.HandleExcludeApplication("MC141,MRV141");
				return;
			}
		}
		/// <summary>
		/// Returns the model parameter D, or 0.0 when the product has no model parameters.
		/// </summary>
		public double GetDiameter()
		{
			ProductAttribute qmodelParams = QmodelParams.GetQmodelParams(this);
			if (qmodelParams == null)
			{
				return 0.0;
			}
			return QmodelParams.GetValue(qmodelParams, "D");
		}
		/// <summary>
		/// Picks the concrete product type to clone into from cloneClassID; a null ID or any
		/// unlisted ID keeps OtherPipeComponentProduct, and two IDs both map to
		/// RadiatorValveProduct.
		/// </summary>
		public override Product Clone<T>(System.Collections.Generic.Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, System.Collections.Generic.List<Dataset> selectedDatasets = null)
		{
			uint? num = cloneClassID;
			if (!num.HasValue)
			{
				return base.Clone<OtherPipeComponentProduct>(selectedAttributes, cloneClassID, selectedDatasets);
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
				return base.Clone<OtherPipeComponentProduct>(selectedAttributes, cloneClassID, selectedDatasets);
			}
		}
		/// <summary>
		/// Rewrites the behavior code list from port geometry, and does nothing when there are no
		/// variants or the attribute is missing.
		/// </summary>
		private void SetBehavior()
		{
			ProductAttribute attribute;
			if (this.Variants.Count == 0 || !base.TryGetAttribute(new z<short>(1221).GetName<z<short>>(), out attribute))
			{
				return;
			}
			CQmdConnectionPort[] connectionPortsWithCurrentDimensions = base.GetConnectionPortsWithCurrentDimensions();
			// Keeps only ports whose connection ID lies strictly between 300 and 400, i.e. 301
			// through 399; a null port array is treated the same as having no matching ports.
			CQmdConnectionPort[] array = (connectionPortsWithCurrentDimensions == null) ? null : (from port in connectionPortsWithCurrentDimensions
			where port.connectionId() > 300 && port.connectionId() < 400
			select port).ToArray<CQmdConnectionPort>();
			if (array == null || array.Count<CQmdConnectionPort>() == 0)
			{
				attribute.SetValue<System.Collections.Generic.List<long>>(new System.Collections.Generic.List<long>
				{
					101001L,
					101002L,
					102201L,
					103009L,
					107001L,
					108001L,
					110001L
				});
				return;
			}
			// A single matching port selects its own fixed list.
			if (array.Count<CQmdConnectionPort>() == 1)
			{
				attribute.SetValue<System.Collections.Generic.List<long>>(new System.Collections.Generic.List<long>
				{
					101201L,
					101202L,
					101001L,
					101002L,
					103001L,
					110001L,
					104001L,
					108001L,
					109001L,
					111001L
				});
				return;
			}
			CQmdConnectionPoint[] array2;
			// With two or more matching ports, the orientation of the first two pipe connection
			// points decides the list; e.g. ports 301 and 302 at a right angle get the list
			// starting with 108004.
			if (base.GetPipeConnections(out array2))
			{
				ConnectionPortOrientation portOrientation = CommonUtils.GetPortOrientation(array2[0], array2[1]);
				if (portOrientation == ConnectionPortOrientation.RightAngle)
				{
					attribute.SetValue<System.Collections.Generic.List<long>>(new System.Collections.Generic.List<long>
					{
						108004L,
						101001L,
						101002L,
						101201L,
						101202L,
						101301L,
						101302L,
						103006L,
						107001L,
						109001L,
						110001L
					});
					return;
				}
				if (portOrientation == ConnectionPortOrientation.OppositeNotSameLine)
				{
					attribute.SetValue<System.Collections.Generic.List<long>>(new System.Collections.Generic.List<long>
					{
						101001L,
						101002L,
						103008L,
						104001L,
						108001L,
						109001L,
						110001L
					});
					return;
				}
			}
			// Any other orientation, or GetPipeConnections returning false, empties the behavior
			// attribute so no earlier list is left in place.
			attribute.Clear();
		}
	}
}

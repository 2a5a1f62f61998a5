/*
 * Models a valve whose kind is held as a ValveDeviceType and stored as a single short code in a
 * product attribute, translated both ways through deviceTypeDictionary. Reading sets the type from
 * the first stored code. Saving writes the code back and then refreshes the behavior list, which
 * is only set when the pipe angle is 90 degrees. HandleExcludeApplication supplies a default
 * exclude string chosen by IsLodOnly, and Clone picks the subclass to build from a class ID.
 */
using RenroTo.QbaseHandlers;
using RenroTo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
namespace RenroTo.Models.Products
{
	public class OtherValveProduct : PipingProduct
	{
		/// <summary>
		/// Maps each valve kind to its stored code; UNKNOWN has no entry.
		/// </summary>
		private Dictionary<OtherValveProduct.ValveDeviceType, short> deviceTypeDictionary = new Dictionary<OtherValveProduct.ValveDeviceType, short>
		{
			{
				OtherValveProduct.ValveDeviceType.PressureReducingValve,
				350
			},
			{
				OtherValveProduct.ValveDeviceType.CheckValve,
				380
			},
			{
				OtherValveProduct.ValveDeviceType.TwoWayValveManual,
				390
			},
			{
				OtherValveProduct.ValveDeviceType.TwoWayValveWithMotor,
				400
			},
			{
				OtherValveProduct.ValveDeviceType.ThreeWayValve,
				410
			},
			{
				OtherValveProduct.ValveDeviceType.ThreeWayValveWithMotor,
				420
			},
			{
				OtherValveProduct.ValveDeviceType.SafetyValve,
				430
			},
			{
				OtherValveProduct.ValveDeviceType.MagneticValve,
				440
			},
			{
				OtherValveProduct.ValveDeviceType.PneumaticValve,
				450
			}
		};
		public OtherValveProduct.ValveDeviceType DeviceType
		{
			get;
			set;
		}
		public Dictionary<OtherValveProduct.ValveDeviceType, short> DeviceTypeDictionary
		{
			get
			{
				return this.deviceTypeDictionary;
			}
		}
		public override void ProductUpdateAfterRead(uint classId, QbaseController qbaseController, bool isCreateMissingQmodelParams = true)
		{
			ProductAttribute attribute;
			// CheckValve is the fallback when the attribute is missing or its list is empty.
			this.DeviceType = OtherValveProduct.ValveDeviceType.CheckValve;
			if (base.TryGetAttribute(new am<short>(1110).GetName<am<short>>(), out attribute) && attribute.GetValue<System.Collections.Generic.List<short>>() != null && attribute.GetValue<System.Collections.Generic.List<short>>().Count > 0)
			{
				// An unmatched code yields the default pair, whose Key is the enum's zero member
				// PressureReducingValve; e.g. a stored 430 gives SafetyValve.
				this.DeviceType = (
					from x in this.deviceTypeDictionary
					where x.Value == attribute.GetValue<System.Collections.Generic.List<short>>()[0]
					select x).FirstOrDefault<System.Collections.Generic.KeyValuePair<OtherValveProduct.ValveDeviceType, short>>().Key;
			}
			base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);
		}
		public override void ProductUpdateBeforeSave(bool updateVersion = true)
		{
			ProductAttribute attribute;
			base.TryGetAttribute(new am<short>(1110).GetName<am<short>>(), out attribute);
			if (attribute != null)
			{
				// Throws KeyNotFoundException when DeviceType is UNKNOWN, since that kind has no
				// code.
				attribute.SetValue<System.Collections.Generic.List<short>>(new System.Collections.Generic.List<short>
				{
					this.deviceTypeDictionary[this.DeviceType]
				});
			}
			// Behavior is refreshed after the type code is written, so changing a 90-degree valve
			// to SafetyValve adds its extra code on this same save.
			this.SetBehaviour();
			base.ProductUpdateBeforeSave(updateVersion);
		}
		public override void HandleExcludeApplication(string exclude = "")
		{
			// A non-empty exclude is passed through unchanged; only an empty one is replaced by a
			// default chosen from IsLodOnly.
			if (exclude.Equals(string.Empty))
			{
				if (base.IsLodOnly)
				{
					base.HandleExcludeApplication("MC182,MRV182");
					return;
				}
				base.HandleExcludeApplication("MC141,MRV141");
				return;
			}
			else
			{
				base.HandleExcludeApplication(exclude);
			}
		}
		/// <summary>
		/// New valves start as CheckValve, and the behavior list is set right away from the pipe
		/// angle.
		/// </summary>
		public override void ProductSpecificInitializationOnCreate(bool isCreatedByTemplate, QbaseController qbaseController)
		{
			this.DeviceType = OtherValveProduct.ValveDeviceType.CheckValve;
			this.SetBehaviour();
		}
		/// <summary>
		/// At a 90-degree pipe angle this writes a fixed behavior list, and SafetyValve gets one
		/// extra code, 104001, at the end; at other angles the attribute is left untouched.
		/// </summary>
		private void SetBehaviour()
		{
			if (base.IsPipeAngle90Degrees())
			{
				ProductAttribute attribute;
				base.TryGetAttribute(new z<short>(1221).GetName<z<short>>(), out attribute);
				if (this.DeviceType == OtherValveProduct.ValveDeviceType.SafetyValve)
				{
					attribute.SetValue<System.Collections.Generic.List<long>>(new System.Collections.Generic.List<long>
					{
						108004L,
						101301L,
						101302L,
						101201L,
						101202L,
						103006L,
						107001L,
						109001L,
						104001L
					});
					return;
				}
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
		/// A null or unlisted cloneClassID clones as OtherValveProduct; each listed ID selects the
		/// matching product subclass.
		/// </summary>
		public override Product Clone<T>(System.Collections.Generic.Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, System.Collections.Generic.List<Dataset> selectedDatasets = null)
		{
			uint? num = cloneClassID;
			if (!num.HasValue)
			{
				return base.Clone<OtherValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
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
				return base.Clone<OtherValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
			}
		}
		public enum ValveDeviceType
		{
			PressureReducingValve,
			CheckValve,
			TwoWayValveManual,
			TwoWayValveWithMotor,
			ThreeWayValve,
			ThreeWayValveWithMotor,
			SafetyValve,
			MagneticValve,
			PneumaticValve,
			UNKNOWN
		}
	}
}

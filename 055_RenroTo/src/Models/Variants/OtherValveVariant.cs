using System.Linq;
using System;
using System.Collections.Generic;

using RenroTo.Models.OverridedMagiQpd;
using RenroTo.Models.Products;
using RenroTo.Utils;
using static RenroTo.Constants;

namespace RenroTo.Models.Variants
{
    /// <summary>
    /// Variant of the other-valve kind. Unlike the pipe-component variant, it always offers both
    /// the pressure and the power data sets.
    /// </summary>
    public class OtherValveVariant : PipeComponentVariant
    {
        //below there is a reference to custom data sets defined for the variants
        //e.g. Variant->Custom pressure
        //     Variant->Custom power


        #region Properties








        /// <summary>
        /// AvailableDatasets - datasets that the Variant has at any given state
        /// Can have custom data sets such in-built ones like CustomPressure and CustomPower
        /// </summary>
        public override Dictionary<Dataset, List<string>> AvailableDatasets
        {
            // A new dictionary is built on every get, so adding to the returned dictionary never
            // changes the variant. Adding a key the base already holds would throw.
            get
            {
                //base returns a copy of the dictionary with all the data sets
                var datasets = new Dictionary<Dataset, List<string>>();
                base.AvailableDatasets.ForEach(x => datasets.Add(x.Key, x.Value));
                // Pressure and power are added without condition for this kind.
                datasets.Add(Dataset.Pressure, PressureAttributes);
                datasets.Add(Dataset.Power, PowerAttributes);
                return datasets;
            }
        }

        /// <summary>
        /// data set containing the base attributes
        /// </summary>
        public override List<string> PressureAttributes
        {
            // Returns a fresh list on every read, with DpCurve appended after the base names.
            get
            {
                // List of string representing the names of the ProductAttributes that belong to the CustomPressure dataset
                var keys = new List<string>();
                base.PressureAttributes.ForEach(x => keys.Add(x));
                keys.Add("DpCurve");
                return keys;
            }
        } 
        
        /// <summary>
        /// updates the variant after reading the variant from file, the database or from memory
        /// </summary>
        public override void VariantUpdateAfterRead()
        {
            // The base update runs first, so the DpCurve list is built on the state it leaves.
            base.VariantUpdateAfterRead();
            InitializeDpCurvesPipeComponentList(); //has to be used for Other valve and non-valve variants
        }




        #endregion


        #region Methods



        /// <summary>
        /// updates the variant before writing the variant to file or to the database
        /// </summary>
        public override void VariantUpdateBeforeSave()
        {
            // The base save step runs before the device-type and DpCurve values are rewritten.
            base.VariantUpdateBeforeSave();
            ProductAttribute deviceTypeAttribute;
            TryGetAttribute(ClassPropertyID.PP_DeviceType_COMPONENT.GetName(), out deviceTypeAttribute);

            // A direct cast, so a parent that is not an OtherValveProduct throws here instead of
            // yielding null.
            OtherValveProduct OtherValveParentProduct = (OtherValveProduct)Parent;


            // Holds either nothing (no L dimension) or two entries: the device-type code, then L
            // truncated toward zero.
            List<Int16> NHS_DeviceType_Value = new List<Int16>();


            bool ContainsL = Dimensions.Any(x => x.Name == "L");
            if (ContainsL)
            {
                // The dictionary lookup throws if the parent's device type has no entry.
                NHS_DeviceType_Value.Add(OtherValveParentProduct.DeviceTypeDictionary[OtherValveParentProduct.DeviceType]);
                var setting = Dimensions.FirstOrDefault(x => x.Name.Equals("L"));
                if (setting != null)
                {
                    // A failed parse leaves i at 0, so an unreadable L is stored as 0. For example
                    // "125.7" gives 125.
                    float.TryParse(setting.Value, out float i);
                    // The cast to Int16 does not check the range, so an L outside the Int16 range
                    // does not keep its value.
                    NHS_DeviceType_Value.Add((Int16)Math.Truncate(i));
                }
            }


            // Runs even when no L exists, so the attribute is then set to an empty list. Unlike
            // the pipe-component version, this call is not null-guarded.
            deviceTypeAttribute.SetValue(NHS_DeviceType_Value);
            




            //if values are unset (-999) then set as null
                DpCurve dpCurve = Attributes["DpCurve"].GetValue<object>() as DpCurve;

                // Only a curve with both Dp and Qv at the -999 marker is cleared. A curve with one
                // of them set is kept.
                if (dpCurve != null)
                    if (dpCurve.Dp == -999 && dpCurve.Qv == -999)
                        Attributes["DpCurve"].SetValue<object>(null);
 

            // Runs last, so the port sizes and DN are based on the dimensions as they stand after
            // the changes above.
            UpdateConnectionPortSizesAndDN(); //needs to end up with min. and max dn. and set the new caption for port interfaces
        }
        
        public override void ClassSpecificInitializationOfVariant()
        {
            // Dimensions are refreshed before the defaults below are filled in.
            UpdateDimensionsFromQmodelParams(true);                                                                          //Hide and place nominal values for Dimensions
            ProductAttribute dpCurveAttribute;
            TryGetAttribute(ClassPropertyID.PP_DpCurve_String.GetName(), out dpCurveAttribute);
            // A new DpCurve is set only when the attribute exists and is still empty. Existing
            // curves are left alone.
            if (dpCurveAttribute != null)
                if (dpCurveAttribute.GetValue<object>() == null)
                    dpCurveAttribute.SetValue<object>(new DpCurve());
            TryGetAttribute(ClassPropertyID.PP_HnDeviceDimData_String.GetName(), out dpCurveAttribute);
            if (dpCurveAttribute != null)
                if (dpCurveAttribute.GetValue<object>() == null)
                    dpCurveAttribute.SetValue<object>(new HnDeviceDimData() { DpMin = 1 });

        }

        public override Variant Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null, bool updateAfterRead = true)
        {

            // A target class ID chooses which variant type the copy becomes. Without one, the copy
            // keeps this variant's own class ID.
            if (cloneClassID != null)
            {
                switch (cloneClassID)
                {
                    case (uint)Constants.ClassID.PipeComponent:
                        return base.Clone<OtherPipeComponentVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                    case (uint)Constants.ClassID.ValveBase:
                        // The updateAfterRead argument is ignored, and true is always passed on.
                        return base.Clone<OtherValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                    case (uint)Constants.ClassID.VALVE_THERMOSTATISKRADIATOR_REGULERING_SYSN:
                        return base.Clone<RadiatorValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                    case (uint)Constants.ClassID.VALVE_TERMOSTATVENTIL:
                        return base.Clone<RadiatorValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                    case (uint)Constants.ClassID.VALVE_AFSPAERRING_IBH:
                        return base.Clone<StopValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                    case (uint)Constants.ClassID.VALVE_REGULERING_DYN_BALANCE_TBV:
                        return base.Clone<BalancingValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                    case (uint)Constants.ClassID.VALVE_3AVANCERET_UDLIGNENDE:
                        return base.Clone<ThreePortValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                    case (uint)Constants.ClassID.STYREENHEDER_VENTILER:
                        return base.Clone<MixingValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                    default:
                        // The base maps the other IDs it knows (e.g. a venturi valve) and gives a
                        // plain pipe-component variant for an ID it does not know.
                        return base.Clone<OtherValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                }

            }
            else
                return base.Clone<OtherValveVariant>(selectedAttributes, (uint)ClassID, selectedDatasets, true);
        }
        #endregion

    }
}

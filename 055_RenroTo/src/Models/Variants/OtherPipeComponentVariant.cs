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
    /// Variant of other pipe components. Expansion vessels and accumulators carry no pressure data
    /// or DpCurve.
    /// </summary>
    public class OtherPipeComponentVariant : PipeComponentVariant
    {
        //below there is a reference to custom data sets defined for the variants
        //e.g. Variant->Custom pressure
        //     Variant->Custom power


        public OtherPipeComponentVariant()
        {
            // Starts with an empty list so that it is never null before any read.
            ADpCurvesPipings = new List<ADpCurvesPiping>();
        }

        #region Properties

        /// <summary>
        /// AvailableDatasets - datasets that the Variant has at any given state
        /// Can have custom data sets such in-built ones like CustomPressure and CustomPower
        /// </summary>
        public override Dictionary<Dataset, List<string>> AvailableDatasets
        {
            get
            {
                //base returns a copy of the dictionary with all the data sets
                var datasets = new Dictionary<Dataset, List<string>>();
                // A fresh dictionary on every get, so callers cannot change the variant through
                // it.
                base.AvailableDatasets.ForEach(x => datasets.Add(x.Key, x.Value));
                var parent = Parent as OtherPipeComponentProduct;
                // A parent that is missing or of another type still gets the pressure data set.
                // Only expansion vessels and accumulators drop it.
                if (parent == null || (parent.DeviceType != OtherPipeComponentProduct.ComponentDeviceType.ExpansionVessel && parent.DeviceType != OtherPipeComponentProduct.ComponentDeviceType.Accumulator))
                    datasets.Add(Dataset.Pressure, PressureAttributes);
                return datasets;
            }
        }

        /// <summary>
        /// data set containing the base attributes
        /// </summary>
        public override List<string> PressureAttributes
        {
            get
            {
                // List of string representing the names of the ProductAttributes that belong to the CustomPressure dataset
                var keys = new List<string>();
                // A fresh list is returned on every read, with DpCurve after the base names.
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
            // The base update must run before the DpCurve list is built.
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
            base.VariantUpdateBeforeSave();
            ProductAttribute deviceTypeAttribute;
            TryGetAttribute(ClassPropertyID.PP_DeviceType_COMPONENT.GetName(), out deviceTypeAttribute);

            // A direct cast, so a parent of another type throws here. Later steps in this method
            // also depend on the parent being this type.
            OtherPipeComponentProduct OtherPipeParentProduct = (OtherPipeComponentProduct)Parent;


            // Set only when an L dimension exists. Otherwise the stored device type is left
            // unchanged.
            List<Int16> NHS_DeviceType_Value = new List<Int16>();


            bool ContainsL = Dimensions.Any(x => x.Name == "L");
            if (ContainsL)
            {
                // The dictionary lookup throws if the device type has no code.
                NHS_DeviceType_Value.Add(OtherPipeParentProduct.DeviceTypeDictionary[OtherPipeParentProduct.DeviceType]);
                var setting = (Dimensions.FirstOrDefault(x => x.Name.Equals("L"))?.Value);
                // A null or unparsable L leaves i at 0. For example "80.9" is stored as 80.
                float.TryParse(setting, out float i);
                // The Int16 cast does not check the range, so large values of L are not kept.
                NHS_DeviceType_Value.Add((Int16)Math.Truncate(i));
                deviceTypeAttribute?.SetValue(NHS_DeviceType_Value);
            }

            //if values are unset (-999) then set as null 
            ProductAttribute dpCurveAttribute;
            // The attribute is looked up by database ID, but the value is then read through the
            // "DpCurve" key.
            TryGetAttribute((short)ProductAttributeDB.DB_DpCurve_String, out dpCurveAttribute);
            DpCurve dpCurve = null;
            if (dpCurveAttribute != null)
            {
               dpCurve = Attributes["DpCurve"].GetValue<object>() as DpCurve;
            }
            // A curve with both Dp and Qv at -999 is cleared. For vessels and accumulators any
            // curve is cleared, matching their missing pressure data set.
            if(dpCurve != null)
                if (dpCurve.Dp == -999 && dpCurve.Qv == -999)
                {                  
                    Attributes["DpCurve"].SetValue<object>(null);
                }
                else if (((OtherPipeComponentProduct)Parent).DeviceType == OtherPipeComponentProduct.ComponentDeviceType.ExpansionVessel || ((OtherPipeComponentProduct)Parent).DeviceType == OtherPipeComponentProduct.ComponentDeviceType.Accumulator)
                {
                    Attributes["DpCurve"].SetValue<object>(null);
                }

            // Vessels and accumulators always have their dimension data reset to an empty
            // HnDeviceDimData, with none of the DpMin 1 default used at initialisation.
            if (((OtherPipeComponentProduct)Parent).DeviceType == OtherPipeComponentProduct.ComponentDeviceType.ExpansionVessel || ((OtherPipeComponentProduct)Parent).DeviceType == OtherPipeComponentProduct.ComponentDeviceType.Accumulator)
            {
                Attributes["HnDeviceDimData"].SetValue<object>(new HnDeviceDimData());
            }

            // Runs last, so the port sizes and DN reflect the dimensions after the changes above.
            UpdateConnectionPortSizesAndDN(); //needs to end up with min. and max dn. and set the new caption for port interfaces
        }
        
        public override void ClassSpecificInitializationOfVariant()
        {
            UpdateDimensionsFromQmodelParams(true);                                                                          //Hide and place nominal values for Dimensions
            ProductAttribute dpCurveAttribute;
            TryGetAttribute(ClassPropertyID.PP_DpCurve_String.GetName(), out dpCurveAttribute);
            // The default is filled in only when the attribute exists and is empty.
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

            // Without a target ID, the copy keeps this class ID. Unlisted IDs fall back to
            // OtherPipeComponentVariant.
            if (cloneClassID != null)
            {
                switch (cloneClassID)
                {
                    case (uint)Constants.ClassID.PipeComponent:
                        // updateAfterRead is ignored, and true is always passed to the base.
                        return base.Clone<OtherPipeComponentVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                    case (uint)Constants.ClassID.ValveBase:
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
                        return base.Clone<OtherPipeComponentVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                }

            }
            else
                return base.Clone<OtherPipeComponentVariant>(selectedAttributes, (uint)ClassID, selectedDatasets, true);
        }
        #endregion

    }
}

/*
 * Specialises the pipe component for stop valves by adding the pressure dataset with its DpCurve
 * key. After a read, it rebuilds the single pressure-drop curve entry. Before a save, it clears a
 * curve that still holds the -999 pair and updates port sizes and the DN. Class initialisation
 * fills empty curve and dimension attributes with default objects. Clone maps class IDs to
 * subclasses like the parent does, but falls back to StopValveVariant in every other case.
 */
using System.Collections.Generic;
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.Utils;

namespace RenroTo.Models.Variants
{
    public class StopValveVariant : PipeComponentVariant
    {
        /// <summary>
        /// Adds the pressure dataset on top of the pipe component's diagram-limits dataset.
        /// </summary>
        public override Dictionary<Dataset, List<string>> AvailableDatasets
        {
            get
            {
                var availableDataset = new Dictionary<Dataset, List<string>>();
                base.AvailableDatasets.ForEach(x => availableDataset.Add(x.Key, x.Value));
                availableDataset.Add(Dataset.Pressure, PressureAttributes);
                return availableDataset;
            }
        }

        /// <summary>
        /// Appends only the DpCurve key after a copy of the base pressure keys.
        /// </summary>
        public override List<string> PressureAttributes
        {
            get
            {
                var keyList = new List<string>();
                base.PressureAttributes.ForEach(x => keyList.Add(x));
                keyList.Add("DpCurve");

                return keyList;
            }
        }

        /// <summary>
        /// The base update runs first, so the curve list is rebuilt from the attribute values it
        /// leaves behind.
        /// </summary>
        public override void VariantUpdateAfterRead()
        {
            base.VariantUpdateAfterRead();
            InitializeDpCurvesPipeComponentList();
        }

        /// <summary>
        /// A curve whose Dp and Qv are both -999 is the default from
        /// InitializeDpCurvesPipeComponentList and is saved as null. A curve with only one of the
        /// two at -999 is kept.
        /// </summary>
        public override void VariantUpdateBeforeSave()
        {
            base.VariantUpdateBeforeSave();
            var dpCurve = Attributes["DpCurve"].GetValue<object>() as DpCurve;
            if (dpCurve != null)
            {
                if (dpCurve.Dp == -999 && dpCurve.Qv == -999)
                {
                    Attributes["DpCurve"].SetValue<object>(null);
                }
            }
           
           // Runs after the curve check so the port sizes and DN are refreshed last before saving.
           UpdateConnectionPortSizesAndDN();
        }

        /// <summary>
        /// Fills attributes that exist but hold null: DpCurvesA gets an empty DpCurve, and
        /// HnDeviceDimData gets an object with DpMin set to 1. Attributes that already hold values
        /// are left unchanged.
        /// </summary>
        public override void ClassSpecificInitializationOfVariant()
        {
            UpdateDimensionsFromQmodelParams();

            ProductAttribute attr;
            TryGetAttribute(Constants.ID.DpCurvesA.GetName(), out attr);
            if (attr != null && attr.GetValue<object>() == null)
            {
                attr.SetValue<object>(new DpCurve());
            }

            TryGetAttribute(Constants.ID.HnDeviceDimData.GetName(), out attr);
            if (attr != null && attr.GetValue<object>() == null)
            {
                attr.SetValue<object>(new HnDeviceDimData() { DpMin = 1 });
            }
        }
        /// <summary>
        /// Unlike the pipe component, there is no Venturi case. Unknown class IDs clone as
        /// StopValveVariant, and with no class ID the clone ignores T and passes this variant's own
        /// ClassID. No branch forwards updateAfterRead, so the base default applies.
        /// </summary>
        public override Variant Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null, bool updateAfterRead = true)
        {
            if (cloneClassID.HasValue)
            {
                uint? cloneClassID1 = cloneClassID;
                if (cloneClassID1 != null)
                {
                    switch (cloneClassID1.GetValueOrDefault())
                    {
                        case 5724232:
                            return base.Clone<OtherPipeComponentVariant>(selectedAttributes, cloneClassID, selectedDatasets);
                        case 6248008:
                            return base.Clone<OtherValveVariant>(selectedAttributes, cloneClassID, selectedDatasets);
                        case 5396040:
                            return base.Clone<RadiatorValveVariant>(selectedAttributes, cloneClassID, selectedDatasets);
                        case 4411976:
                            return base.Clone<RadiatorValveVariant>(selectedAttributes, cloneClassID, selectedDatasets);
                        case 5461576:
                            return base.Clone<StopValveVariant>(selectedAttributes, cloneClassID, selectedDatasets);
                        case 5920328:
                            return base.Clone<BalancingValveVariant>(selectedAttributes, cloneClassID, selectedDatasets);
                        case 5649224:
                            return base.Clone<ThreePortValveVariant>(selectedAttributes, cloneClassID, selectedDatasets);
                        case 5655895:
                            return base.Clone<MixingValveVariant>(selectedAttributes, cloneClassID, selectedDatasets);
                    }
                }
                return base.Clone<StopValveVariant>(selectedAttributes, cloneClassID, selectedDatasets);
            }
            return base.Clone<StopValveVariant>(selectedAttributes, ClassID, selectedDatasets);
        }
    }
}

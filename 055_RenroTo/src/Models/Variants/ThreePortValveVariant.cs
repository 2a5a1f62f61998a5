/*
 * Describes a three-port valve as a pipe component variant with a DpCurve pressure dataset. After
 * a read, the base update runs first and then the pressure-curve list is initialized. Before a
 * save, a curve that still holds only placeholder values is cleared, and then port sizes and DN
 * are updated. Initialization fills empty curve and heating dim-data attributes with defaults.
 * Clone can produce a different valve variant type, chosen by class ID.
 */
using System.Collections.Generic;
using RenroTo.Utils;
using RenroTo.Models.OverridedMagiQpd;
using magiqpd = MagiQpdSrv_x64_VS22;

namespace RenroTo.Models.Variants
{
    public class ThreePortValveVariant : PipeComponentVariant
    {
        public override Dictionary<Dataset, List<string>> AvailableDatasets
        {
            get
            {
                Dictionary<Dataset, List<string>> result = new Dictionary<Dataset, List<string>>();

                CommonUtils.ForEach(base.AvailableDatasets, x => result.Add(x.Key, x.Value));
                result.Add(Dataset.Pressure, this.PressureAttributes);

                return result;
            }
        }

        public override List<string> PressureAttributes
        {
            get
            {
                List<string> keys = new List<string>();
                // The base pressure keys are copied into a new list and "DpCurve" is appended, so
                // the list returned by base is not changed.
                base.PressureAttributes.ForEach( x => { keys.Add(x); });
                keys.Add("DpCurve");
                return keys;
            }
        }
        public override void VariantUpdateAfterRead()
        {
            base.VariantUpdateAfterRead();
            this.InitializeDpCurvesPipeComponentList();
        }
        public override void VariantUpdateBeforeSave()
        {
            base.VariantUpdateBeforeSave();
            DpCurve dpCurve = Attributes["DpCurve"].GetValue<object>() as DpCurve;
            if (dpCurve != null)
            {
                // A curve whose Dp and Qv both still equal DataUtils.DefaultNegative999Number is
                // stored as null rather than as a placeholder.
                if (dpCurve.Dp == DataUtils.DefaultNegative999Number && dpCurve.Qv == DataUtils.DefaultNegative999Number)
                {
                    Attributes["DpCurve"].SetValue<object>(null);
                }
            }
            UpdateConnectionPortSizesAndDN();                       
        }
        public override void ClassSpecificInitializationOfVariant()
        {
            UpdateDimensionsFromQmodelParams(true);
            ProductAttribute attr;
            TryGetAttribute(magiqpd.eaid.GetMCName(1651), out attr);
            // A new DpCurve is placed only into an attribute that exists and is still null.
            if (attr != null && attr.GetValue<object>() == null)
                attr.SetValue<object>(new DpCurve());
            TryGetAttribute(magiqpd.eaid.GetMCName(1649), out attr);
            if (attr != null && attr.GetValue<object>() == null)
                attr.SetValue<object>(new HnDeviceDimData() { DpMin = 1.0f });
        }
        public override Variant Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null, bool updateAfterRead = true)
        {
            // The class ID chooses the concrete type of the clone. Two of the IDs both map to
            // RadiatorValveVariant, and any ID not listed falls back to ThreePortValveVariant. The
            // updateAfterRead argument is ignored, because true is always passed on.
            if (cloneClassID != null)
            {
                switch (cloneClassID)
                {
                    case 5649224: return base.Clone<ThreePortValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                    case 5724232: return base.Clone<OtherPipeComponentVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                    case 5396040: return base.Clone<RadiatorValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                    case 5655895: return base.Clone<MixingValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                    case 4411976: return base.Clone<RadiatorValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                    case 5461576: return base.Clone<StopValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                    case 6248008: return base.Clone<OtherValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                    case 5920328: return base.Clone<BalancingValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);

                    default: return base.Clone<ThreePortValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);
                }
            }

            // When no class ID is given, the variant's own ClassID is passed, so the clone keeps
            // this variant's class.
            return base.Clone<ThreePortValveVariant>(selectedAttributes, this.ClassID, selectedDatasets, true);
        }
    }
}

/*
 * Describes a venturi valve as a pipe component variant. Initialization updates dimensions and
 * fills an empty heating dim-data attribute with a default function code, and each save updates
 * port sizes and DN after the base update.
 */
using System.Collections.Generic;
using RenroTo.Utils;
using magiqpd = MagiQpdSrv_x64_VS22;
using RenroTo.Models.OverridedMagiQpd;

namespace RenroTo.Models.Variants
{
    public class VenturiValveVariant : PipeComponentVariant
    {        
        public override void ClassSpecificInitializationOfVariant()
        {
            UpdateDimensionsFromQmodelParams(true);
            ProductAttribute attr;
            TryGetAttribute(magiqpd.eaid.GetMCName(1657), out attr);
            // The attr from the previous lookup is overwritten here, so only this attribute is
            // tested, and it is filled with Func = 12 when it exists and is null.
            TryGetAttribute(magiqpd.eaid.GetMCName(1649), out attr);
            if (attr != null && attr.GetValue<object>() == null)
                attr.SetValue<object>(new HnDeviceDimData() { Func = 12 });
        }
        public override void VariantUpdateBeforeSave()
        {
            base.VariantUpdateBeforeSave();
            UpdateConnectionPortSizesAndDN();
        }

        public override Variant Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null, bool updateAfterRead = true)
        {

            // A given class ID is passed through unchanged, and without one the variant's own
            // ClassID is used. In both cases updateAfterRead is forced to true.
            if (cloneClassID != null)
                return base.Clone<VenturiValveVariant>(selectedAttributes, cloneClassID, selectedDatasets, true);

            return base.Clone<VenturiValveVariant>(selectedAttributes, this.ClassID, selectedDatasets, true);
        }
    }
}

/*
 * Handles fan coils: picks default exclusion code pairs from IsLodOnly, moves four curve and
 * dimension values into a variant, and clones through the base with its own type.
 */
using System.Collections.Generic;
using DataContracts.QAA;
using RenroTo.Utils;
using Qdraw;
using RenroTo.Models.OverridedMagiQpd;
using eaid = DataContracts.QAA;

namespace RenroTo.Models.Products
{
    public class FancoilProduct : Product
    {
        public override void HandleExcludeApplication(string exclude = "")
        {
            // An empty exclude chooses a pair from IsLodOnly, and a non-empty one is passed
            // through. A null argument throws at Equals.
            if(exclude.Equals(string.Empty))
            {
                if (IsLodOnly)
                    base.HandleExcludeApplication("MC182,MRV182");
                else
                    base.HandleExcludeApplication("MC141,MRV141");
            }
            else
            {
                base.HandleExcludeApplication(exclude);
            }
        }

        public override void MoveValuesToVariant(Variant variant)
        {
            // After the four moves, the connection port sizes attribute is set to null on this
            // product if it exists.
            MoveToVariant<object>("CnDeviceDimData",variant);
            MoveToVariant<object>("HnDeviceDimData",variant);
            MoveToVariant<object>("HnDpCurve",variant);
            MoveToVariant<object>("CnDpCurve",variant);
            // The attribute is looked up by the name that GetName returns for the numeric id, not
            // by the id itself.
            var aAttr = CommonUtils.GetName<Sac.Connections.Fan_Coils_MC, short>(eaid.Sac.Connections.Fan_Coils_MC.QPD_CONNECTION_PORTSIZES);
            ProductAttribute attr;
            if(TryGetAttribute(aAttr, out attr))
            {
                attr.SetValue<object[]>(null);
            }
        }


        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, 
            uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            return base.Clone<FancoilProduct>(selectedAttributes, cloneClassID, selectedDatasets);
        }
    }
}

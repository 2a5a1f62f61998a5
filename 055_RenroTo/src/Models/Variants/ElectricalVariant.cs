/*
 * Describes an electrical variant that adds a Power dataset to the general electrical variant,
 * backed by a fixed list of attribute names. It also exposes the operating area type and the phase
 * count as typed enum properties stored in short attributes, and when the phase count is still
 * null at initialization it is set to NotSet.
 */
using System.Collections.Generic;
using RenroTo.Utils;
using magiqpd = MagiQpdSrv_x64_VS22;

namespace RenroTo.Models.Variants
{
    public class ElectricalVariant : GeneralElectricalVariant
    {
        public override Dictionary<Dataset, List<string>> AvailableDatasets
        {
            get
            {
                Dictionary<Dataset, List<string>> result = new Dictionary<Dataset, List<string>>();

                CommonUtils.ForEach(base.AvailableDatasets, x => result.Add(x.Key, x.Value));
                result.Add(Dataset.Power, this.PowerAttributes);

                return result;
            }
        }

        public override List<string> PowerAttributes
        {
            get
            {
                // A fixed list is returned on every read, and base.PowerAttributes is not
                // included.
                return new List<string>
                {
                    // From core:
                    magiqpd.eaid.GetMCName(1524), // ElectricalHeatingLoad               
                    
                    // From GeneralElectricalPosition:
                    magiqpd.eaid.GetMCName(1310), // VoltageE
                    magiqpd.eaid.GetMCName(1376), // VoltagePE
                    magiqpd.eaid.GetMCName(1158), // Amperage
                    magiqpd.eaid.GetMCName(1159), // EUnitPower
                    magiqpd.eaid.GetMCName(1333), // PowerPE
                    magiqpd.eaid.GetMCName(1163), // countOfPhases
                    magiqpd.eaid.GetMCName(1361), // a
                    magiqpd.eaid.GetMCName(1362), // b
                };
            }
        }

        public override void ClassSpecificInitializationOfVariant()
        {
            ProductAttribute countOfPhasesAttr;
            // The attribute is set only when it exists and its Value is null; a phase count that
            // has already been set is left untouched.
            if (TryGetAttribute(magiqpd.eaid.GetMCName(1163), out countOfPhasesAttr) && countOfPhasesAttr.Value == null)
                countOfPhasesAttr.SetValue((short)ElectricalPhase.NotSet);
        }

        public AreaType AreaType
        {
            get
            {
                // When operAreaTypeId has no value, AreaType.None is returned; otherwise the
                // stored short is cast to AreaType without checking that it is a defined member.
                return Attributes["operAreaTypeId"].IsValueSet ? (AreaType)Attributes["operAreaTypeId"].GetValue<short>() : AreaType.None;
            }
            set
            {
                SetValueForAttributeIfKeyExist("operAreaTypeId", (short)value);
            }
        }

        public ElectricalPhase PhaseE
        {
            get 
            { 
                // When countOfPhases has no value, this returns ElectricalPhase.NotSet, which is
                // the same value ClassSpecificInitializationOfVariant writes.
                return Attributes["countOfPhases"].IsValueSet ? (ElectricalPhase)Attributes["countOfPhases"].GetValue<short>() : ElectricalPhase.NotSet; 
            }
            set 
            {
                // Assigning NotSet is ignored, so a phase count that has been set cannot be reset
                // to NotSet through this property.
                if (value != ElectricalPhase.NotSet)
                    SetValueForAttributeIfKeyExist("countOfPhases", (short)value); 
            }
        }
        public override Variant Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null, bool updateAfterRead = true)
        {
            return base.Clone<ElectricalVariant>(selectedAttributes, cloneClassID, selectedDatasets, updateAfterRead);
        }
    }
}

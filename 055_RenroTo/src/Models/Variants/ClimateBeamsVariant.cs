/*
 * Extends the general ventilation variant with the air, heating and cooling data of a climate-beam
 * product variant. Each dataset property builds a new key list from the base list plus
 * beam-specific names, and AvailableDatasets groups these lists by dataset. Heating and cooling
 * capability is worked out again on every read from connection-port ID ranges, and
 * UpdateDNForDeviceDimData uses it to clear the dim data of a circuit the variant lacks. Before a
 * save, port sizes are stored only when the ports differ, and pressure curves still holding
 * placeholder values are cleared. XML import runs through Fill, and the mandatory-attribute and
 * element-name tables are built once per type into lock-guarded static caches.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using RenroTo.Utils;
using RenroTo.Models.OverridedMagiQpd;
using System;
using System.Linq;
using magiqpd = MagiQpdSrv_x64_VS22;
using Qdraw;

namespace RenroTo.Models.Variants
{
    public class ClimateBeamsVariant : GeneralVentilationVariant
    {
        /// <summary>
        /// The three static lists and dictionaries below are shared by every instance of this type
        /// and are filled lazily on first access, each under its own lock object.
        /// </summary>
        private static readonly object MandatoryAttributesLock = new object();
        private static List<short> mandatoryAttributesForTheType = null;
        private static readonly object MandatoryAttributesWithSpecialValidationLock = new object();
        private static List<short> mandatoryAttributesWithSpecialValidationForTheType = null;
        private static readonly object AIDToElemNamesLock = new object();
        private static Dictionary<short, string> aidToElemNamesForTheType = null;

        public override Dictionary<Dataset, List<string>> AvailableDatasets
        {
            get
            {
                // The result starts as a copy of the base datasets, so Dictionary.Add throws an
                // ArgumentException if the base already holds one of the four datasets added here.
                Dictionary<Dataset, List<string>> result = new Dictionary<Dataset, List<string>>();

                CommonUtils.ForEach(base.AvailableDatasets, x => result.Add(x.Key, x.Value));

                result.Add(Dataset.DiagramLimits, this.DiagramLimitAttributes);
                result.Add(Dataset.Pressure, this.PressureAttributes);
                result.Add(Dataset.Sound, this.SoundAttributes);
                result.Add(Dataset.Power, this.PowerAttributes);

                return result;
            }
        }

        public override List<string> DiagramLimitAttributes
        {
            get 
            { 
                // A new list is built on every read, so callers can change the list they receive
                // without affecting the base list or later reads.
                List<string> keys = new List<string>();
                    
                base.DiagramLimitAttributes.ForEach(x => { keys.Add(x); });
                keys.Add("AirDeviceDimData");
                keys.Add("HnDeviceDimData");
                keys.Add("CnDeviceDimData");
                keys.Add("SystemVolume");
                    
                    return keys;
            }
        }

        public override List<string> PressureAttributes
        {
            get 
            { 
                List<string> keys = new List<string>();
                
                base.PressureAttributes.ForEach(x => { keys.Add(x); });
                keys.Add("DpCurve"); 
                keys.Add("HnDpCurve"); 
                keys.Add("CnDpCurve"); 
                keys.Add("aDpCurves"); 
                keys.Add("qpdAirDpExponent");
                keys.Add("qpdHnDpExponent");
                keys.Add("qpdCnDpExponent");

                return keys;
            }
        }

        public override List<string> SoundAttributes
        {
            get 
            { 
                List<string> keys = new List<string>();
                base.SoundAttributes.ForEach(x => { keys.Add(x); });
                keys.Add("QvDpLwPoints");
                keys.Add("adLw");
                keys.Add("dLw");
                return keys;
            }
        }

        public override void VariantUpdateBeforeSave()
        {
            base.VariantUpdateBeforeSave();
            UpdateConnectionPortSizes();
            UpdateQpdPipeConnectionInfo();
            // The "as" cast yields null when the attribute holds no HnDpCurve, and in that case
            // the attribute is left as it is.
            HnDpCurve hnDpCurve = Attributes["HnDpCurve"].GetValue<object>() as HnDpCurve;
            if (hnDpCurve != null)
            {
                // A curve whose Dp and Qv are both still DataUtils.DefaultNegative999Number was
                // never given data, so it is saved as null rather than as a curve of placeholder
                // values.
                if (hnDpCurve.Dp == DataUtils.DefaultNegative999Number && hnDpCurve.Qv == DataUtils.DefaultNegative999Number)
                {
                    Attributes["HnDpCurve"].SetValue<object>(null);
                }
            }
            CnDpCurve cnDpCurve = Attributes["CnDpCurve"].GetValue<object>() as CnDpCurve;
            if (cnDpCurve != null)
            {
                if (cnDpCurve.Dp == DataUtils.DefaultNegative999Number && cnDpCurve.Qv == DataUtils.DefaultNegative999Number)
                {
                    Attributes["CnDpCurve"].SetValue<object>(null);
                }
            }
        }
        public override void UpdateConnectionPortSizes()
        {
            // Ports are grouped by connectionpointID: IDs 201 to 299 are treated as air ports and
            // IDs 301 to 399 as heating ports, and all other IDs are ignored by the two checks.
            List<CConnectionPortSizes> connectionPortSizes = this.GetConnectionPortSizeList(true); // includes side and top connecting ports
            
            // check for air ports
            var airPortList = connectionPortSizes.Where(p => p.connectionpointID < 300 && p.connectionpointID > 200).ToList();
            // The separate single-port test is needed because CheckAllHaveDuplicates returns false
            // for one port: a port paired with itself has the same ID, so no entry is recorded and
            // the count is 0 against 1.
            bool airPortCountEqOne = airPortList.Count == 1; 
            var airDuplicatedPortsForAirPorts = CheckAllHaveDuplicates(airPortList); // this check is useless if airPortCountEqOne == true
            
            // check for heating ports
            var hnPortList = connectionPortSizes.Where(p => p.connectionpointID < 400 && p.connectionpointID > 300).ToList();
            bool hnPortCountEqOne = hnPortList.Count == 1;
            var hnDuplicatedPortsForHnPorts = CheckAllHaveDuplicates(hnPortList); // this check is useless if hnPortCountEqOne == true

            ProductAttribute dataAttr;
            // Nothing happens if the variant has no attribute for this ID.
            if (this.TryGetAttribute(magiqpd.eaid.GetMCName(1647), out dataAttr))
            {               
                // The list is cleared when each group either has exactly one port or has a
                // same-size partner for every port; for example, air ports 201 and 202 both sized
                // 100 x 50 with one heating port 301 clear the attribute, while a third air port
                // 203 sized 200 x 50 makes the full list get stored. Two empty groups also lead to
                // clearing, because an empty list passes the duplicate check.
                if ((airPortCountEqOne || airDuplicatedPortsForAirPorts) && (hnPortCountEqOne || hnDuplicatedPortsForHnPorts))
                {
                    dataAttr.Clear();
                }
                else
                {
                    dataAttr.SetValue<object[]>(connectionPortSizes.ToArray());
                }
                
            }
        }

        /// <summary>
        /// Returns true when every port has at least one other port with the same b and h but a
        /// different connectionpointID. Every ordered pair is compared, so the cost is quadratic in
        /// the number of ports. Matched IDs are collected as dictionary keys, so the result
        /// compares the number of distinct matched IDs with the list length; for an empty list both
        /// are 0 and the result is true.
        /// </summary>
        private static bool CheckAllHaveDuplicates(List<CConnectionPortSizes> ports)
        {
            var pairPortUniqueIndexes = new Dictionary<short, int>();
            for (int i = 0; i < ports.Count; i++)
            {
                var port = ports[i];
                for (int j = 0; j < ports.Count; j++)
                {
                    var pairPortCandidate = ports[j];
                    if (port.b == pairPortCandidate.b && port.h == pairPortCandidate.h)
                    {
                        if (port.connectionpointID != pairPortCandidate.connectionpointID)
                        {
                            pairPortUniqueIndexes[port.connectionpointID] = i;
                            pairPortUniqueIndexes[pairPortCandidate.connectionpointID] = j;
                        }
                    }
                }
            }
            return pairPortUniqueIndexes.Count == ports.Count;
        }

        public override void ClassSpecificInitializationOfVariant()
        {
            // Dimensions are updated first, and only then are default dim-data objects put into
            // attributes that exist but are still null; values that are already set are kept.
            UpdateDimensionsFromQmodelParams(true);
            ProductAttribute attr;
            TryGetAttribute(magiqpd.eaid.GetMCName(1649), out attr);
            if (attr != null && attr.GetValue<object>() == null)
                attr.SetValue<object>(new HnDeviceDimData() { DpMin = 1.0f });
            TryGetAttribute(magiqpd.eaid.GetMCName(1648), out attr);
            if (attr != null && attr.GetValue<object>() == null)
                attr.SetValue<object>(new CnDeviceDimData() { DpMin = 1.0f });
        }

        public override void UpdateDNForDeviceDimData()
        {
            // Each of IsCooling and IsHeating scans the connection ports again, so one call to
            // this method reads the ports twice.
            base.UpdateDNForDeviceDimData();
            if (!this.IsCooling)
            {
                Attributes["CnDeviceDimData"].SetValue<object>(null);
            }
            if (!this.IsHeating)
            {
                Attributes["HnDeviceDimData"].SetValue<object>(null);
            }
        }

        /// <summary>
        /// True only when the model is based on the 2013 Qmodel and the ports include at least one
        /// supply ID from 331 to 339 and one return ID from 361 to 369. For example, ports 335 and
        /// 365 give true, while 335 by itself gives false.
        /// </summary>
        public override bool IsHeating
        {
            get
            {
                // condition for sperator && skip condition for AX version with old connection ports
                if (!this.IsQmodel2013Based())
                    return false;

                bool hasAnySupplyConnection = false;
                bool hasAnyReturnConnection = false;
                CQmdConnectionPort[] connectionPorts = GetConnectionPortsWithCurrentDimensions();
                if (connectionPorts != null)
                {
                    foreach (CQmdConnectionPort connectionPort in connectionPorts)
                    {
                        if (connectionPort.connectionId() > 330 && connectionPort.connectionId() < 340)
                            hasAnySupplyConnection = true;
                        if (connectionPort.connectionId() > 360 && connectionPort.connectionId() < 370)
                            hasAnyReturnConnection = true;
                    }
                    if (hasAnySupplyConnection && hasAnyReturnConnection)
                        return true;
                    else // if variant has no supply or return connection    
                        return false;
                }
                else
                {
                    // handle case when ports do not have new type ids (new type ids defined in 2013)
                    ErrorHandler err = new ErrorHandler();
                    err.AddFatalError(new PException("Connection ports not found"));
                    return false;
                }
                
                
            }
        }

        /// <summary>
        /// Same check as IsHeating but with the cooling ranges: supply IDs 341 to 349 and return
        /// IDs 371 to 379, and both must be present.
        /// </summary>
        public override bool IsCooling
        {
            get
            {
                if (!this.IsQmodel2013Based())
                    return false;

                bool hasAnySupplyConnection = false;
                bool hasAnyReturnConnection = false;
                CQmdConnectionPort[] connectionPorts = GetConnectionPortsWithCurrentDimensions();
                if (connectionPorts != null)
                {
                    foreach (CQmdConnectionPort connectionPort in connectionPorts)
                    {
                        if (connectionPort.connectionId() > 340 && connectionPort.connectionId() < 350)
                            hasAnySupplyConnection = true;
                        if (connectionPort.connectionId() > 370 && connectionPort.connectionId() < 380)
                            hasAnyReturnConnection = true;
                    }
                    if (hasAnySupplyConnection && hasAnyReturnConnection)
                        return true;
                    else // if variant has no supply or return connection    
                        return false;
                }
                else
                {
                    // handle case when ports do not have new type ids (new type ids defined in 2013)
                    ErrorHandler err = new ErrorHandler();
                    err.AddFatalError(new PException("Connection ports not found"));
                    return false;
                }
            }
        }

        public override Variant Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null, bool updateAfterRead = true)
        {
            // The type argument T is not used; the clone is always made as a ClimateBeamsVariant,
            // and all the arguments are passed through unchanged.
            return base.Clone<ClimateBeamsVariant>(selectedAttributes, cloneClassID, selectedDatasets, updateAfterRead);
        }

        #region meta for xml export


        /// <summary>
        /// On first access this takes a copy of the base mandatory list and appends 1632, then
        /// throws if any ID appears more than once (a value whose first and last index differ).
        /// Later reads return the cached list without running the check again.
        /// </summary>
        protected override List<short> MandatoryAttributes
        {
            get
            {
                lock (ClimateBeamsVariant.MandatoryAttributesLock)
                {
                    if (ClimateBeamsVariant.mandatoryAttributesForTheType == null)
                    {
                        // The base list is copied once, when the cache is created, so the cached
                        // result is whatever base.MandatoryAttributes returned for the first
                        // instance that read this property.
                        ClimateBeamsVariant.mandatoryAttributesForTheType = new List<short>(base.MandatoryAttributes);
                        ClimateBeamsVariant.mandatoryAttributesForTheType.AddRange(new short[] { 1632 });

                        // This condition should be checked in name space initializer
                        if (ClimateBeamsVariant.mandatoryAttributesForTheType.Exists(
                            item => { return ClimateBeamsVariant.mandatoryAttributesForTheType.FindIndex(pred => pred == item) != ClimateBeamsVariant.mandatoryAttributesForTheType.FindLastIndex(pred => pred == item); }))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesForTheType list!");
                        }
                    }
                }

                return ClimateBeamsVariant.mandatoryAttributesForTheType;
            }
        }

        protected override List<short> MandatoryAttributesWithSpecialValidation
        {
            get
            {
                lock (ClimateBeamsVariant.MandatoryAttributesWithSpecialValidationLock)
                {
                    if (ClimateBeamsVariant.mandatoryAttributesWithSpecialValidationForTheType == null)
                    {
                        ClimateBeamsVariant.mandatoryAttributesWithSpecialValidationForTheType = new List<short>(base.MandatoryAttributesWithSpecialValidation);

                        // No IDs are added for this type, so the cached list holds the same values
                        // as the base list, checked for duplicates once.
                        ClimateBeamsVariant.mandatoryAttributesWithSpecialValidationForTheType.AddRange(new short[] { });

                        // This condition should be checked in name space initializer
                        if (ClimateBeamsVariant.mandatoryAttributesWithSpecialValidationForTheType.Exists(
                            item => { return ClimateBeamsVariant.mandatoryAttributesWithSpecialValidationForTheType.FindIndex(pred => pred == item) != ClimateBeamsVariant.mandatoryAttributesWithSpecialValidationForTheType.FindLastIndex(pred => pred == item); }))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesWithSpecialValidationForTheType list!");
                        }
                    }
                }

                return ClimateBeamsVariant.mandatoryAttributesWithSpecialValidationForTheType;
            }
        }

        protected override Dictionary<short, string> AIDToElemNames
        {
            get
            {
                lock (ClimateBeamsVariant.AIDToElemNamesLock)
                {
                    if (ClimateBeamsVariant.aidToElemNamesForTheType == null)
                    {
                        // The cache field is set before InitAIDToElemNames runs, because that
                        // method writes directly into the static dictionary.
                        ClimateBeamsVariant.aidToElemNamesForTheType = new Dictionary<short, string>();

                        this.InitAIDToElemNames();
                    }
                }

                return ClimateBeamsVariant.aidToElemNamesForTheType;
            }
        }

        private void InitAIDToElemNames()
        {
            foreach (KeyValuePair<short, string> item in base.AIDToElemNames)
            {
                // Dictionary.Add is used, so a key that was already present would throw; the keys
                // are copied from a single base dictionary, so they are unique.
                ClimateBeamsVariant.aidToElemNamesForTheType.Add(item.Key, item.Value);
            }
        }
        public override bool Fill(XElement variantInfo)
        {
            // A null element makes Fill return false before base.Fill is called.
            if (variantInfo == null)
                return false;

            bool variantFilled = base.Fill(variantInfo);
            // The list of IDs to fill is empty for this type, so the loop that follows runs no
            // iterations.
            short[] attrsToFill = new short[]
            {                
            };
            foreach (short key in attrsToFill)
            {
                // The non-short-circuit | always calls SetAttribute; a failure counts against the
                // result only when the key is mandatory.
                variantFilled &= !MandatoryAttributes.Contains(key) | this.SetAttribute(variantInfo, typeof(XElement), key);
            }
            // The function code of the air dim data is adjusted before the port sizes and dim data
            // are filled from the Qmodel.
            FixADDDFunction();
            // FillConnectionPortSizesUsingQmodel always runs because | does not short-circuit, and
            // its result matters only when 1647 is mandatory. Because &= does not short-circuit
            // either, every step runs even after an earlier step has failed.
            variantFilled &= !MandatoryAttributes.Contains(1647) | this.FillConnectionPortSizesUsingQmodel();
            variantFilled &= this.FinishFillDimDatasUsingQmodel();            
            return variantFilled;
        }

        /// <summary>
        /// Each size flag below is true when that size attribute is missing or has no value. When
        /// exactly one of the two is true, the function code of the air dim data is switched
        /// between two pairs of codes: 10/20 and 110/120.
        /// </summary>
        private void FixADDDFunction()
        {
            ProductAttribute dimDataAttr;
            TryGetAttribute(magiqpd.eaid.GetMCName(1650), out dimDataAttr);            
            if (dimDataAttr != null)
            {
                ProductAttribute heightAttr;
                TryGetAttribute(magiqpd.eaid.GetMCName(1651), out heightAttr);
                ProductAttribute widthAttr;
                TryGetAttribute(magiqpd.eaid.GetMCName(1652), out widthAttr);
                bool isHeightDefined = heightAttr == null || !heightAttr.IsValueSet;
                bool isWidthDefined = widthAttr == null || !widthAttr.IsValueSet;
                // Only one size of products isn't defined
                if (isHeightDefined | isWidthDefined && isHeightDefined != isWidthDefined)
                {
                    AirDeviceDimData dimData = dimDataAttr.GetValue<AirDeviceDimData>();
                    if (isHeightDefined)
                    {
                        if (dimData.Fnc == 10)
                            dimData.Fnc = 20;
                        else if (dimData.Fnc == 110)
                            dimData.Fnc = 120;
                    }
                    else
                    {
                        // The other direction: when only the width flag is set, Fnc 20 goes back
                        // to 10 and 120 goes back to 110. Any other code is left unchanged.
                        if (dimData.Fnc == 20)
                            dimData.Fnc = 10;
                        else if (dimData.Fnc == 120)
                            dimData.Fnc = 110;
                    }
                }

            }
        }

        public override bool Validate()
        {
            // No checks specific to this type are added; the result is the base result.
            if (!base.Validate())
                return false;

            return true;
        }


        #endregion
    }
}

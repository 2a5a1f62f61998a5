/*
 * Extends the general ventilation variant for components, using the same extended dataset and
 * attribute-key lists as an air-terminal device. The pressure keys also depend on the damper
 * shape. The loader lookups are built on first read under a lock and cached in static fields
 * shared by every instance. The mandatory list also drops the external pressure ID. Clone runs the
 * after-read update on the new copy when asked. Fill and Validate follow the base load and checks,
 * with one extra attribute value set after loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using RenroTo.Utils;
using log4net;

namespace RenroTo.Models.Variants
{
    public class ComponentsVariant : GeneralVentilationVariant
    {
        /// <summary>
        /// Base datasets come first, then four extra entries. Dictionary.Add throws if the base
        /// already defines any of those keys.
        /// </summary>
        public override Dictionary<Dataset, List<string>> AvailableDatasets
        {
            get
            {
                var availableDataset = new Dictionary<Dataset, List<string>>();
                base.AvailableDatasets.ForEach(x => availableDataset.Add(x.Key, x.Value));
                availableDataset.Add(Dataset.DiagramLimits, DiagramLimitAttributes);
                availableDataset.Add(Dataset.Pressure, PressureAttributes);
                availableDataset.Add(Dataset.Sound, SoundAttributes);
                availableDataset.Add(Dataset.Power, PowerAttributes);
                return availableDataset;
            }
        }

        /// <summary>
        /// The device dimension data key is appended after a copy of the base diagram-limit keys.
        /// </summary>
        public override List<string> DiagramLimitAttributes
        {
            get
            {
                var keyList = new List<string>();
                base.DiagramLimitAttributes.ForEach(x => keyList.Add(x));
                keyList.Add("AirDeviceDimData");
                return keyList;
            }
        }

        /// <summary>
        /// The damper checks are separate, so a variant that reports both shapes gets both
        /// safety-distance keys, and one that reports neither gets none. The result is rebuilt on
        /// every read, so it follows the current damper state.
        /// </summary>
        public override List<string> PressureAttributes
        {
            get
            {
                var keyList = new List<string>();
                base.PressureAttributes.ForEach(x => keyList.Add(x));
                keyList.Add("DpCurve");
                keyList.Add("aDpCurves");
                keyList.Add("qpdAirDpExponent");
                if (IsRectDamper)
                {
                    keyList.Add("SafetyDistanceRect");
                }
                if (IsRoundDamper)
                {
                    keyList.Add("SafetyDistanceRound");
                }
                return keyList;
            }
        }

        /// <summary>
        /// Appends the flow/pressure/sound-power points and the two level-correction keys after the
        /// inherited sound keys.
        /// </summary>
        public override List<string> SoundAttributes
        {
            get
            {
                var keyList = new List<string>();
                base.SoundAttributes.ForEach(x => keyList.Add(x));
                keyList.Add("QvDpLwPoints");
                keyList.Add("adLw");
                keyList.Add("dLw");
                return keyList;
            }
        }

        /// <summary>
        /// Only refreshes dimensions from the model parameters.
        /// </summary>
        public override void ClassSpecificInitializationOfVariant()
        {
            UpdateDimensionsFromQmodelParams();
        }

        /// <summary>
        /// The clone is always made as ComponentsVariant whatever T is. When updateAfterRead is
        /// true, the flag is passed to the base and VariantUpdateAfterRead is also called on the
        /// new copy.
        /// </summary>
        public override Variant Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null, bool updateAfterRead = true)
        {
            var newComponent = (ComponentsVariant)base.Clone<ComponentsVariant>(selectedAttributes, cloneClassID, selectedDatasets, updateAfterRead);
            if (updateAfterRead)
            {
                newComponent.VariantUpdateAfterRead();
            }
            return newComponent;
        }

        /// <summary>
        /// Built once per process under the lock, starting from a copy of the base list so the base
        /// cache is left unchanged.
        /// </summary>
        protected override List<short> MandatoryAttributes
        {
            get
            {
                lock (MandatoryAttributesLock)
                {
                    if (mandatoryAttributesForTheType == null)
                    {
                        mandatoryAttributesForTheType = new List<short>(base.MandatoryAttributes);
                        mandatoryAttributesForTheType.AddRange(new short[] { } );
                        // Fails on any value that appears more than once. For example, in [7, 9,
                        // 7] value 7 has first index 0 and last index 2.
                        if (mandatoryAttributesForTheType.Exists(item => mandatoryAttributesForTheType.FindIndex(pred => pred == item) != mandatoryAttributesForTheType.FindLastIndex(pred => pred == item)))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesForTheType list!");
                        }
                        // Runs after the duplicate check, so the ID appears at most once and
                        // List.Remove takes it out completely. If the base list lacks it, the call
                        // does nothing. Components therefore do not require the external pressure
                        // attribute.
                        mandatoryAttributesForTheType.Remove((short)Constants.ID.ExtPressure);
                    }
                }
                return mandatoryAttributesForTheType;
            }
        }

        /// <summary>
        /// Built once under its own lock from a copy of the base list. The added array is empty, so
        /// only the duplicate check can change the outcome.
        /// </summary>
        protected override List<short> MandatoryAttributesWithSpecialValidation
        {
            get
            {
                lock (MandatoryAttributesWithSpecialValidationLock) 
                {
                    if (mandatoryAttributesWithSpecialValidationForTheType == null) 
                    {
                        mandatoryAttributesWithSpecialValidationForTheType = new List<short>(base.MandatoryAttributesWithSpecialValidation);
                        mandatoryAttributesWithSpecialValidationForTheType.AddRange(new short[] { } );
                        if (mandatoryAttributesWithSpecialValidationForTheType.Exists(item => mandatoryAttributesWithSpecialValidationForTheType.FindIndex(pred => pred == item) != mandatoryAttributesWithSpecialValidationForTheType.FindLastIndex(pred => pred == item)))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesWithSpecialValidationForTheType list!");
                        }
                    } 
                } 
                return mandatoryAttributesWithSpecialValidationForTheType;
            }
        }

        /// <summary>
        /// The map is created before InitAIDToElemNames fills it, because that method writes into
        /// the static field. Both steps run inside the lock on first read.
        /// </summary>
        protected override Dictionary<Int16, string> AIDToElemNames
        {
            get
            {
                lock (AIDToElemNamesLock)
                {
                    if (aidToElemNamesForTheType == null)
                    {
                        // Intialize the aidToElemNames
                        aidToElemNamesForTheType = new Dictionary<Int16, string>();
                        InitAIDToElemNames();
                    }
                }
                return aidToElemNamesForTheType;
            }
        }

        /// <summary>
        /// Copies every base entry into the cached map without changing any. It relies on
        /// aidToElemNamesForTheType already being created.
        /// </summary>
        private void InitAIDToElemNames()
        {
            foreach (var pair in base.AIDToElemNames)
            {
                aidToElemNamesForTheType.Add(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// These caches are private statics of this class, so they are separate from the
        /// air-terminal class's caches even though the code matches.
        /// </summary>
        private static readonly object MandatoryAttributesLock = new object();
        private static List<short> mandatoryAttributesForTheType = null;
        private static readonly object MandatoryAttributesWithSpecialValidationLock = new object();
        private static List<short> mandatoryAttributesWithSpecialValidationForTheType = null;
        private static readonly object AIDToElemNamesLock = new object();
        private static Dictionary<Int16, String> aidToElemNamesForTheType = null;

        /// <summary>
        /// A null element returns false without touching the base loader. Otherwise the base result
        /// is carried through.
        /// </summary>
        public override bool Fill(XElement variantInfo)
        {
            if (variantInfo == null)
            {
                return false;
            }
            bool result = base.Fill(variantInfo);

            // Sets a fixed value on one attribute, but only when that attribute's key exists on
            // this variant.
            SetValueForAttributeIfKeyExist(eaid.GetMCName((Int16)1150), (Int16)2);
            
            // The ID list is empty, so this loop never runs. The | operator would call
            // SetAttribute for every ID, and only a failing mandatory one would clear the result.
            foreach (var attributeId in new short[] { })
            {
                result &= !MandatoryAttributes.Contains(attributeId) | SetAttribute(variantInfo, typeof(XElement), attributeId);
            }

            return result;
        }

        #region Validates

        /// <summary>
        /// Passes base validation straight through with no component-specific checks.
        /// </summary>
        public override bool Validate()
        {
            if (!base.Validate())
            {
                return false;
            }

            return true;
        }

        #endregion Validates
    }
}

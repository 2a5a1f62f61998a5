/*
 * Extends the general ventilation variant with the extra dataset and attribute-key lists an
 * air-terminal device exposes. Each list property starts from a new collection holding the base
 * result and appends its own keys, so a read never changes the base list. The three loader lookups
 * are built on first read under a per-cache lock and stored in static fields, so all instances of
 * this class share one copy. Fill runs the base XML load first and then sets one attribute, and
 * Validate adds no checks of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using RenroTo.Utils;

namespace RenroTo.Models.Variants
{
    public class AirTerminalDevicesVariant : GeneralVentilationVariant
    {
        /// <summary>
        /// Base datasets are copied first and the four extra entries are added after them.
        /// Dictionary.Add throws ArgumentException if the base already holds DiagramLimits,
        /// Pressure, Sound or Power. Power takes the inherited PowerAttributes list, which this
        /// class does not extend.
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
        /// The base keys come first, then the device dimension data key, in a new list on every
        /// read.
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
        /// Appends the pressure-drop curve, curve set and exponent keys after the inherited
        /// pressure keys.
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
        /// Only refreshes dimensions from the model parameters. This class adds no defaults of its
        /// own.
        /// </summary>
        public override void ClassSpecificInitializationOfVariant()
        {
            UpdateDimensionsFromQmodelParams();
        }

        /// <summary>
        /// Ignores T and always clones as AirTerminalDevicesVariant, passing every argument through
        /// unchanged.
        /// </summary>
        public override Variant Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null, bool updateAfterRead = true)
        {
            return base.Clone<AirTerminalDevicesVariant>(selectedAttributes, cloneClassID, selectedDatasets, updateAfterRead);
        }

        #region Loader

        /// <summary>
        /// Built once per process. The lock makes concurrent first reads share one list instead of
        /// racing to build two. The base list is copied, so this class's cache never changes the
        /// base one.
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
                        // The added array is empty, so the cached list matches the base list.
                        mandatoryAttributesForTheType.AddRange(new short[] { } );
                        // A value whose first and last index differ occurs at least twice. For [3,
                        // 5, 3], value 3 has indexes 0 and 2, so the throw is hit.
                        if (mandatoryAttributesForTheType.Exists(item => mandatoryAttributesForTheType.FindIndex(pred => pred == item) != mandatoryAttributesForTheType.FindLastIndex(pred => pred == item)))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesForTheType list!");
                        }
                    } 
                } 
                return mandatoryAttributesForTheType;
            }
        }

        /// <summary>
        /// Uses the same build-once, lock, copy and duplicate-check steps as MandatoryAttributes,
        /// applied to the attributes that need special validation.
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
        /// The map is assigned before it is filled because InitAIDToElemNames writes into the
        /// static field. Both steps run inside the lock, so no other thread sees a half-filled map
        /// through this path.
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
        /// Must only run after aidToElemNamesForTheType has been created. It copies the base
        /// entries unchanged, and a key that is already present would make Add throw.
        /// </summary>
        private void InitAIDToElemNames()
        {
            foreach (var pair in base.AIDToElemNames)
            {
                aidToElemNamesForTheType.Add(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Each cache has its own lock object. These are private statics of this class, so other
        /// variant types keep separate caches.
        /// </summary>
        private static readonly object MandatoryAttributesLock = new object();
        private static List<short> mandatoryAttributesForTheType = null;
        private static readonly object MandatoryAttributesWithSpecialValidationLock = new object();
        private static List<short> mandatoryAttributesWithSpecialValidationForTheType = null;
        private static readonly object AIDToElemNamesLock = new object();
        private static Dictionary<Int16, String> aidToElemNamesForTheType = null;

        /// <summary>
        /// A null element returns false before any base loading happens.
        /// </summary>
        public override bool Fill(XElement variantInfo)
        {
            if (variantInfo == null)
            {
                return false;
            }
            bool result = base.Fill(variantInfo);

            // Sets a fixed value on one attribute, and only when that attribute's key is present.
            SetValueForAttributeIfKeyExist(eaid.GetMCName((Int16)1150), (Int16)2);
            
            // The ID array is empty, so the loop body never runs and the result equals the base
            // Fill result.
            foreach (var attributeId in new short[] { })
            {
                // The non-short-circuit | makes SetAttribute run even for attributes that are not
                // mandatory. Only a failed mandatory attribute clears the result.
                result &= !MandatoryAttributes.Contains(attributeId) | SetAttribute(variantInfo, typeof(XElement), attributeId);
            }

            return result;
        }

        #endregion Loader

        #region Validates

        /// <summary>
        /// Adds no checks beyond the base validation. The result is exactly the base result.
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

/*
 * Specializes the general ventilation product for climate beams. It picks the exclusion code pair
 * passed to the base HandleExcludeApplication from the plumbing configuration attribute and the
 * duct connection counts, and it copies those counts onto clones. It also builds static, per-type
 * attribute lists and a name map from the base versions, once for the whole process and under
 * locks, and it gives a missing flow-air model value a default of 2 when filling from XML.
 */
using RenroTo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using eaid = DataContracts.QAA;

namespace RenroTo.Models.Products
{
    public class ClimateBeamsProduct : GeneralVentilationProduct
    {
        #region Methods

        /// <summary>
        /// A configuration attribute that exists but has a null or empty value wins over everything
        /// else: the fixed pair is sent and the caller's exclude argument is ignored. Otherwise an
        /// empty exclude picks a pair by priority. Extra duct connections come first, then
        /// IsLodOnly, then more than one duct connection, then the default. For example,
        /// ExtraDuctConnectionCount 1 together with IsLodOnly true gives "MC221,MRV182".
        /// </summary>
        public override void HandleExcludeApplication(string exclude = "")
        {
            ProductAttribute configAttr;
            TryGetAttribute(eaid.Sac.Connections.ClimateBeamsPipeCalculate.PLUMBNG_CONFG_MODE, out configAttr);
            if(configAttr != null)
            {  
                // A null value and an empty string are treated alike. A whitespace-only value is
                // not empty and falls through to the normal selection.
                if(configAttr.GetValue<string>() == null || configAttr.GetValue<string>() == String.Empty)
                {
                    base.HandleExcludeApplication("MC121,MRV121");
                    return;
                }
            }
            // Equals is called on the argument, so a null exclude throws here instead of being
            // treated as empty.
            if (exclude.Equals(string.Empty))
            {
                if (ExtraDuctConnectionCount > 0)
                    base.HandleExcludeApplication("MC221,MRV182");
                else if (IsLodOnly)
                    base.HandleExcludeApplication("MC182,MRV182");
                else if (NofDuctConnections > 1)
                    base.HandleExcludeApplication("MC161,MRV171");
                else
                    base.HandleExcludeApplication("MC142,MRV142");
            }
            else
            {
                base.HandleExcludeApplication(exclude);
            }
        }

        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null,
            uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            // The duct counts are set on the copy so that HandleExcludeApplication on the clone
            // chooses the same code pair as the source.
            var from = base.Clone<ClimateBeamsProduct>(selectedAttributes, cloneClassID, selectedDatasets) as ClimateBeamsProduct;
            from.NofDuctConnections = NofDuctConnections;
            from.ExtraDuctConnectionCount = ExtraDuctConnectionCount;
            return from;
        }

        /// <summary>
        /// The list is static, so it is built once and shared by every instance. The lock keeps
        /// concurrent first calls from building it twice. It is the base list plus the entries
        /// added below.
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
                        mandatoryAttributesForTheType.AddRange(new short[]
                        {
                        });
                        
                        // An item counts as duplicated when its first and last index differ. For
                        // example, [5, 7, 5] gives 0 and 2 for item 5, so the exception is thrown.
                        if (mandatoryAttributesForTheType.Exists(item =>
                                mandatoryAttributesForTheType.FindIndex(pred => pred == item) != 
                                mandatoryAttributesForTheType.FindLastIndex(pred => pred == item)))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesForTheType list!");
                        }
                    }
                }

                return mandatoryAttributesForTheType;
            }
        }

        /// <summary>
        /// Follows the same build-once, lock and duplicate-check pattern as MandatoryAttributes,
        /// but starts from the base special-validation list.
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
                        mandatoryAttributesWithSpecialValidationForTheType.AddRange(new short[]
                        {
                        });
                        
                        if (mandatoryAttributesWithSpecialValidationForTheType.Exists(item =>
                                mandatoryAttributesWithSpecialValidationForTheType.FindIndex(pred => pred == item) !=
                                mandatoryAttributesWithSpecialValidationForTheType.FindLastIndex(pred => pred == item)))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesWithSpecialValidationForTheType list!");
                        }
                    }
                }

                return mandatoryAttributesWithSpecialValidationForTheType;
            }
        }

        protected override Dictionary<short, string> AIDToElemNames
        {
            get
            {
                lock (AIDToElemNamesLock)
                {
                    if (aidToElemNamesForTheType == null)
                    {
                        // The field is assigned before InitAIDToElemNames runs because that method
                        // writes straight into this static dictionary.
                        aidToElemNamesForTheType = new Dictionary<short, string>();
                        InitAIDToElemNames();
                    }
                }

                return aidToElemNamesForTheType;
            }
        }

        private void InitAIDToElemNames()
        {
            // Copies every base entry as it is. The base keys are already unique, so Add does not
            // hit a duplicate key.
            foreach (var aidToElemName in base.AIDToElemNames)
            {
                aidToElemNamesForTheType.Add(aidToElemName.Key, aidToElemName.Value);
            }
        }

        /// <summary>
        /// Null input returns false without calling base.Fill. Otherwise the result starts as the
        /// base result and is forced to false when the flow-air model attribute is absent.
        /// </summary>
        public override bool Fill(XElement productInfo)
        {
            if (productInfo == null)
                return false;
            var retVal = base.Fill(productInfo);
            ProductAttribute pa = null;
            TryGetAttribute(eaid.Sac.Connections.ClimateBeams_MC.FLOW_AIR_RES_MODEL, out pa);
            if (pa != null)
            {
                //If a value is not defined initiate it by '2'
                if (pa.GetValue<object>() == null)
                    pa.SetValue((short)2);
            }
            else retVal = false;
            
            foreach (var attrId in new short[]
            {
            })
            {
                // The non-short-circuit | calls SetAttribute even for ids that are not mandatory.
                // The result stays true when the id is not mandatory or SetAttribute succeeds, so
                // a failure clears retVal only for mandatory ids.
                retVal &= !MandatoryAttributes.Contains(attrId) | SetAttribute(productInfo, typeof(XElement), attrId);
            }

            return retVal;
        }

        public override bool Validate()
        {
            // No checks beyond the base ones are added; the base result decides.
            if (!base.Validate())
            {
                return false;
            }

            return true;
            
        }
        #endregion

        #region Fields

        /// <summary>
        /// Each static cache has its own lock object, so building one cache never blocks another.
        /// </summary>
        private static readonly object MandatoryAttributesLock = new object();
        private static List<short> mandatoryAttributesForTheType = null;

        private static readonly object MandatoryAttributesWithSpecialValidationLock = new object();
        private static List<short> mandatoryAttributesWithSpecialValidationForTheType = null;

        private static readonly object AIDToElemNamesLock = new object();
        private static Dictionary<short, string> aidToElemNamesForTheType = null;

        #endregion
    }
}

/*
 * Specialises the generic product for pumps, whose pump type is the function code held in
 * HnDeviceDimData values on the variants and the product. The PumpType property reads that code
 * lazily from the first variant. When the type changes, it writes the code to the product and
 * every variant, resetting dimension data and curves if a fixed pump is involved. The pump type
 * also chooses the application exclusion list, and MoveValuesToVariant shifts product-level data
 * onto a variant. Lazily built static lists reuse the base's mandatory attributes and element
 * names.
 */
using System;
using System.Xml.Linq;
using RenroTo.Models.OverridedMagiQpd;
using System.Collections.Generic;
using System.Linq;

namespace RenroTo.Models.Products
{
    public class PumpProduct : Product
    {
        /// <summary>
        /// 0 means the type has not been read yet; the getter then loads the code from the first
        /// variant.
        /// </summary>
        private PumpType pumptype = 0;

        private static List<short> mandatoryAttributesForTheType = null;
        private static List<short> mandatoryAttributesWithSpecialValidationForTheType = null;
        private static Dictionary<short, string> aidToElemNamesForTheType = null;

        public PumpType PumpType
        {
            get
            {
                // If the stored function code is itself 0, the field stays 0 and the lookup is
                // repeated on every read.
                if(pumptype == 0)
                {
                    pumptype = (PumpType)GetFuncCode();
                }
                return pumptype;
            }
            set
            {
                // SetFuncCode runs before the field is updated because it compares the old
                // pumptype with IsFixedPump. The comparison uses the field, so a type that was
                // never read counts as 0.
                if(value != pumptype)
                {
                    SetFuncCode(value);
                    pumptype = value;
                }
            }
        }       

        /// <summary>
        /// Returns 0 when there are no variants, when the first variant lacks attribute 1649, or
        /// when that attribute's value is null.
        /// </summary>
        private short GetFuncCode()
        {
            if (Variants != null && Variants.Count > 0)
            {
                ProductAttribute attribute;
                Variants.First().TryGetAttribute(1649, out attribute);
                if(attribute != null)
                {
                    HnDeviceDimData device = (HnDeviceDimData)attribute.GetValue<object>();
                    return device != null ? device.Func : (short)0;
                }
                return 0;
            }
            return 0;
        }

        /// <summary>
        /// Needs at least one variant, since Variants[0] is indexed directly, and the named
        /// attributes used below must exist.
        /// </summary>
        private void SetFuncCode(PumpType type)
        {
            // Switching to or from a fixed pump replaces the dimension data of the product and the
            // first variant with a new object holding only the function code, and clears the first
            // variant's three curve attributes. Other variants are left as they are in this
            // branch.
            if ((type == PumpType.IsFixedPump || pumptype == PumpType.IsFixedPump))
            {
                Variants[0].Attributes["HnDeviceDimData"].SetValue<object>(new HnDeviceDimData { Func = (short)type });              // HnDeviceDimData
                this.Attributes["HnDeviceDimData"].SetValue<object>(new HnDeviceDimData { Func = (short)type });                    // HnDeviceDimData/fnc
                this.Variants[0].Attributes["aDpCurves"].Clear();
                this.Variants[0].Attributes["QvDpPointsPump"].Clear();
                this.Variants[0].Attributes["QvDpPoints"].Clear();
                return;
            }

            // pumps
            HnDeviceDimData hnDeviceDimData = this.Variants[0].Attributes["HnDeviceDimData"].GetValue<object>() as HnDeviceDimData;
            if(hnDeviceDimData == null)
            {
                //something is wrong
                hnDeviceDimData = new HnDeviceDimData { Func = (short)type };
            } else
            {
                hnDeviceDimData.Func = (short)type;
            }
            
            this.Attributes["HnDeviceDimData"].SetValue<object>(hnDeviceDimData);   
            // Every variant, including the first, gets the code; a variant without data gets a new
            // HnDeviceDimData carrying only the code.
            foreach (Variant variant in Variants)
            {
                HnDeviceDimData variantDevice = (variant.Attributes["HnDeviceDimData"].GetValue<object>() as HnDeviceDimData) ?? new HnDeviceDimData();
                variantDevice.Func = (short)type;
                variant.Attributes["HnDeviceDimData"].SetValue<object>(variantDevice);
            }
            
        }

        /// <summary>
        /// A non-empty exclude list is passed straight to the base. With an empty one, any
        /// non-fixed pump uses MC200,MRV200 before LOD-only is checked, so IsLodOnly matters only
        /// for fixed pumps.
        /// </summary>
        public override void HandleExcludeApplication(string exclude = "")
        {
            if(exclude.Equals(string.Empty))
            {
                if(PumpType != PumpType.IsFixedPump)
                {
                    base.HandleExcludeApplication("MC200,MRV200");
                    return;
                }
                if (IsLodOnly)
                {
                    base.HandleExcludeApplication("MC182,MRV182");
                    return;
                }
                base.HandleExcludeApplication("MC141,MRV142");
            }else
            {
                base.HandleExcludeApplication(exclude);
            }
        }

        /// <summary>
        /// Moves attributes 1649, 1657 and 1694 from the product to the given variant, nulling the
        /// product's value after each copy. A move happens only when both sides have the attribute;
        /// otherwise the product keeps its value. The accessory table 1647 is cleared on the
        /// product without being copied.
        /// </summary>
        public override void MoveValuesToVariant(Variant variant)
        {
            ProductAttribute pumpProductMetaDoc;
            TryGetAttribute(1649, out pumpProductMetaDoc);
            ProductAttribute variantMetaDoc;
            if (TryGetAttribute(1649, out pumpProductMetaDoc) && variant.TryGetAttribute(1649, out variantMetaDoc))
            {
                variantMetaDoc.SetValue<object>(pumpProductMetaDoc.GetValue<object>());
                pumpProductMetaDoc.SetValue<object>(null);
            }
            //dphn curve
            ProductAttribute pumpProductdpHnCurves;
            TryGetAttribute(1657, out pumpProductdpHnCurves);
            ProductAttribute variantdphnCurves;
            if(TryGetAttribute(1657, out pumpProductdpHnCurves) && variant.TryGetAttribute(1657, out variantdphnCurves))
            {
                variantdphnCurves.SetValue(pumpProductdpHnCurves.GetValue<object[]>());
                pumpProductdpHnCurves.SetValue<object>(null);
            }

            //power table
            ProductAttribute pumpProductPowerTable;
            TryGetAttribute(1694, out pumpProductPowerTable);
            ProductAttribute variantPowerTable;
            if (TryGetAttribute(1694, out pumpProductPowerTable) && variant.TryGetAttribute(1694, out variantPowerTable))
            {
                variantPowerTable.SetValue<object>(pumpProductPowerTable.GetValue<object>());
                pumpProductPowerTable.SetValue<object>(null);
            }

            //accessory table
            ProductAttribute productAccessoryTable;
            TryGetAttribute(1647, out productAccessoryTable);
            if (TryGetAttribute(1647, out productAccessoryTable))
            {
                productAccessoryTable.SetValue<object[]>(null);
            }
        }
        /// <summary>
        /// Always passes PumpProduct as the type argument, whatever T the caller gave.
        /// </summary>
        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            return base.Clone<PumpProduct>(selectedAttributes, cloneClassID, selectedDatasets);
        }
        
        private static readonly object MandatoryAttributesLock = new object();
        /// <summary>
        /// Built once and shared by all pump products: a copy of the base list with no additions,
        /// checked for duplicates, with the first 1150 removed. The field is assigned before the
        /// check, so after a throw, later calls return the list as it was at that point.
        /// </summary>
        protected override List<short> MandatoryAttributes
        {
            get
            {
                lock (MandatoryAttributesLock)
                {
                    if (mandatoryAttributesForTheType == null)
                    {
                        mandatoryAttributesForTheType = new List<short>(base.MandatoryAttributes)
                        {
                        };
                        if (mandatoryAttributesForTheType.Exists(item => mandatoryAttributesForTheType.FindIndex(pred => pred == item) != mandatoryAttributesForTheType.FindLastIndex(pred => pred == item)))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesForTheType list!");
                        }

                        mandatoryAttributesForTheType.Remove(1150);
                    }
                }

                return mandatoryAttributesForTheType;
            }
        }

        private static readonly object MandatoryAttributesWithSpecialValidationLock = new object();
        /// <summary>
        /// Same lazy copy of the base list, but 1150 is kept here.
        /// </summary>
        protected override List<short> MandatoryAttributesWithSpecialValidation
        {
            get
            {
                lock (MandatoryAttributesWithSpecialValidationLock)
                {
                    if (mandatoryAttributesWithSpecialValidationForTheType == null)
                    {
                        mandatoryAttributesWithSpecialValidationForTheType = new List<short>(base.MandatoryAttributesWithSpecialValidation)
                        {
                        };
                        if (mandatoryAttributesWithSpecialValidationForTheType.Exists(item => mandatoryAttributesWithSpecialValidationForTheType.FindIndex(pred => pred == item) != mandatoryAttributesWithSpecialValidationForTheType.FindLastIndex(pred => pred == item)))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesWithSpecialValidationForTheType list!");
                        }
                    }
                }

                return mandatoryAttributesWithSpecialValidationForTheType;
            }
        }

        private static readonly object AIDToElemNamesLock = new object();
        /// <summary>
        /// Holds the base mapping unchanged in a per-type dictionary that is built once.
        /// </summary>
        protected override Dictionary<short, string> AIDToElemNames
        {
            get
            {
                lock (AIDToElemNamesLock)
                {
                    if (aidToElemNamesForTheType == null)
                    {
                        aidToElemNamesForTheType = new Dictionary<short, string>();

                        InitAIDToElemNames();
                    }
                }

                return aidToElemNamesForTheType;
            }
        }

        private void InitAIDToElemNames()
        {
            foreach (KeyValuePair<short, string> pair in base.AIDToElemNames)
            {
                aidToElemNamesForTheType.Add(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Unlike the fan version, attribute 1150 is set to 2 whenever it exists, overwriting any
        /// value, and its absence makes the result false.
        /// </summary>
        public override bool Fill(XElement productInfo)
        {
            if (productInfo == null)
            {
                return false;
            }

            bool success = base.Fill(productInfo);

            ProductAttribute metaIdAttribute = null;
            TryGetAttribute(1150, out metaIdAttribute);

            if (metaIdAttribute != null)
            {
                metaIdAttribute.SetValue<short>(2);
            }
            else
            {
                success = false;
            }

            // Dimension data is read from the XML only when it is listed as mandatory; otherwise
            // this part counts as success.
            success &= (!MandatoryAttributes.Contains(EAIDtoMCname.hnDeviceDimData)) || FillHnDeviceDimensionData(productInfo);
            return success;
        }

        /// <summary>
        /// Adds no checks of its own; the result is the base result.
        /// </summary>
        public override bool Validate()
        {
            if (!base.Validate())
            {
                return false;
            }
            return true;
        }
    }
}

/*
 * Keeps an electrical product's category code and its application exclusions in step with its
 * ClassID. The RevitCategoryType property reads and writes the ElRevitCategory attribute.
 * SetDefaultRevitCategory picks a code for each ClassID; creation always applies it, but a read
 * applies it only when the stored value is zero or below. RevitCategoryTypes returns the codes and
 * labels offered for the current ClassID. HandleExcludeApplication chooses a pair of exclusion
 * codes from ClassID and IsLodOnly and hands them to the base class. MoveValuesToVariant moves a
 * fixed set of attributes from this product onto a Variant and empties most of them here.
 */
using RenroTo.QbaseHandlers;
using RenroTo.Utils;
using System;
using System.Collections.Generic;

namespace RenroTo.Models.Products
{
    public class ElectricalProduct : Product
    {
        /// <summary>
        /// A default is filled in only when the getter reports zero or below, so a category already
        /// stored survives a read. When the ElRevitCategory attribute is absent, the getter returns
        /// -1 and the default is chosen. The setter then writes nothing, so the call has no effect.
        /// </summary>
        public override void ProductUpdateAfterRead(uint classId, QbaseController qbaseController, bool isCreateMissingQmodelParams = true)
        {
            if (RevitCategoryType <= 0)
            {
                SetDefaultRevitCategory();
            }
        }

        /// <summary>
        /// Unlike the read path, creation overwrites the category every time, whether or not the
        /// product came from a template.
        /// </summary>
        public override void ProductSpecificInitializationOnCreate(bool isCreatedByTemplate, QbaseController qbaseController)
        {
            SetDefaultRevitCategory();
        }
        /// <summary>
        /// Backed by the ElRevitCategory attribute. The getter yields -1 when that attribute is
        /// absent from Attributes.
        /// </summary>
        public short RevitCategoryType
        {
            get
            {
                short revitCategoryType = -1;

                // The key comes from the indexer expression through CommonUtils.GetName, the same
                // call the setter uses, so reads and writes target one entry.
                string key = CommonUtils.GetName(() => Attributes["ElRevitCategory"]);
                if (Attributes.ContainsKey(key))
                {
                    // The value is read as a short. The codes RevitCategoryTypes offers all lie
                    // between 301 and 354.
                    revitCategoryType = Attributes[key].GetValue<short>();
                }

                return revitCategoryType;
            }
            // When the attribute is missing, the assignment is dropped without error, so a value
            // set on such a product still reads back as -1.
            set
            {
                string key = CommonUtils.GetName(() => Attributes["ElRevitCategory"]);
                if (Attributes.ContainsKey(key))
                {
                    Attributes[key].SetValue(value);
                }
            }
        }

        /// <summary>
        /// Exclusion codes are chosen from ClassID; the exclude argument is not read here. Nothing
        /// reaches the base method when the ExcludeAppsDefUsed attribute is missing or when ClassID
        /// matches no case below.
        /// </summary>
        public override void HandleExcludeApplication(string exclude = "")
        {
            TryGetAttribute(CommonUtils.GetName(() => Attributes["ExcludeAppsDefUsed"]), out ProductAttribute excludeAppRedAttribute);
            if (excludeAppRedAttribute != null)
            {
                switch (ClassID)
                {
                    case 3158321://MCE-141 // Wiring Device
                        if (Dimensions != null)
                        {
                            // Set when any dimension's Name equals CL exactly, using an ordinal,
                            // case-sensitive compare; the loop keeps scanning after a match.
                            // Example: dimensions named A and CL set it, so a product that is not
                            // LOD-only passes MCE141,MRV201.
                            bool checkDimensions = false;
                            foreach (var dimension in Dimensions)
                            {
                                if (dimension.Name.Equals("CL"))
                                {
                                    checkDimensions = true;
                                }
                            }

                            if (checkDimensions)
                            {
                                // With a CL dimension, IsLodOnly changes only the first code; both
                                // branches share MRV201.
                                if (IsLodOnly)
                                {
                                    base.HandleExcludeApplication("MCE182,MRV201");
                                }
                                else
                                {
                                    base.HandleExcludeApplication("MCE141,MRV201");
                                }
                            }
                            else
                            {

                                // Without a CL dimension, this class uses the same pairs as the
                                // six-class rule below.
                                if (IsLodOnly)
                                {
                                    base.HandleExcludeApplication("MCE182,MRV182");
                                }
                                else
                                {
                                    base.HandleExcludeApplication("MCE141,MRV131");
                                }
                            }
                        }
                        else
                        {
                            // A null Dimensions collection is treated like one with no CL
                            // dimension and gives the same pairs.
                            if (IsLodOnly)
                            {
                                base.HandleExcludeApplication("MCE182,MRV182");
                            }
                            else
                            {
                                base.HandleExcludeApplication("MCE141,MRV131");
                            }
                        }
                        break;
                    // These six class IDs share one rule: MCE182,MRV182 for LOD-only products,
                    // MCE141,MRV131 otherwise.
                    case 3158577://MCE-141 // Switching Device
                    case 3158833://MCE-141 // Dry Contact
                    case 3159089://MCE-141 // Junction box
                    case 3159345://MCE-141 // Trunking System
                    case 3159601://MCE-141 // Socket and Plug
                    case 3160369://MCE-141 // Flush Outlet Box
                        if (IsLodOnly)
                        {
                            base.HandleExcludeApplication("MCE182,MRV182");
                        }
                        else
                        {
                            base.HandleExcludeApplication("MCE141,MRV131");
                        }
                        break;
                    // This class uses its own strings; the non-LOD string carries three codes,
                    // MCE,MC,MRV162.
                    case 3159857://MCE and MC-164 // Switchboard
                        if (IsLodOnly)
                        {
                            base.HandleExcludeApplication("MCE,MRV182");
                        }
                        else
                        {
                            base.HandleExcludeApplication("MCE,MC,MRV162");
                        }
                        break;
                    // This class ignores IsLodOnly and always passes the same pair.
                    case 3488049://MCE192 and MRV192 // Signal Cable
                        base.HandleExcludeApplication("MCE192,MRV192");
                        break;
                    #region MCE141 and MRV141
                    // These fourteen class IDs share one rule: MCE182,MRV182 for LOD-only
                    // products, MCE141,MRV141 otherwise.
                    case 3158579://MCE-151 // Telephone & thernet/Data
                    case 3158835://MCE-151 // Fire Safety Control Panel
                    case 3159091://MCE-151 // Communication Outlet
                    case 3159347://MCE-151 // Security
                    case 3159603://MCE-151 // Telephone Device
                    case 3159859://MCE-151 // Distribution Box
                    case 3160371://MCE-151 // Ethernet/Data
                    case 3225395://MCE-151 // Push-button switch and bell
                    case 3290931://MCE-151 // Fire detector and smoke detector
                    case 3356467://MCE-151// Switch for Artificial light
                    case 3422003://MCE-151 // Switch for Artificial light
                    case 3485747://MCE-151 // Electric Motor and Pump
                    case 3487027://MCE-151 // Wiring device and rough in outlet box
                    case 3487283://MCE-151 // Security Device
                        if (IsLodOnly)
                        {
                            base.HandleExcludeApplication("MCE182,MRV182");
                        }
                        else
                        {
                            base.HandleExcludeApplication("MCE141,MRV141");
                        }
                        break;
                        #endregion
                }
            }
        }
        /// <summary>
        /// Copies each listed attribute from this product to the variant, then empties the source,
        /// so the value ends up on the variant only. An attribute is handled only when both this
        /// product and the variant have it. If either side lacks it, the source keeps its value and
        /// the variant is untouched. Scalar attributes are emptied with Clear, while list and
        /// string attributes are emptied by setting null.
        /// </summary>
        public override void MoveValuesToVariant(Variant variant)
        {
            if (TryGetAttribute(CommonUtils.GetName(() => Attributes["HasDefaultQmodel"]), out ProductAttribute hasDefaultEpAttribute) && variant.TryGetAttribute(CommonUtils.GetName(() => Attributes["HasDefaultQmodel"]), out ProductAttribute ihasDefaultEpAttribute))
            {
                // HasDefaultQmodel is copied as a string and, unlike every other attribute here,
                // is not cleared, so both the product and the variant keep it.
                ihasDefaultEpAttribute.SetValue(hasDefaultEpAttribute.GetValue<string>());
            }
            // Each value is read with the same type it is written with: short for coded values
            // such as IdentificationType and CLocation.
            if (TryGetAttribute(CommonUtils.GetName(() => Attributes["IdentificationType"]), out ProductAttribute identificationTypeAttribute) && variant.TryGetAttribute(CommonUtils.GetName(() => Attributes["IdentificationType"]), out ProductAttribute iidentificationTypeAttribute))
            {
                iidentificationTypeAttribute.SetValue(identificationTypeAttribute.GetValue<short>());
                identificationTypeAttribute.Clear();
            }
            if (TryGetAttribute(CommonUtils.GetName(() => Attributes["CLocation"]), out ProductAttribute iCLocationAttribute) && variant.TryGetAttribute(CommonUtils.GetName(() => Attributes["CLocation"]), out ProductAttribute icLocationAttribute))
            {
                icLocationAttribute.SetValue(iCLocationAttribute.GetValue<short>());
                iCLocationAttribute.Clear();
            }
            // GroupType, ElDeviceType, ElMountingType and ElProtectionClass are also moved as
            // shorts.
            if (TryGetAttribute(CommonUtils.GetName(() => Attributes["GroupType"]), out ProductAttribute groupTypeAttribute) && variant.TryGetAttribute(CommonUtils.GetName(() => Attributes["GroupType"]), out ProductAttribute igroupTypeAttribute))
            {
                igroupTypeAttribute.SetValue(groupTypeAttribute.GetValue<short>());
                groupTypeAttribute.Clear();
            }
            // BreakingCapacity moves as a float; StartUpVoltage below does the same.
            if (TryGetAttribute(CommonUtils.GetName(() => Attributes["BreakingCapacity"]), out ProductAttribute breakingCapacityAttribute) && variant.TryGetAttribute(CommonUtils.GetName(() => Attributes["BreakingCapacity"]), out ProductAttribute ibreakingCapacityAttribute))
            {
                ibreakingCapacityAttribute.SetValue(breakingCapacityAttribute.GetValue<float>());
                breakingCapacityAttribute.Clear();
            }
            if (TryGetAttribute(CommonUtils.GetName(() => Attributes["ElDeviceType"]), out ProductAttribute deviceTypeAttribute) && variant.TryGetAttribute(CommonUtils.GetName(() => Attributes["ElDeviceType"]), out ProductAttribute ideviceTypeAttribute))
            {
                ideviceTypeAttribute.SetValue(deviceTypeAttribute.GetValue<short>());
                deviceTypeAttribute.Clear();
            }
            if (TryGetAttribute(CommonUtils.GetName(() => Attributes["ElMountingType"]), out ProductAttribute mountingTypeAttribute) && variant.TryGetAttribute(CommonUtils.GetName(() => Attributes["ElMountingType"]), out ProductAttribute imountingTypeAttribute))
            {
                imountingTypeAttribute.SetValue(mountingTypeAttribute.GetValue<short>());
                mountingTypeAttribute.Clear();
            }
            if (TryGetAttribute(CommonUtils.GetName(() => Attributes["StartUpVoltage"]), out ProductAttribute startUpVoltageAttribute) && variant.TryGetAttribute(CommonUtils.GetName(() => Attributes["StartUpVoltage"]), out ProductAttribute istartUpVoltageAttribute))
            {
                istartUpVoltageAttribute.SetValue(startUpVoltageAttribute.GetValue<float>());
                startUpVoltageAttribute.Clear();
            }
            if (TryGetAttribute(CommonUtils.GetName(() => Attributes["ElProtectionClass"]), out ProductAttribute protectionClassAttribute) && variant.TryGetAttribute(CommonUtils.GetName(() => Attributes["ElProtectionClass"]), out ProductAttribute iprotectionClassAttribute))
            {
                iprotectionClassAttribute.SetValue(protectionClassAttribute.GetValue<short>());
                protectionClassAttribute.Clear();
            }
            // From here on, the i-prefixed variable is this product's attribute and the other is
            // the variant's. After the list is copied, the source is set to a null list.
            if (TryGetAttribute(CommonUtils.GetName(() => Attributes["IndicationMode"]), out ProductAttribute iIndicationModeAttribute) && variant.TryGetAttribute(CommonUtils.GetName(() => Attributes["IndicationMode"]), out ProductAttribute indicationModeAttribute))
            {
                indicationModeAttribute.SetValue(iIndicationModeAttribute.GetValue<List<float>>());
                iIndicationModeAttribute.SetValue<List<float>>(null);
            }

            // HeightSpaceForInstall moves as a list of floats, and its source is then set to a
            // null list.
            if (TryGetAttribute(CommonUtils.GetName(() => Attributes["HeightSpaceForInstall"]), out ProductAttribute iHeightSpaceForInstall) && variant.TryGetAttribute(CommonUtils.GetName(() => Attributes["HeightSpaceForInstall"]), out ProductAttribute heightSpaceForInstall))
            {
                heightSpaceForInstall.SetValue(iHeightSpaceForInstall.GetValue<List<float>>());
                iHeightSpaceForInstall.SetValue<List<float>>(null);
            }

            // ElectronicDeviceID moves as a string, and its source is then set to a null string.
            if (TryGetAttribute(CommonUtils.GetName(() => Attributes["ElectronicDeviceID"]), out ProductAttribute iElectronicDeviceID) && variant.TryGetAttribute(CommonUtils.GetName(() => Attributes["ElectronicDeviceID"]), out ProductAttribute electronicDeviceID))
            {
                electronicDeviceID.SetValue(iElectronicDeviceID.GetValue<string>());
                iElectronicDeviceID.SetValue<string>(null);
            }
        }
        /// <summary>
        /// Builds a new dictionary on every call, mapping the category codes valid for the current
        /// ClassID to their labels. Callers may change the result without affecting later calls.
        /// Example: the Socket and Plug class yields 351 and 352, and 351 is what
        /// SetDefaultRevitCategory assigns to it.
        /// </summary>
        public Dictionary<short, string> RevitCategoryTypes
        {
            get
            {
                switch (ClassID)
                {
                    case 3158321://MCE-141 // Wiring Device
                        // Wiring Device offers only 354, which is also its default.
                        return new Dictionary<short, string>()
                        {
                            { 354, "Lighting fixtures" }
                        };
                    // Dry Contact offers three codes; its default is 353.
                    case 3158833://MCE-141 // Dry Contact
                        return new Dictionary<short, string>()
                        {
                            { 353, "Lighting devices" },
                            { 351, "Electrical equipment" },
                            { 352, "Electrical fixtures" }
                        };
                    case 3158577://MCE-141 // Switching Device
                    case 3159089://MCE-141 // Junction box
                    case 3159345://MCE-141 // Trunking System
                    case 3488049://MCE192 and MRV192 // Signal Cable
                        return new Dictionary<short, string>()
                        {
                            { 352, "Electrical fixtures" }
                        };
                    case 3159601://MCE-141 // Socket and Plug
                        return new Dictionary<short, string>()
                        {
                            { 351, "Electrical equipment" },
                            { 352, "Electrical fixtures" }
                        };
                    case 3160369://MCE-141 // Flush Outlet Box
                        return new Dictionary<short, string>()
                        {
                            { 352, "Electrical fixtures" },
                            { 351, "Electrical equipment" },
                            { 353, "Lighting devices" }
                        };
                    case 3485747://MCE-151 // Electric Motor and Pump
                        return new Dictionary<short, string>()
                        {
                            { 351, "Electrical equipment" }
                        };
                    case 3158579://MCE-151 // Telephone & thernet/Data
                        return new Dictionary<short, string>()
                        {
                            { 302, "Data devices" },
                            { 301, "Communication devices" },
                            { 306, "Telephone devices" }
                        };
                    // Telephone Device and Ethernet/Data below offer the same five codes.
                    case 3159603://MCE-151 // Telephone Device
                        return new Dictionary<short, string>()
                        {
                            { 302, "Data devices" },
                            { 301, "Communication devices" },
                            { 303, "Fire alarm devices" },
                            { 305, "Security devices" },
                            { 306, "Telephone devices" }
                        };
                    case 3159091://MCE-151 // Communication Outlet
                        return new Dictionary<short, string>()
                        {
                            { 352, "Electrical fixtures" },
                            { 301, "Communication devices" },
                            { 302, "Data devices" },
                            { 303, "Fire alarm devices" },
                            { 305, "Security devices" },
                            { 306, "Telephone devices" }
                        };
                    case 3158835://MCE-151 // Fire Safety Control Panel
                    case 3487027://MCE-151 // Wiring device and rough in outlet box
                        return new Dictionary<short, string>()
                        {
                            { 301, "Communication devices" }
                        };
                    case 3160371://MCE-151 // Ethernet/Data
                        return new Dictionary<short, string>()
                        {
                            { 302, "Data devices" },
                            { 301, "Communication devices" },
                            { 303, "Fire alarm devices" },
                            { 305, "Security devices" },
                            { 306, "Telephone devices" }
                        };
                    case 3487283://MCE-151 // Security Device
                        return new Dictionary<short, string>()
                        {
                            { 303, "Fire alarm devices" }
                        };
                    case 3159347://MCE-151 // Security
                        return new Dictionary<short, string>()
                        {
                            { 305, "Security devices" }
                        };
                    case 3159857://MCE and MC-164 // Switchboard
                        return new Dictionary<short, string>()
                        {
                            { 352, "Electrical fixtures" }
                        };
                    // Fire detector and Distribution Box offer the same three codes: 302, 351 and
                    // 353.
                    case 3290931://MCE-151 // Fire detector and smoke detector
                        return new Dictionary<short, string>()
                        {
                            { 302, "Data devices" },
                            { 351, "Electrical equipment" },
                            { 353, "Lighting devices" }
                        };
                    case 3356467://MCE-151// Switch for Artificial light
                    case 3422003://MCE-151 // Switch for Artificial light
                        return new Dictionary<short, string>()
                        {
                            { 302, "Data devices" },
                            { 353, "Lighting devices" }
                        };
                    case 3159859://MCE-151 // Distribution Box
                        return new Dictionary<short, string>()
                        {
                            { 302, "Data devices" },
                            { 351, "Electrical equipment" },
                            { 353, "Lighting devices" }
                        };
                    case 3225395://MCE-151 // Push-button switch and bell
                        return new Dictionary<short, string>()
                        {
                            { 302, "Data devices" },
                            { 351, "Electrical equipment" }
                        };
                }

                // A ClassID not listed above gets an empty dictionary, not null.
                return new Dictionary<short, string>();
            }
        }
        /// <summary>
        /// The generic argument is not used; base.Clone is always called with ElectricalProduct, so
        /// the clone has this type.
        /// </summary>
        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            return base.Clone<ElectricalProduct>(selectedAttributes, cloneClassID, selectedDatasets);
        }

        /// <summary>
        /// Writes the default category for the current ClassID through the RevitCategoryType
        /// setter, so nothing is stored when ElRevitCategory is absent. For every class ID named in
        /// this switch, the code written is one of the keys RevitCategoryTypes offers for that
        /// class.
        /// </summary>
        private void SetDefaultRevitCategory()
        {
            switch (ClassID)
            {
                case 3158321://MCE-141 // Wiring Device
                    RevitCategoryType = 354;
                    break;
                case 3158833://MCE-141 // Dry Contact
                    RevitCategoryType = 353;
                    break;
                case 3158577://MCE-141 // Switching Device
                case 3159089://MCE-141 // Junction box
                case 3159345://MCE-141 // Trunking System
                case 3488049://MCE192 and MRV192 // Signal Cable
                    RevitCategoryType = 352;
                    break;
                case 3160369://MCE-141 // Flush Outlet Box
                case 3159091://MCE-151 // Communication Outlet
                    RevitCategoryType = 352;
                    break;
                case 3158579://MCE-151 // Telephone & thernet/Data
                case 3159603://MCE-151 // Telephone Device
                    RevitCategoryType = 302;
                    break;
                case 3158835://MCE-151 // Fire Safety Control Panel
                case 3487027://MCE-151 // Wiring device and rough in outlet box
                    RevitCategoryType = 301;
                    break;
                case 3487283://MCE-151 // Security Device
                    RevitCategoryType = 303;
                    break;
                case 3159347://MCE-151 // Security
                    RevitCategoryType = 305;
                    break;
                case 3159857://MCE and MC-164 // Switchboard
                    RevitCategoryType = 352;
                    break;
                case 3160371://MCE-151 // Ethernet/Data
                case 3225395://MCE-151 // Push-button switch and bell
                case 3290931://MCE-151 // Fire detector and smoke detector
                case 3356467://MCE-151// Switch for Artificial light
                case 3422003://MCE-151 // Switch for Artificial light
                case 3159859://MCE-151 // Distribution Box
                    RevitCategoryType = 302;
                    break;
                // Socket and Plug and Electric Motor and Pump share the fallback 351 with every
                // ClassID not listed above.
                case 3159601://MCE-141 // Socket and Plug
                case 3485747://MCE-151 // Electric Motor and Pump
                default:
                    RevitCategoryType = 351;
                    break;
            }
        }
    }
}

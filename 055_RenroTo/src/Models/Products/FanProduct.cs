/*
 * Specialises the generic product for fans and air handling units. The device type is held in
 * FanDeviceType and mirrored as a text code in attribute 1517. DefineDeviceType reads that code
 * and GetDeviceTypeString writes it back; for AHU_SUP, the code written is first re-derived from
 * the connection ports of the 3D geometry. Air device dimension data (attribute 1650) is copied
 * from the first variant onto the product both after reading and before saving. The device type
 * and a coarser user type choose the application exclusion list. Lazily built static lists extend
 * the base's mandatory attributes and XML element names with the device type and dimension data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenroTo;
using RenroTo.Utils;
using System.Xml.Linq;
using Qdraw;
using System.IO;
using log4net;
using RenroTo.Models;
using RenroTo.QbaseHandlers;
using RenroTo.Models.OverridedMagiQpd;

namespace RenroTo.Models.Products
{
    public class FanProduct : Product
    {
        /// <summary>
        /// Text codes stored in attribute 1517. DefineDeviceType and GetDeviceTypeString map them
        /// to and from DeviceType, and the comparison is case-sensitive.
        /// </summary>
        public const string STROOFFAN = "ROOFFAN";
        public const string STDUCTFAN = "DUCTFAN";
        public const string STAHUSUP = "AHU_SUP";
        public const string STAHUEXH = "AHU_EXH";
        public const string STAHUSUPEXH = "AHU_SUP_EXH";
        public const string STAHUANY2 = "AHU_ANY2";
        public const string FANONESYSTEM = "FAN_ONE_SYSTEM";
        public const string FANSUP = "FAN_SUP";
        public const string FANEXH = "FAN_EXH";

        /// <summary>
        /// Values 1 to 9 each have a text code above. UNKNOWN_DEVICE_TYPE has none and maps to an
        /// empty string. No member is 0, so 0 means the property was never assigned.
        /// </summary>
        public enum DeviceType { ROOFFAN = 1, DUCTFAN = 2, AHU_SUP = 3, AHU_EXH = 4, AHU_SUP_EXH = 5, AHU_ANY2 = 6, FAN_ONE_SYSTEM = 7, FAN_SUP = 8, FAN_EXH = 9, UNKNOWN_DEVICE_TYPE = 99 }
        /// <summary>
        /// Coarser grouping set by DefineUserDeviceType: the four AHU types become AHU, ROOFFAN
        /// stays ROOFFAN, and DUCTFAN plus the three FAN_ types become DUCTFAN. No member is 0,
        /// which ProductUpdateAfterRead treats as not yet defined.
        /// </summary>
        public enum UserDeviceType { ROOFFAN = 1, DUCTFAN = 2, AHU = 3, UNKNOWN_DEVICE_TYPE = 99 }

        /// <summary>
        /// Per-type caches shared by every FanProduct instance, each built once on first access
        /// under its own lock and returned as the same instance afterwards.
        /// </summary>
        private static List<short> mandatoryAttributesForTheType;
        private static List<short> mandatoryAttributesWithSpecialValidationForTheType = null;
        private static Dictionary<short, string> aidToElemNamesForTheType = null;

        public UserDeviceType FanUserDeviceType { get; set; }
        public DeviceType FanDeviceType { get; set; }

        public override void ProductSpecificInitializationOnCreate(bool isCreatedByTemplate, QbaseHandlers.QbaseController qbaseController)
        {
            // Only a freshly created supply AHU that did not come from a template gets default
            // dimension data; other types and template-based products keep what they have.
            if (!isCreatedByTemplate && FanDeviceType == DeviceType.AHU_SUP)
            {
                AirDeviceDimData airDeviceDimData = new AirDeviceDimData();
                ProductAttribute airProdAttr;
                TryGetAttribute(1650, out airProdAttr);
                if (airProdAttr != null)
                {
                    // The new object is stored first and filled afterwards, so the later Fnc, d1
                    // and d2 writes reach the attribute only if it holds this same instance.
                    airProdAttr.SetValue<object>(airDeviceDimData);
                }
                airDeviceDimData.Fnc = 40;

                // Dimensions are taken only when some port has an ID from 200 to 299, and they are
                // then read from the list's first entry. A round port (shape 0) gives only d1 from
                // b; any other shape gives d1 from b and d2 from h, e.g. b 400 and h 300 give d1
                // 400 and d2 300, cast to short.
                List<CConnectionPortSizes> connPorts = GetConnectionPortSizeList(false);
                if (connPorts.FirstOrDefault(cs => cs.connectionpointID >= 200 && cs.connectionpointID < 300) != null)
                {
                    if (connPorts[0].shape == 0)    // round
                    {
                        airDeviceDimData.d1 = (short)connPorts[0].b;
                        return;
                    }
                    airDeviceDimData.d1 = (short)connPorts[0].b;
                    airDeviceDimData.d2 = (short)connPorts[0].h;
                }
            }
        }
        /// <summary>
        /// Chooses the exclusion list from the first matching rule: dimension-data function 42,
        /// then LOD-only, then the device type. Fixed lists are passed to the base in place of the
        /// exclude argument, and for UNKNOWN_DEVICE_TYPE no rule matches, so the base method is not
        /// called at all.
        /// </summary>
        public override void HandleExcludeApplication(string exclude = "")
        {
            // Stays -1 when attribute 1650 or its value is missing, so the function-42 rule simply
            // does not match.
            int func = -1;

            ProductAttribute airProdAttr;
            TryGetAttribute(1650, out airProdAttr);
            if (airProdAttr != null && airProdAttr.Value != null)
            {
                AirDeviceDimData airDeviceDimData = ((AirDeviceDimData)airProdAttr.Value);
                func = airDeviceDimData.Fnc;
            }

            // Function 42 takes precedence over every other rule, including IsLodOnly.
            if (func == 42)
            {
                base.HandleExcludeApplication("MC250,MRV250");
                return;
            }

            if (IsLodOnly)
            {
                base.HandleExcludeApplication("MC182,MRV182");
                return;
            }

            // Duct fans use MC151 with MRV142, unlike the FAN_ types below, which use MRV151.
            if (FanDeviceType == DeviceType.DUCTFAN)
            {
                base.HandleExcludeApplication("MC151,MRV142");
                return;
            }

            if (FanDeviceType == DeviceType.ROOFFAN)
            {
                base.HandleExcludeApplication("MC142,MRV142");
                return;
            }

            if (FanDeviceType == DeviceType.FAN_ONE_SYSTEM || FanDeviceType == DeviceType.FAN_SUP || FanDeviceType == DeviceType.FAN_EXH)
            {
                base.HandleExcludeApplication("MC151,MRV151");
                return;
            }

            if (FanDeviceType == DeviceType.AHU_SUP || FanDeviceType == DeviceType.AHU_EXH || FanDeviceType == DeviceType.AHU_SUP_EXH || FanDeviceType == DeviceType.AHU_ANY2)
            {
                base.HandleExcludeApplication("MC142,MRV142");
                return;
            }
        }

        /// <summary>
        /// Order matters here. Dimensions and the variant's dimension data are refreshed first,
        /// then the device type is re-read from its text attribute, then the user type is derived
        /// from it, and only then does the base finish the update.
        /// </summary>
        public override void ProductUpdateAfterRead(uint classId, QbaseController qbaseController, bool isCreateMissingQmodelParams = true)
        {
            UpdateDimensionsFromQmodelParams(isCreateMissingQmodelParams);
            UpdateAirDeviceDimData();
            // If deviceType is absent or unset, FanDeviceType keeps its current value.
            if (Attributes.ContainsKey("deviceType") && Attributes["deviceType"].IsValueSet)
            {
                FanDeviceType = DefineDeviceType(this);
            }

            // 0 is not a UserDeviceType member, so this runs only while the user type was never
            // set; an existing user type is not recomputed even if the device type changed above.
            if (FanUserDeviceType == 0)
            {
                DefineUserDeviceType();
            }
            base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);
        }

        public string GetDeviceTypeString(DeviceType deviceType)
        {
            switch (deviceType)
            {
                case DeviceType.ROOFFAN: return STROOFFAN;
                case DeviceType.DUCTFAN: return STDUCTFAN;
                case DeviceType.AHU_SUP: return STAHUSUP;
                case DeviceType.AHU_EXH: return STAHUEXH;
                case DeviceType.AHU_SUP_EXH: return STAHUSUPEXH;
                case DeviceType.AHU_ANY2: return STAHUANY2;
                case DeviceType.FAN_ONE_SYSTEM: return FANONESYSTEM;
                case DeviceType.FAN_SUP: return FANSUP;
                case DeviceType.FAN_EXH: return FANEXH;
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Before saving, the first variant's attribute 1507 is put into the product, the dimension
        /// data is synced, and attribute 1517 is rewritten from FanDeviceType.
        /// </summary>
        public override void ProductUpdateBeforeSave(bool updateVersion = true)
        {
            if (IsNotSModeTwo() && Variants.Count > 0)
            {
                // Outside S-mode two, the product's entry under this name is replaced by the first
                // variant's entry.
                Attributes[eaid.GetMCName(1507)] = Variants[0].Attributes[eaid.GetMCName(1507)];
            }
            UpdateAirDeviceDimData();

            ProductAttribute attribute;
            TryGetAttribute(1517, out attribute);
            if (attribute != null)
            {
                DeviceType setDeviceType = FanDeviceType;
                // A stored AHU_SUP is refined from the geometry's ports, so the saved code may
                // become AHU_SUP_EXH, AHU_EXH, AHU_ANY2, or an empty string when no port pair
                // matches; FanDeviceType itself is left unchanged.
                if (setDeviceType == DeviceType.AHU_SUP)
                {
                    setDeviceType = GetAhuDeviceTypeFromModel();
                }
                string type = GetDeviceTypeString(setDeviceType);

                attribute.SetValue(type);
            }
            base.ProductUpdateBeforeSave(updateVersion);
        }

        /// <summary>
        /// Copies the first variant's dimension data (attribute 1650) onto the product; with no
        /// variants nothing happens. A missing product attribute is added first, and a variant
        /// holding null is given an empty AirDeviceDimData, so both sides end up non-null.
        /// </summary>
        public void UpdateAirDeviceDimData()
        {
            if (Variants.Count > 0)
            {
                ProductAttribute variantAttribute;
                Variants[0].TryGetAttribute(1650, out variantAttribute);
                ProductAttribute productAttribute;
                TryGetAttribute(1650, out productAttribute);
                if (productAttribute == null)
                {
                    AddAttribute(1650, typeof(object), CommonUtils.GetName(new { EAIDtoMCname.airDeviceDimData }), nameof(AirDeviceDimData));
                    TryGetAttribute(1650, out productAttribute);
                }

                if (variantAttribute != null && productAttribute != null)
                {
                    AirDeviceDimData deviceDimData = (AirDeviceDimData)variantAttribute.GetValue<object>();
                    if (deviceDimData == null)
                    {
                        deviceDimData = new AirDeviceDimData();
                        variantAttribute.SetValue<object>(deviceDimData);
                    }

                    // The product receives a clone, so zeroing d1 and d2 below never alters the
                    // variant's own data.
                    deviceDimData = CommonUtils.CloneObject(deviceDimData);

                    // In S-mode two the product's copy carries no dimensions, so d1 and d2 are set
                    // to 0.
                    if (!IsNotSModeTwo())
                    {
                        deviceDimData.d1 = 0;
                        deviceDimData.d2 = 0;
                    }

                    productAttribute.SetValue<object>(deviceDimData);
                }
            }
        }

        /// <summary>
        /// Derives the AHU kind from the connection ports of the 3D geometry named in attribute
        /// 1549. An empty geometry reference leaves the port array null, and the result is then
        /// UNKNOWN_DEVICE_TYPE.
        /// </summary>
        public DeviceType GetAhuDeviceTypeFromModel()
        {
            ProductAttribute geometryAttribute;
            TryGetAttribute(1549, out geometryAttribute);

            C3dGeometry fanGeometry = new C3dGeometry();
            CQmdConnectionPort[] connectionPorts = null;
            // Set Qmodel
            if (!String.IsNullOrEmpty(geometryAttribute.GetValue<string>()))
            {
                QbaseController qbaseController = QbaseController.Current;
                // Without an open database a fatal error is recorded, and memStream stays null
                // when it is passed to setQModel.
                if (qbaseController == null)
                {
                    ErrorHandler ecb = new ErrorHandler();
                    ecb.AddFatalError(new PException("Database is not open."));
                }

                MemoryStream memStream = null;
                if (qbaseController != null)
                {
                    qbaseController.Get3DGeometry(geometryAttribute.GetValue<string>(), ref memStream);
                }

                if (!fanGeometry.setQModel(ref memStream))
                {
                    ErrorHandler ecb = new ErrorHandler();
                    ecb.AddFatalError(new PException("Setting Qmodel did not succeed"));
                }
                // A failure here is only a warning; the port array may then stay null, and none of
                // the flags below gets set.
                if (!fanGeometry.getConnectionPorts(ref connectionPorts))
                {
                    ErrorHandler ecb = new ErrorHandler();
                    ecb.AddWarning("Connection ports are not available");
                }
            }

            bool sup = false;
            bool sup2 = false;

            bool exh = false;
            bool exh2 = false;

            bool anySup = false;
            bool anySup2 = false;
            if (connectionPorts != null && connectionPorts.Length > 0)
            {
                foreach (CQmdConnectionPort connectionPort in connectionPorts)
                {
                    // Port IDs 221 and 231 form the supply pair, 241 and 251 the exhaust pair, and
                    // 201 and 202 the "any" pair; other IDs are ignored.
                    switch (connectionPort.connectionId())
                    {
                        case 221: sup = true; break;
                        case 231: sup2 = true; break;
                        case 241: exh = true; break;
                        case 251: exh2 = true; break;
                        case 201: anySup = true; break;
                        case 202: anySup2 = true; break;
                    }
                }
            }

            // Checks run from the most to the least complete, so two full pairs outrank a single
            // pair. Example: ports 221, 231 and 241 give AHU_SUP, because 251 is missing from the
            // exhaust pair; 221 and 241 alone give UNKNOWN_DEVICE_TYPE.
            if (sup && sup2 && exh && exh2)
                return DeviceType.AHU_SUP_EXH;

            if (sup && sup2)
                return DeviceType.AHU_SUP;

            if (exh && exh2)
                return DeviceType.AHU_EXH;

            if (anySup && anySup2)
                return DeviceType.AHU_ANY2;


            return DeviceType.UNKNOWN_DEVICE_TYPE;
        }

        /// <summary>
        /// Always resets to UNKNOWN_DEVICE_TYPE first, so an unmapped FanDeviceType clears any
        /// earlier user type.
        /// </summary>
        public void DefineUserDeviceType()
        {
            FanUserDeviceType = UserDeviceType.UNKNOWN_DEVICE_TYPE;

            switch (FanDeviceType)
            {
                case DeviceType.AHU_SUP:
                case DeviceType.AHU_EXH:
                case DeviceType.AHU_SUP_EXH:
                case DeviceType.AHU_ANY2:
                    FanUserDeviceType = UserDeviceType.AHU;
                    break;

                case DeviceType.ROOFFAN:
                    FanUserDeviceType = UserDeviceType.ROOFFAN;
                    break;

                case DeviceType.DUCTFAN:
                case DeviceType.FAN_ONE_SYSTEM:
                case DeviceType.FAN_SUP:
                case DeviceType.FAN_EXH:
                    FanUserDeviceType = UserDeviceType.DUCTFAN;
                    break;
                    
                default:
                    break;
            }
        }

        /// <summary>
        /// Static so it can classify any element that has attribute 1517. A missing attribute, a
        /// null value, or text that does not exactly match one of the nine codes gives
        /// UNKNOWN_DEVICE_TYPE.
        /// </summary>
        public static DeviceType DefineDeviceType(BaseElement baseElement)
        {
            ProductAttribute attribute;
            baseElement.TryGetAttribute(1517, out attribute);

            if (attribute != null && attribute.GetValue<string>() != null)
            {
                string type = attribute.GetValue<string>();
                if (type.Equals(STROOFFAN))
                    return DeviceType.ROOFFAN;

                if (type.Equals(STDUCTFAN))
                    return DeviceType.DUCTFAN;

                if (type.Equals(STAHUSUP))
                    return DeviceType.AHU_SUP;

                if (type.Equals(STAHUEXH))
                    return DeviceType.AHU_EXH;

                if (type.Equals(STAHUSUPEXH))
                    return DeviceType.AHU_SUP_EXH;

                if (type.Equals(STAHUANY2))
                    return DeviceType.AHU_ANY2;

                if (type.Equals(FANONESYSTEM))
                    return DeviceType.FAN_ONE_SYSTEM;

                if (type.Equals(FANEXH))
                    return DeviceType.FAN_EXH;

                if (type.Equals(FANSUP))
                    return DeviceType.FAN_SUP;
            }
            return DeviceType.UNKNOWN_DEVICE_TYPE;
        }
        /// <summary>
        /// Always passes FanProduct as the type argument, whatever T the caller gave.
        /// </summary>
        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            return base.Clone<FanProduct>(selectedAttributes, cloneClassID, selectedDatasets);
        }

        private static readonly object MandatoryAttributesLock = new object();
        /// <summary>
        /// Built once for all fan products: the base list plus 1517, checked for duplicates, then
        /// with 1150 removed. The field is assigned before the check, so if the check throws (for
        /// example, when the base already lists 1517), later calls return that list without
        /// throwing and still containing 1150.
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
                            1517                              // deviceType
                        };
                        // Each item's first and last index differ only when its value appears
                        // twice; e.g. in [1150, 1517, 1517], 1517 gives indexes 1 and 2.
                        if (mandatoryAttributesForTheType.Exists(item => mandatoryAttributesForTheType.FindIndex(pred => pred == item) != mandatoryAttributesForTheType.FindLastIndex(pred => pred == item)))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesForTheType list!");
                        }

                        // List.Remove drops only the first 1150 and does nothing if it is absent;
                        // Fill still handles attribute 1150 on its own.
                        mandatoryAttributesForTheType.Remove(1150);
                    }
                }

                return mandatoryAttributesForTheType;
            }
        }

        private static readonly object MandatoryAttributesWithSpecialValidationLock = new object();
        /// <summary>
        /// Same lazy pattern as MandatoryAttributes with 1517 added, but 1150 is kept here.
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
                            1517                              // deviceType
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
        /// Maps attribute IDs to XML element names; filled once and shared by all fan products.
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

        /// <summary>
        /// Dictionary.Add throws on a repeated key, so the base map must not already contain any of
        /// the IDs added here. If it does, the cache is left non-null and partly filled, and later
        /// calls return it as it is.
        /// </summary>
        private void InitAIDToElemNames()
        {
            foreach (KeyValuePair<short, string> pair in base.AIDToElemNames)
            {
                aidToElemNamesForTheType.Add(pair.Key, pair.Value);
            }

            aidToElemNamesForTheType.Add(1517, "device_type");              // deviceType

            // Ducted fan air device dimension data
            aidToElemNamesForTheType.Add(1650, "air_device_dimension_data");// airDeviceDimData
            aidToElemNamesForTheType.Add(1101, "function");                 // Fnc
            aidToElemNamesForTheType.Add(20113, "dim1");                    // d1
            aidToElemNamesForTheType.Add(20114, "dim2");                    // d2
            aidToElemNamesForTheType.Add(20105, "qv");                      // qv
            // Element names such as "min" and "max" may repeat because only the keys have to be
            // unique.
            aidToElemNamesForTheType.Add(20106, "min");                     // qvMin
            aidToElemNamesForTheType.Add(20107, "max");                     // qvMax
            aidToElemNamesForTheType.Add(1658, "dp");                       // dp
            aidToElemNamesForTheType.Add(20108, "min");                     // dpMin
            aidToElemNamesForTheType.Add(20109, "max");                     // dpMax
            aidToElemNamesForTheType.Add(20011, "unit");                    // unit
            aidToElemNamesForTheType.Add(1585, "custom_attributes");
            aidToElemNamesForTheType.Add(20302, "attribute");
        }

        /// <summary>
        /// Returns false for null input; otherwise the base result is combined with the
        /// fan-specific fills. Attribute 1150 gets the value 2 only when it exists and has no value
        /// yet.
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

            if (metaIdAttribute != null && metaIdAttribute.GetValue<object>() == null)
            {
                metaIdAttribute.SetValue<short>(2);
            }

            // A part not listed as mandatory counts as success and is not read. Because &= on bool
            // does not short-circuit, each listed fill runs even after an earlier failure.
            success &= (!MandatoryAttributes.Contains(EAIDtoMCname.deviceType)) || FillDeviceType(productInfo);
            success &= (!MandatoryAttributes.Contains(EAIDtoMCname.airDeviceDimData)) || FillAirDeviceDimensionData(productInfo);

            return success;
        }

        /// <summary>
        /// Reads the device type element, sets FanDeviceType, writes the text code to the attribute
        /// and derives the user type. Any exception, including an unknown name rejected by
        /// Enum.Parse, is turned into false.
        /// </summary>
        protected bool FillDeviceType(XElement parentElem)
        {
            bool success = true;
            try
            {
                XElement deviceTypeElem = GetXElement(parentElem, EAIDtoMCname.deviceType);
                if (deviceTypeElem == null)
                {
                    success = false;
                    return success;
                }

                // Upper-casing lets "rooffan" match the member ROOFFAN. Enum.Parse also accepts a
                // numeric string such as "3", which becomes AHU_SUP.
                string deviceTypeValue = deviceTypeElem.Value.ToUpper();
                DeviceType deviceType = (DeviceType)Enum.Parse(typeof(DeviceType), deviceTypeValue);
                // Set before the attribute check, so FanDeviceType keeps the parsed value even
                // when the attribute is missing and false is returned.
                FanDeviceType = deviceType;

                ProductAttribute attribute;
                TryGetAttribute(EAIDtoMCname.deviceType, out attribute);
                if (attribute != null)
                {
                    DeviceType setDeviceType = FanDeviceType;
                    if (setDeviceType == DeviceType.AHU_SUP)
                    {
                        setDeviceType = GetAhuDeviceTypeFromModel();
                    }
                    string type = GetDeviceTypeString(setDeviceType);
                    attribute.SetValue(type);
                }
                else
                {
                    success = false;
                }

                // Skipped when parsing throws, which leaves the previous user type in place.
                DefineUserDeviceType();
            }
            catch (Exception)
            {
                success = false;
            }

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

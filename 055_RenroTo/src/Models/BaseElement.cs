/*
 * Keeps a product element as a keyed store of ProductAttribute values, with localized
 * descriptions, market-area web links and a list of Qmodel dimensions, and fills that store from
 * an XML product description. Fill and LiteFill read child elements and XML attributes through
 * AIDToElemNames, which maps numeric attribute ids to XML names. Each fill step runs, but its
 * result only counts when its id is in MandatoryAttributes. The Qmodel parameter string (attribute
 * 1507) and the Dimensions list are converted into each other. The connection-port methods load
 * the 3D model through QbaseController.Current, apply the current dimensions and write port sizes
 * back into attributes. Curve and sound helpers parse pressure and flow data and fit Dp = C·Qv^n
 * per fan speed, and static helpers pick standard duct sizes and compare version strings.
 */
using RenroTo.Models;
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.QbaseHandlers;
using RenroTo.Utils;
using Qdraw;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace RenroTo.Models
{
    /// <summary>
    /// Base of Product and Variant (the code casts this to both). Subclasses override the virtual
    /// key lists, MandatoryAttributes, AIDToElemNames and the Fill steps, while the attribute
    /// store, the XML lookup helpers and the Qmodel handling stay here.
    /// </summary>
    public class BaseElement
    {
        /// <summary>
        /// Inclusive bounds that SetOwner enforces on a group's IDNumber before storing it. For
        /// example, 99999999 and 0 pass, while 100000000 or -1 throws ArgumentException.
        /// </summary>
        public const long MaxGroupIdNumber = 99999999;
        public const long MinGroupIdNumber = 0;
        /// <summary>
        /// Backing list for Dimensions. It stays null until FillQmodelParams or
        /// UpdateDimensionsFromQmodelParams creates it, so readers check it for null first.
        /// </summary>
        private List<Dimension> dimensions;
        /// <summary>
        /// Namespace tried first by GetXAttribute, GetXElement and GetXElements. Each of them falls
        /// back to the unqualified name when nothing is found in this namespace.
        /// </summary>
        public const string XmlNamespace = "MCDatabaseConnection";
        /// <summary>
        /// Each lock object below guards the lazy creation of the static list or map that follows
        /// it. Because these are static fields, one instance is shared by every BaseElement that
        /// reads them through the base getters, whatever its subclass.
        /// </summary>
        private static readonly object MandatoryAttributesLock = new object();
        private static List<short> mandatoryAttributesForTheType = null;
        private static readonly object MandatoryAttributesWithSpecialValidationLock = new object();
        private static List<short> mandatoryAttributesWithSpecialValidationForTheType = null;
        private static readonly object AIDToElemNamesLock = new object();
        private static Dictionary<short, string> aidToElemNamesForTheType = null;
        private static List<int> groupIds;
        /// <summary>
        /// Floor values for flow and pressure. The parsers further down write the same 0.00001
        /// literal in place of a zero minimum, a zero curve value or a zero point value.
        /// </summary>
        protected const float MinQvValue = 0.00001f;
        protected const float MinDpValue = 0.00001f;
        /// <summary>
        /// Exponent n in Dp = C·Qv^n. SortADpCurves uses it when attribute 1365 is missing, unset
        /// or not positive.
        /// </summary>
        protected const float DefaultQpdAirDpExponent = 2f;
        public const eaid.QmodelVersionRequirement DefaultQmodelRequirement = eaid.QmodelVersionRequirement.V201306;
        private Random randomForGroupID = new Random();

        /// <summary>
        /// Class IDs exempt from the zero fix in ParseAirDeviceDimData, FillCnDeviceDimensionData
        /// and FillHnDeviceDimensionData. For every other ClassID, a parsed minimum flow or
        /// pressure of exactly 0 becomes 0.00001.
        /// </summary>
        protected static readonly uint[] FixZeroDimDataValuesForAllExceptTheseClasses = { 4277825u, 5591112u };
        /// <summary>
        /// This list works the other way from the one above: only these class IDs have zero Dp and
        /// Qv values raised to 0.00001. The rule applies in FillADpCurves, FillDpCurve,
        /// FillCnCurve, FillHnCurve and FillWnCurve.
        /// </summary>
        protected static readonly uint[] FixZeroCurveValuesForTheseClasses = { 
            5920328u, 
            5396040u, 
            4607304u, 
            4479048u, 
            5724232u, 
            6248008u, 
            5461576u, 
            5591112u, 
            5649224u,
            5655895u,
            4411976u
        };

        /// <summary>
        /// Starts with empty attribute, description and web-link collections, so the lookups and
        /// key lists below can enumerate them without null checks. Dimensions, Parent, ID and
        /// ClassName stay unset until a fill runs.
        /// </summary>
        public BaseElement()
        {
            this.Attributes = new RenroTo.Utils.SerializableDictionary<string, ProductAttribute>();
            this.LocalizedDescriptions = new List<LocalizedDescription>();
            this.MarketAreaWebLinks = new List<MarketAreaWebLink>();
        }

        /// <summary>
        /// Maps each dataset a caller may select to the keys it covers. A new dictionary is built
        /// on every read, so the Descriptions entry always reflects the current
        /// LocalizedDescriptions, and subclasses can add datasets by overriding.
        /// </summary>
        public virtual Dictionary<Dataset, List<string>> AvailableDatasets
        {
            get
            {
                return new Dictionary<Dataset, List<string>>
                {
                    { Dataset.Basic, BasicAttributes },
                    { Dataset.Descriptions, Descriptions },
                };
            }
        }

        #region Properties

        /// <summary>
        /// Parent object
        /// </summary>
        public object Parent { get; set; }

        public List<Dimension> Dimensions
        {
            get => dimensions;
            set => dimensions = value;
        }

        #region User visible properties
        public virtual string Name
        {
            get
            {
                ProductAttribute productAttribute;
                // The name lives in attribute 1562. A missing attribute, a null value or an empty
                // string all read as string.Empty.
                TryGetAttribute(eaid.GetMCName(1562),
                out productAttribute);
                if (productAttribute != null && productAttribute.GetValue<string>() != null && productAttribute.GetValue<string>() != string.Empty)
                {
                    return productAttribute.GetValue<string>();
                }
                return string.Empty;
            }
            // The setter writes only when attribute 1562 exists and already holds a non-empty
            // string. On an element whose name is missing or empty, the assignment has no effect.
            set
            {
                ProductAttribute productAttribute;
                TryGetAttribute(eaid.GetMCName(1562),
                out productAttribute);
                if (productAttribute != null && productAttribute.GetValue<string>() != null && productAttribute.GetValue<string>() != string.Empty)
                {
                    productAttribute.SetValue<string>(value);
                }
            }
        }

        /// <summary>
        /// Manufacturer from Qpd.
        /// </summary>
        public string Manufacturer
        {
            // Read-only view of attribute 1503. A missing attribute or a null value gives an empty
            // string, while a stored empty string is returned unchanged.
            get
            {
                ProductAttribute productAttribute;
                TryGetAttribute(eaid.GetMCName(1503),
                out productAttribute);
                if (productAttribute != null && productAttribute.GetValue<string>() != null)
                {
                    return productAttribute.GetValue<string>();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Manufactured article number from Qpd.
        /// </summary>
        public string ManufacturedArticleNumber
        {
            get
            {
                ProductAttribute productAttribute;
                TryGetAttribute(eaid.GetMCName(1584),
                out productAttribute);
                if (productAttribute != null && productAttribute.GetValue<string>() != null)
                {
                    return productAttribute.GetValue<string>();
                }
                return string.Empty;
            }
            // An empty or whitespace-only value clears attribute 1584 instead of storing blanks,
            // and any other value replaces it. When the attribute does not exist, nothing changes.
            // A null value throws at Trim.
            set
            {
                ProductAttribute productAttribute;
                TryGetAttribute(eaid.GetMCName(1584),
                out productAttribute);
                if (value.Trim().Equals(String.Empty))
                {
                    if (productAttribute != null)
                    {
                        productAttribute.Clear();
                    }
                }
                else
                {
                    if (productAttribute != null)
                    {
                        productAttribute.SetValue(value);
                    }
                }
            }
        }

        /// <summary>
        /// PreviewPicture.
        /// </summary>
        public string PreviewPictureName
        {
            get
            {
                ProductAttribute productAttribute;
                TryGetAttribute(eaid.GetMCName(1560),
                out productAttribute);
                if (productAttribute != null && productAttribute.GetValue<string>() != null)
                {
                    return productAttribute.GetValue<string>();
                }
                return string.Empty;
            }
            // Same rule as ManufacturedArticleNumber, applied to attribute 1560: blanks clear it,
            // other text replaces it, a missing attribute ignores the assignment, and null throws
            // at Trim.
            set
            {
                ProductAttribute productAttribute;
                TryGetAttribute(eaid.GetMCName(1560),
                out productAttribute);
                if (value.Trim().Equals(String.Empty))
                {
                    if (productAttribute != null)
                    {
                        productAttribute.Clear();
                    }
                }
                else
                {
                    if (productAttribute != null)
                    {
                        productAttribute.SetValue(value);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Class ID from database table tbl_class
        /// </summary>
        public uint ClassID { get; set; }

        /// <summary>
        /// Class name from database table tbl_class.
        /// </summary>
        public string ClassName { get; set; }

        /// <summary>
        /// Product ID
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Descriptions
        /// </summary>
        public List<LocalizedDescription> LocalizedDescriptions { get; set; }

        /// <summary>
        /// Market Area Web Links
        /// </summary>
        public List<MarketAreaWebLink> MarketAreaWebLinks { get; set; }

        /// <summary>
        /// Attributes
        /// </summary>
        public RenroTo.Utils.SerializableDictionary<string, ProductAttribute> Attributes { get; set; }

        #region Attribute Specific Functions

        /// <summary>
        /// Builds a dictionary for the requested keys by looking each one up in three places in
        /// order: Attributes by exact key, then LocalizedDescriptions by Language, then
        /// MarketAreaWebLinks by Country. A key found nowhere is skipped without error, so the
        /// result can hold fewer entries than were requested.
        /// </summary>
        public SerializableDictionary<string, ProductAttribute> GetAttributes(List<String> selectedAttributeKeys)
        {
            SerializableDictionary<string, ProductAttribute> attributes = new SerializableDictionary<string, ProductAttribute> { };
            foreach (string key in selectedAttributeKeys)
            {
                if (Attributes.ContainsKey(key))
                {
                    attributes.Add(key, Attributes[key]);
                }
                else
                {
                    // Only the first description with a matching Language is used, and it is
                    // wrapped in a new ProductAttribute instead of reusing a stored one.
                    LocalizedDescription localDesc = LocalizedDescriptions.FirstOrDefault(x => x.Language == key);
                    if (localDesc != null)
                    {
                        ProductAttribute newAttr = new ProductAttribute { };
                        newAttr.SetValue<string>(localDesc.Description);
                        // The description is stored under its numeric LanguageCodeShort as text,
                        // not under the language key that was requested. Callers therefore read it
                        // back by the short code.
                        attributes.Add(localDesc.LanguageCodeShort.ToString(), newAttr);
                    }
                    else
                    {
                        MarketAreaWebLink marketAreaLink = this.MarketAreaWebLinks.FirstOrDefault(x => x.Country == key);
                        if (marketAreaLink != null)
                        {
                            ProductAttribute newAttr = new ProductAttribute { };
                            // The value stored is the web link.
                            newAttr.SetValue(marketAreaLink.WebLink);
                            // Likewise, the link is stored under MarketAreaCodeShort as text
                            // rather than under the requested country.
                            attributes.Add(marketAreaLink.MarketAreaCodeShort.ToString(), newAttr);
                        }
                    }
                }
            }
            return attributes;
        }

        /// <summary>
        /// Returns keys for the Basic and VirtualDiagramLimits datasets only. Other selected
        /// datasets add nothing here, and the two optional list parameters are not read.
        /// </summary>
        public List<string> GetSelectedVirtualAttributesKeys(List<Dataset> selectedDatasets, List<string> selectedDescriptionsLanguages = null, List<string> selectedWeblinkCountries = null)
        {

            List<string> selectedAttKeys = new List<string> { };
            if (selectedDatasets.Contains(Dataset.Basic))
            {
                selectedAttKeys.Add(eaid.GetMCName(1507));
                bool isSizingMode3Or4Or5 = false;
                // Only a Product can opt out of the extra keys. A product in sizing mode 3, 4 or 5
                // lists just the Qmodel parameter key (1507) and leaves out keys 1336 and 1584.
                // For any other element, all three keys are listed.
                Product productSender = this as Product;
                if (productSender != null)
                {
                    if (productSender.IsSizingMode3Or4Or5())
                    {
                        isSizingMode3Or4Or5 = true;
                    }
                }
                if (!isSizingMode3Or4Or5)
                {
                    selectedAttKeys.Add(eaid.GetMCName(1336));
                    selectedAttKeys.Add(eaid.GetMCName(1584));
                }
            }
            // The diagram-limit keys come from the virtual DiagramLimitAttributes, which is empty
            // in the base class, so only subclasses add entries here.
            if (selectedDatasets.Contains(Dataset.VirtualDiagramLimits))
            {
                selectedAttKeys.AddRange(DiagramLimitAttributes);
            }
            return selectedAttKeys;
        }

        /// <summary>
        /// Appends keys dataset by dataset in a fixed order: forced, basic, descriptions, websites,
        /// local codes, connection sizes, power, diagram limits, pressure, sound, copy minimum. The
        /// output follows this sequence, not the order of selectedDatasets. A key that belongs to
        /// two selected datasets appears twice.
        /// </summary>
        public List<string> GetSelectedAttributesKeys(List<Dataset> selectedDatasets, List<string> selectedDescriptionsLanguages = null, List<string> selectedWeblinkCountries = null, List<string> selectedLocalCodes = null)
        {
            List<string> selectedAttKeys = new List<string> { };
            if (selectedDatasets.Contains(Dataset.ForcedAttributes))
            {
                selectedAttKeys.AddRange(this.ForcedAttributes);
            }
            if (selectedDatasets.Contains(Dataset.Basic))
            {
                selectedAttKeys.AddRange(BasicAttributes);
            }
            if (selectedDatasets.Contains(Dataset.Descriptions))
            {
                // Descriptions and Websites pass the caller's language or country keys through
                // unchanged, to be resolved later, for example by GetAttributes. A null list adds
                // nothing.
                var langList = new List<string> { };
                if (selectedDescriptionsLanguages != null)
                {
                    selectedDescriptionsLanguages.ForEach(x => langList.Add(x));
                }
                selectedAttKeys.AddRange(langList);
            }
            if (selectedDatasets.Contains(Dataset.Websites))
            {
                var countryList = new List<string> { };
                selectedWeblinkCountries?.ForEach(x => countryList.Add(x));
                selectedAttKeys.AddRange(countryList);
            }
            if (selectedDatasets.Contains(Dataset.LocalCodes))
            {
                // Turns each selected country into the MarketAreaCodeString of every web link
                // whose Country equals it exactly. A country with no link adds nothing, and one
                // with several links adds several codes.
                var localCodes = new List<string> { };
                if (selectedLocalCodes != null)
                {
                    foreach (var item in selectedLocalCodes)
                    {
                        foreach (var localCode in MarketAreaWebLinks)
                        {
                            if (localCode.Country.Equals(item))
                            {
                                localCodes.Add(localCode.MarketAreaCodeString);
                            }
                        }
                    }
                }
                selectedAttKeys.AddRange(localCodes);
            }
            if (selectedDatasets.Contains(Dataset.ConnectionSizes))
            {
                // A RadiatorsProduct gets no connection-size keys, even when that dataset is
                // selected.
                if (this is RenroTo.Models.Products.RadiatorsProduct == false)
                { 
                    selectedAttKeys.AddRange(ConnectionSizeAttributes);
                }
            }
            if (selectedDatasets.Contains(Dataset.Power))
            {
                selectedAttKeys.AddRange(PowerAttributes);
            }
            if (selectedDatasets.Contains(Dataset.DiagramLimits))
            {
                selectedAttKeys.AddRange(DiagramLimitAttributes);
            }
            if (selectedDatasets.Contains(Dataset.Pressure))
            {
                selectedAttKeys.AddRange(PressureAttributes);
            }
            if (selectedDatasets.Contains(Dataset.Sound))
            {
                selectedAttKeys.AddRange(SoundAttributes);
            }
            if (selectedDatasets.Contains(Dataset.CopyMinimum))
            {
                selectedAttKeys.AddRange(CopyMinimumAttributes);
            }

            return selectedAttKeys;
        }


        #endregion

        #endregion

        #region Virtual

        /// <summary>
        /// Attributes that are forced basic import.
        /// Must not be empty element name.
        /// </summary>
        public virtual List<string> ForcedAttributes
        {
            get
            {
                return new List<string>() { "ProductCodeALL" };
            }
        }

        /// <summary>
        /// Basic attributes such as ProductCodes, QModelParams and ElectConnData. 
        /// Elements with multiple children can be written as "parent.child".
        /// Example: {"ProductCodes.ProductCodeALL","ProductCodes.ProductCodeUS"}
        /// Must not be empty element name.
        /// </summary>
        public virtual List<string> BasicAttributes
        {
            get
            {
                return new List<string> { };
            }
        }

        /// <summary>
        /// Minimum attributes used on Copy. Adding more attributes might result error on update because of BigEndian.
        /// </summary>
        public virtual List<string> CopyMinimumAttributes
        {
            get
            {
                // A new list is built on every read, so a caller that changes it does not affect
                // later calls or other elements.
                List<string> copyMinimums = new List<string> { };
                copyMinimums.Add("ProductCodeALL");
                copyMinimums.Add("QmodelId_2013");
                copyMinimums.Add("QModelParams");
                return copyMinimums;
            }
        }

        /// <summary>
        /// Descriptions
        /// </summary>
        public List<string> Descriptions
        {
            get
            {
                // One key per localized description, in list order, taken from its Language.
                List<string> keys = new List<string>();
                this.LocalizedDescriptions.ForEach(x => keys.Add(x.Language));
                return keys;
            }
        }

        /// <summary>
        /// MarketAreas
        /// </summary>
        public List<string> Weblinks
        {
            get
            {
                List<string> keys = new List<string>();
                // "Common" always comes first, followed by each web link's Country in list order.
                keys.Add("Common");
                this.MarketAreaWebLinks.ForEach(x => keys.Add(x.Country));
                return keys;
            }
        }
        /// <summary>
        /// Same as Weblinks, but without the leading "Common" entry.
        /// </summary>
        public List<string> LocalCodes
        {
            get
            {
                List<string> keys = new List<string>();
                this.MarketAreaWebLinks.ForEach(x => keys.Add(x.Country));
                return keys;
            }
        }

        /// <summary>
        /// Connection size attributes needed for Air Diffusers, Exhaust Air Terminals, Filters, Grills and Registers
        /// </summary>
        public virtual List<string> ConnectionSizeAttributes
        {
            get
            {
                // Base default for connection-size keys. GetSelectedAttributesKeys drops them for
                // radiator products.
                return new List<string> { "Rectangles", "Diameters" };
            }
        }

        /// <summary>
        /// Diagram limit attributes needed for Diagram limits (Air Diffusers, Exhaust Air Terminals, Registers and Grills) 
        /// and Pressure related diagram limits (Air Drops, Exhaust Diffusers, Flow Limit Controls for Near socket drains, Flow Limiters, Ionisers, Supply Diffusers and Terminal devices)
        /// </summary>
        public virtual List<string> DiagramLimitAttributes
        {
            get
            {
                return new List<string> { };
            }
        }

        /// <summary>
        /// Pressure attributes needed for Dampers, Fan coil units, Flow Limit Control for Near socket drains, Flow limit controllers, Floor drains, Mixing boxes, Terminal devices and water devices
        /// </summary>
        public virtual List<string> PressureAttributes
        {
            get
            {
                return new List<string> { };
            }
        }

        /// <summary>
        /// Power attributes list needed for Controllers, Control motors, Magi Calc, Ionisers and Water devices.
        /// </summary>
        public virtual List<string> PowerAttributes
        {
            get
            {
                // The electrical connection data key is the only power key in the base class.
                // Subclasses override this list to add more.
                return new List<string>
                {
                    "qpdElectConnDimData"
                };
            }
        }

        /// <summary>
        /// Sound attributes list needed for Blockchambers, Mixing boxes and Room Units
        /// </summary>
        public virtual List<string> SoundAttributes
        {
            get
            {
                return new List<string> { };
            }
        }

        #endregion

        #region Connection ports

        /// <summary>
        /// Writes the width of the first class-filtered port with connection id 331 as the DN of
        /// the HN device data (1649), and the width of port 341 as the DN of the CN device data
        /// (1648). Both get function 10. Nothing happens when Dimensions is null. A port that the
        /// class filter leaves out has its step skipped.
        /// </summary>
        public virtual void UpdateDNForDeviceDimData()
        {
            if (Dimensions != null)
            {
                ProductAttribute hnDimDataAttr;
                TryGetAttribute(eaid.GetMCName(1649), out hnDimDataAttr);
                ProductAttribute cnDimDataAttr;
                TryGetAttribute(eaid.GetMCName(1648), out cnDimDataAttr);
                // Ports come from GetClassConnectionPorts, so only the id range kept for this
                // ClassID is searched. If the model has no ports, the array is empty and both
                // lookups below find nothing.
                CQmdConnectionPort[] ports = GetClassConnectionPorts(this).ToArray();
                if (ports != null)
                {
                    CQmdConnectionPort port = ports.FirstOrDefault(cp => cp.connectionId() == 331);
                    if (port != null)
                    {
                        short shape = 0;
                        short width = 0;
                        short height = 0;
                        // getConnectionSize fills shape, width and height by reference. Only the
                        // width is used, as the DN value.
                        port.getConnectionSize(ref shape, ref width, ref height);
                        HnDeviceDimData hnData = null;
                        // When attribute 1649 is absent or holds no value, a fresh data object is
                        // built. Otherwise the stored object is updated in place and keeps its
                        // other fields.
                        if (hnDimDataAttr == null || (HnDeviceDimData)hnDimDataAttr.GetValue<object>() == null)
                        {
                            hnDimDataAttr = new ProductAttribute();
                            hnData = new HnDeviceDimData();
                        }
                        else
                        {
                            hnData = (HnDeviceDimData)hnDimDataAttr.GetValue<object>();
                        }
                        hnData.DN = width;
                        hnData.Func = 10;
                        hnDimDataAttr.SetValue<object>(hnData);
                        // Passing a ProductAttribute with an explicit <object> selects the
                        // ProductAttribute overload of SetAttribute. That overload stores a clone
                        // of the value into attribute 1649 only if the attribute already exists; a
                        // freshly made hnDimDataAttr is not added to Attributes.
                        this.SetAttribute<object>(eaid.GetMCName(1649), hnDimDataAttr);
                    }
                    port = ports.FirstOrDefault(cp => cp.connectionId() == 341);
                    if (port != null)
                    {
                        short shape = 0;
                        short width = 0;
                        short height = 0;
                        port.getConnectionSize(ref shape, ref width, ref height);
                        CnDeviceDimData cnData = null;
                        // Same rule as for the HN data: reuse the stored CN object when there is
                        // one, otherwise build a new one.
                        if (cnDimDataAttr == null || (CnDeviceDimData)cnDimDataAttr.GetValue<object>() == null)
                        {
                            cnDimDataAttr = new ProductAttribute();
                            cnData = new CnDeviceDimData();
                        }
                        else
                        {
                            cnData = (CnDeviceDimData)cnDimDataAttr.GetValue<object>();
                        }
                        cnData.DN = width;
                        cnData.Func = 10;
                        cnDimDataAttr.SetValue<object>(cnData);
                        // Same copy rule as above, this time for attribute 1648.
                        this.SetAttribute<object>(eaid.GetMCName(1648), cnDimDataAttr);
                    }
                }
                else
                {
                    Product parentProduct = (Product)Parent;
                    if (parentProduct != null && parentProduct.IsEditEnabled)
                    {
                        ErrorHandler errorHandler = new ErrorHandler();
                        errorHandler.AddWarning("Connection ports not found");
                    }
                }
            }
        }

        /// <summary>
        /// Gets every port of the current model and keeps only the id range that belongs to the
        /// element's class. The bounds are exclusive, so for class 4342852 ids 201 to 299 stay and
        /// 200 or 300 are dropped. A ClassID not listed keeps all ports, and a null from the model
        /// becomes an empty array.
        /// </summary>
        public static CQmdConnectionPort[] GetClassConnectionPorts(BaseElement baseElement)
        {
            CQmdConnectionPort[] allPorts = baseElement.GetConnectionPortsWithCurrentDimensions();
            List<CQmdConnectionPort> ports = new List<CQmdConnectionPort>();
            if (allPorts != null && allPorts.Length != 0)
            {
                ports = allPorts.ToList();
            }
            switch (baseElement.ClassID)
            {
                case 4342852:
                case 4408129:
                    ports = ports.FindAll(x => x.connectionId() > 200 && x.connectionId() < 300);
                    break;
                case 4277825:
                    ports = ports.FindAll(x => (x.connectionId() > 200 && x.connectionId() < 300) || (x.connectionId() > 600 && x.connectionId() < 620));
                    break;
                case 4342595:
                    ports = ports.FindAll(x => x.connectionId() > 200 && x.connectionId() < 400);
                    break;
                case 4408899:
                    ports = ports.FindAll(x => (x.connectionId() > 200 && x.connectionId() < 400) || (x.connectionId() > 600 && x.connectionId() < 620));
                    break;
                case 4411976:
                case 4479048:
                case 4607304:
                case 5392456:
                case 5396040:
                case 5460808:
                case 5461576:
                case 5527126:
                case 5591112:
                case 5649224:
                case 5724232:
                case 5920328:
                case 6248008:
                    ports = ports.FindAll(x => x.connectionId() > 300 && x.connectionId() < 400);
                    break;
                case 4477527:
                case 5655895:
                    ports = ports.FindAll(x => x.connectionId() > 400 && x.connectionId() < 500);
                    break;
                case 4409160:
                case 5457736:
                case 5654344:
                    ports = ports.FindAll(x => x.connectionId() > 500 && x.connectionId() < 600);
                    break;
                case 5719635:
                case 5721939:
                case 5724243:
                    ports = ports.FindAll(x => x.connectionId() > 600 && x.connectionId() < 700);
                    break;
            }
            return ports.ToArray();
        }

        /// <summary>
        /// Stores the class-specific port sizes in ConnectionPortSizes only when there are at least
        /// two ports and some differ from the first port in b or h. Otherwise the attribute is
        /// cleared. For example, ports 200×0 and 250×0 are stored, while two 200×0 ports or a
        /// single port clear it. A missing attribute is never created here.
        /// </summary>
        public virtual void UpdateConnectionPortSizes()
        {
            List<CConnectionPortSizes> connectionPortSizesList = GetConnectionPortSizeList(true);
            if (connectionPortSizesList.Count > 1 && connectionPortSizesList.Any(x => !x.b.Equals(connectionPortSizesList[0].b) || !x.h.Equals(connectionPortSizesList[0].h)))
            {
                ProductAttribute portSizesAttr;
                if (TryGetAttribute("ConnectionPortSizes", out portSizesAttr))
                {
                    portSizesAttr.SetValue<object[]>(connectionPortSizesList.ToArray());
                }
            }
            else
            {
                ProductAttribute portSizesAttr;
                if (TryGetAttribute("ConnectionPortSizes", out portSizesAttr))
                {
                    portSizesAttr.Clear();
                }
            }
        }

        /// <summary>
        /// Writes only the list that matches the damper shape and leaves the other list untouched.
        /// The chosen key is read through the indexer, so it must already be in Attributes.
        /// </summary>
        public virtual void UpdateSafetyDistanceValues(bool isRoundDamper, List<float> roundValues, List<float> rectValues)
        {
            if (isRoundDamper)
            {
                Attributes["SafetyDistanceRound"].SetValue<List<float>>(roundValues);
                return;
            }
            Attributes["SafetyDistanceRect"].SetValue<List<float>>(rectValues);
        }

        /// <summary>
        /// Uses the same size test as UpdateConnectionPortSizes, on attribute 1647. When sizes
        /// differ, the diameter list (1102) gets the width of port 521; Single throws unless
        /// exactly one such port exists. When sizes are uniform, it gets the first port's width,
        /// and First throws on an empty list.
        /// </summary>
        public void UpdateGasConnectionPortSizesAndDiameters()
        {
            List<CConnectionPortSizes> connectionPortSizes = GetConnectionPortSizeList(true);
            if (connectionPortSizes.Count > 1 && connectionPortSizes.Any(x => !x.b.Equals(connectionPortSizes[0].b) || !x.h.Equals(connectionPortSizes[0].h)))
            {
                ProductAttribute portSizesAttr, diametersAttr;
                if (TryGetAttribute(eaid.GetMCName(1647), out portSizesAttr))
                {
                    portSizesAttr.SetValue<object[]>(connectionPortSizes.ToArray());
                }
                if (TryGetAttribute(eaid.GetMCName(1102), out diametersAttr))
                {
                    // Convert.ToInt16 rounds the float to the nearest whole number, so a width of
                    // 25.6 is stored as 26.
                    float gasDiameter = connectionPortSizes.Where(port => port.connectionpointID == 521).Select(port => port.b).Single();
                    List<short> diameters = new List<short> { Convert.ToInt16(gasDiameter) };
                    diametersAttr.SetValue<List<short>>(diameters);
                }
            }
            else
            {
                // In the uniform case, attribute 1647 is left as it was, not cleared. Only the
                // diameter list is rewritten.
                ProductAttribute diametersAttr;
                if (TryGetAttribute(eaid.GetMCName(1102), out diametersAttr))
                {
                    List<short> diameters = new List<short> { Convert.ToInt16(connectionPortSizes.First().b) };
                    diametersAttr.SetValue<List<short>>(diameters);
                }
            }
        }

        /// <summary>
        /// Rebuilds the pipe connection info list (1695). Stored entries with connId outside
        /// 601–619 are kept, and those inside the range are replaced by fresh entries from all
        /// model ports, without the class filter. For example, stored ids 205 and 603 plus model
        /// ports 603 and 604 give 205, 603 and 604. A missing attribute means nothing is written.
        /// </summary>
        public virtual void UpdateQpdPipeConnectionInfo()
        {
            List<CqpdPipeConnectionInfo> pipeConnectionInfos = GetQpdPipeConnectionInfo(GetConnectionPortsWithCurrentDimensions());
            ProductAttribute pipeConnectionInfoAttr;
            if (TryGetAttribute(eaid.GetMCName(1695), out pipeConnectionInfoAttr))
            {
                object[] existingInfos = pipeConnectionInfoAttr.Value as object[];
                // A stored value that is not an object[] gives null here, which becomes an empty
                // list just below.
                List<CqpdPipeConnectionInfo> keptInfos = existingInfos?.OfType<CqpdPipeConnectionInfo>().Where(info => info.connId <= 600 || info.connId >= 620).ToList();
                if (keptInfos == null)
                {
                    keptInfos = new List<CqpdPipeConnectionInfo>();
                }
                // Kept entries come first and the fresh model entries follow, so the order is not
                // sorted by connId.
                CqpdPipeConnectionInfo[] allInfos = keptInfos.Concat(pipeConnectionInfos).ToArray();
                pipeConnectionInfoAttr.SetValue<object[]>(allInfos);
            }
        }

        public List<CConnectionPortSizes> GetConnectionPortSizeList(bool ClassSpecific = false)
        {
            CQmdConnectionPort[] ports;
            if (ClassSpecific)
            {
                // ClassSpecific true applies the id filter from GetClassConnectionPorts. false
                // returns the sizes of every model port.
                ports = GetClassConnectionPorts(this);
            }
            else
            {
                ports = GetConnectionPortsWithCurrentDimensions();
            }
            return GetConnectionPortSizes(ports);
        }

        /// <summary>
        /// Converts each port into its id, shape, width as b and height as h. Shape 0 forces h to
        /// 0, so a port reported as 160 wide and 160 high with shape 0 becomes b=160, h=0. A null
        /// array gives an empty list.
        /// </summary>
        public static List<CConnectionPortSizes> GetConnectionPortSizes(CQmdConnectionPort[] connectionPortArray)
        {
            List<CConnectionPortSizes> portSizes = new List<CConnectionPortSizes>();
            if (connectionPortArray != null)
            {
                foreach (CQmdConnectionPort port in connectionPortArray)
                {
                    short connectionId = port.connectionId();
                    short shape = 0;
                    short width = 0;
                    short height = 0;
                    port.getConnectionSize(ref shape, ref width, ref height);
                    if (shape == 0)
                    {
                        height = 0;
                    }
                    CConnectionPortSizes portSize = new CConnectionPortSizes { connectionpointID = connectionId, shape = shape, b = width, h = height };
                    portSizes.Add(portSize);
                }
            }
            return portSizes;
        }

        /// <summary>
        /// Only ports 601–619 produce entries. Each entry gets subItemId = id − 600 (port 605 gives
        /// 5), dn from the port width and function 61. Other ports are ignored, and a null array
        /// gives an empty list.
        /// </summary>
        public static List<CqpdPipeConnectionInfo> GetQpdPipeConnectionInfo(CQmdConnectionPort[] connectionPortArray)
        {
            List<CqpdPipeConnectionInfo> infos = new List<CqpdPipeConnectionInfo>();
            if (connectionPortArray != null)
            {
                foreach (CQmdConnectionPort port in connectionPortArray)
                {
                    short connectionId = port.connectionId();
                    if (connectionId > 600 && connectionId < 620)
                    {
                        short shape = 0;
                        short size = 0;
                        short height = 0;
                        port.getConnectionSize(ref shape, ref size, ref height);
                        short subItemId = (short)(connectionId - 600);
                        CqpdPipeConnectionInfo info = new CqpdPipeConnectionInfo { connId = connectionId, dn = size, functionId = 61, subItemId = subItemId };
                        infos.Add(info);
                    }
                }
            }
            return infos;
        }

        /// <summary>
        /// Resolves the owning Product, reads its Qmodel id (1549), loads the model through
        /// QbaseController.Current, applies each non-empty Dimension value, recalculates and
        /// returns the model's ports. It returns null when Dimensions is null or empty, or when the
        /// Qmodel id is empty. Each call loads and recalculates the model again.
        /// </summary>
        public CQmdConnectionPort[] GetConnectionPortsWithCurrentDimensions()
        {
            ProductAttribute qmodelIdAttr;
            // The element must be a Product or a Variant. Any other subclass fails this cast with
            // InvalidCastException.
            Product product = this is Product ? (Product)this : (Product)((Variant)this).Parent;
            product.TryGetAttribute(eaid.GetMCName(1549), out qmodelIdAttr);
            C3dGeometry geometry = new C3dGeometry();
            CQmdConnectionPort[] ports = null;
            // qmodelIdAttr is used without a null check, so the owning product must carry
            // attribute 1549.
            string qmodelId = qmodelIdAttr.GetValue<string>();
            if (!string.IsNullOrEmpty(qmodelId))
            {
                QbaseController qbaseController = QbaseController.Current;
                // The problem is reported through ErrorHandler. If AddFatalError returns, the
                // method goes on with a null stream and leaves it to setQModel to fail.
                if (qbaseController == null)
                {
                    ErrorHandler errorHandler = new ErrorHandler();
                    errorHandler.AddFatalError(new PException("Database is not open."));
                }
                MemoryStream modelStream = null;
                if (qbaseController != null)
                {
                    qbaseController.Get3DGeometry(qmodelId, ref modelStream);
                }
                if (!geometry.setQModel(ref modelStream))
                {
                    ErrorHandler errorHandler = new ErrorHandler();
                    errorHandler.AddFatalError(new PException("Setting Qmodel did not succeed"));
                }
                // Parameters must be set before calculatePictureModel so that the returned ports
                // reflect the current dimensions. Empty values are not passed to the model.
                if (Dimensions != null && Dimensions.Count > 0)
                {
                    foreach (Dimension dimension in Dimensions)
                    {
                        if (dimension.Value != string.Empty)
                        {
                            geometry.setQmodelParameterValue(dimension.Name, dimension.Value);
                        }
                    }
                    geometry.calculatePictureModel();
                }
                else
                {
                    Console.WriteLine("Dimensions null");
                    return null;
                }
                // A failed port query is only reported as a warning. ports can then still be null,
                // and callers handle that case.
                if (!geometry.getConnectionPorts(ref ports))
                {
                    ErrorHandler errorHandler = new ErrorHandler();
                    errorHandler.AddWarning("Connection ports are not available");
                }
            }
            return ports;
        }

        /// <summary>
        /// Uses the same model loading and dimension steps as
        /// GetConnectionPortsWithCurrentDimensions, but collects connection points 201–699 and
        /// expands each into its detailed entries from getQmodelConnectionPoint. It returns null
        /// when dimensions are missing and an empty list when the Qmodel id is empty.
        /// </summary>
        public List<CQmdConnectionPoint> GetConnectionPointsWithCurrentDimensions()
        {
            ProductAttribute qmodelIdAttr;
            Product product = this is Product ? (Product)this : (Product)((Variant)this).Parent;
            product.TryGetAttribute(eaid.GetMCName(1549), out qmodelIdAttr);
            C3dGeometry geometry = new C3dGeometry();
            CQmdConnectionPoint[] points = null;
            List<CQmdConnectionPoint> qmodelPoints = new List<CQmdConnectionPoint>();
            string qmodelId = qmodelIdAttr.GetValue<string>();
            if (!string.IsNullOrEmpty(qmodelId))
            {
                QbaseController qbaseController = QbaseController.Current;
                if (qbaseController == null)
                {
                    ErrorHandler errorHandler = new ErrorHandler();
                    errorHandler.AddFatalError(new PException("Database is not open."));
                }
                MemoryStream modelStream = null;
                if (qbaseController != null)
                {
                    qbaseController.Get3DGeometry(qmodelId, ref modelStream);
                }
                if (!geometry.setQModel(ref modelStream))
                {
                    ErrorHandler errorHandler = new ErrorHandler();
                    errorHandler.AddFatalError(new PException("Setting Qmodel did not succeed"));
                }
                if (Dimensions != null && Dimensions.Count > 0)
                {
                    foreach (Dimension dimension in Dimensions)
                    {
                        if (dimension.Value != string.Empty)
                        {
                            geometry.setQmodelParameterValue(dimension.Name, dimension.Value);
                        }
                    }
                    geometry.calculatePictureModel();
                }
                else
                {
                    Console.WriteLine("Dimensions null");
                    return null;
                }
                // Only connection points 201 to 699 are requested. If the call fails, points may
                // be null, and then no points are added.
                if (!geometry.getConnectionPoints((short)201, (short)699, ref points))
                {
                    ErrorHandler errorHandler = new ErrorHandler();
                    errorHandler.AddWarning("Connection ports are not available");
                }
                foreach (CQmdConnectionPoint point in points ?? new CQmdConnectionPoint[0])
                {
                    CQmdConnectionPoint[] pointDetails = null;
                    // The detail query can return several entries for one id. All of them are
                    // added, so one connection id may appear more than once in the result.
                    geometry.getQmodelConnectionPoint(point.connectionId(), ref pointDetails);
                    qmodelPoints.AddRange(pointDetails);
                }
            }
            return qmodelPoints;
        }

        /// <summary>
        /// Fills the caller's map from connection id to a pair (width-or-diameter variable, height
        /// variable) for points 201–699. A point whose existence variable is one of this element's
        /// dimension names is skipped. An id already in the map keeps its first pair, so later
        /// detail entries for the same id do not overwrite it.
        /// </summary>
        public void GetMappedParameterNamesOfQmdConnectors(ref Dictionary<int, (string, string)> qmdConnectorParameterNames)
        {
            foreach (CQmdConnectionPoint point in GetConnectionPointsWithCurrentDimensions() ?? new List<CQmdConnectionPoint>())
            {
                if (point.connectionId() >= 201 && point.connectionId() <= 699)
                {
                    string widthName = point.widthVariableName();
                    // When no width variable is named, the diameter variable is used instead. A
                    // null height name becomes "", so such a point maps to (diameterName, "").
                    if (string.IsNullOrEmpty(widthName))
                    {
                        widthName = point.diameterVariableName();
                    }
                    string heightName = point.heightVariableName();
                    if (heightName == null)
                    {
                        heightName = "";
                    }
                    string existenceVariable = point.existenceVariable();
                    bool hasExistenceDimension = false;
                    if (!string.IsNullOrEmpty(existenceVariable))
                    {
                        // Dimensions needs no null check here: when it is null or empty,
                        // GetConnectionPointsWithCurrentDimensions returns null and this loop
                        // never runs.
                        foreach (Dimension dimension in Dimensions)
                        {
                            if (existenceVariable == dimension.Name)
                            {
                                hasExistenceDimension = true;
                                break;
                            }
                        }
                    }
                    if (!hasExistenceDimension && !qmdConnectorParameterNames.ContainsKey(point.connectionId()))
                    {
                        qmdConnectorParameterNames.Add(point.connectionId(), (widthName, heightName));
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Set owner group.
        /// </summary>
        /// <param name="owner"></param>
        /// <returns></returns>
        public bool SetOwner(Group owner)
        {
            // Stores the group's IDNumber in the owner attribute (1200) and makes the group this
            // element's Parent. A null group clears both. When the element has no owner attribute,
            // the method returns false and leaves Parent unchanged.
            ProductAttribute ownerIDAttribute;
            TryGetAttribute(eaid.GetMCName(1200), out ownerIDAttribute);
            if (ownerIDAttribute != null)
            {
                if (owner != null)
                {
                    long groupIDNumber = owner.IDNumber;
                    if (groupIDNumber > MaxGroupIdNumber || groupIDNumber < MinGroupIdNumber)
                    {
                        throw new ArgumentException(String.Format("The group ID number is out of bounds [{0},{1}]", MinGroupIdNumber, MaxGroupIdNumber));
                    }
                    ownerIDAttribute.SetValue(groupIDNumber);
                    this.Parent = owner;
                    return true;
                }
                ownerIDAttribute.Clear();
                this.Parent = null;
                return true;
            }
            return false;
        }

        #region Attribute related operations
        /// <summary>
        /// Short-key form: maps the numeric id to its attribute name through eaid.GetMCName, then
        /// looks it up by name.
        /// </summary>
        public bool TryGetAttribute(short key, out ProductAttribute attribute)
        {
            return TryGetAttribute(eaid.GetMCName(key), out attribute);
        }
        /// <summary>
        /// A null Attributes store behaves as an empty one instead of throwing.
        /// </summary>
        public bool TryGetAttribute(string key, out ProductAttribute attribute)
        {
            if (this.Attributes != null)
            {
                return this.Attributes.TryGetValue(key, out attribute);
            }
            attribute = null;
            return false;
        }

        /// <summary>
        /// Copies the value of newAttribute into the existing attribute under key; nothing is ever
        /// added, and an absent key returns false. How the value is copied depends on T. For
        /// object, a clone of the value is stored. For object[], every element is cloned into a new
        /// array. For any other T, the value is copied together with StructureType and Type.
        /// </summary>
        public bool SetAttribute<T>(string key, ProductAttribute newAttribute)
        {
            bool success = false;
            ProductAttribute attr;
            if (TryGetAttribute(key, out attr))
            {
                Type type = typeof(T);
                if (type == typeof(object))
                {
                    attr.SetValue(CommonUtils.CloneObject(newAttribute.GetValue<object>()));
                }
                else if (type == typeof(object[]))
                {
                    // A null array leaves the target unchanged but still reports success.
                    if (newAttribute.GetValue<object[]>() != null)
                    {
                        object[] valueClone = newAttribute.GetValue<object[]>();
                        List<object> valueListClone = new List<object>();
                        for (int i = 0; i < valueClone.Length; i++)
                        {
                            valueListClone.Add(CommonUtils.CloneObject(valueClone[i]));
                        }
                        attr.SetValue(valueListClone.ToArray());
                    }
                }
                else
                {
                    attr.SetValue(newAttribute.GetValue<T>());
                    attr.StructureType = newAttribute.StructureType;
                    attr.Type = newAttribute.Type;
                }
                success = true;
            }
            return success;
        }

        /// <summary>
        /// A plain value cannot infer T for the ProductAttribute overload, so this call goes to
        /// SetAttribute&lt;T&gt;(string, T). That overload sets the value only on an existing
        /// attribute.
        /// </summary>
        public bool SetAttribute<T>(short key, T value)
        {
            return this.SetAttribute(eaid.GetMCName(key), value);
        }

        /// <summary>
        /// Sets the value for the given attribute if the attribute exists.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetAttribute<T>(string name, T value)
        {
            // Attributes is read directly here, so unlike TryGetAttribute, a null store throws.
            ProductAttribute attr;
            this.Attributes.TryGetValue(name, out attr);
            if (attr == null)
            {
                return false;
            }
            attr.SetValue(value);
            return true;
        }

        /// <summary>
        /// All SetOrAddAttribute overloads look up the missing half of the (numeric id, name) pair
        /// through eaid. They then end in the four-argument version, which creates an attribute of
        /// type T when the name is absent and sets its value. Value types and strings use an empty
        /// structure string.
        /// </summary>
        public bool SetOrAddAttribute<T>(short key, T value) where T : struct
        {
            return SetOrAddAttribute<T>(key, eaid.GetMCName(key), value);
        }

        public bool SetOrAddAttribute<T>(string name, T value) where T : struct
        {
            return SetOrAddAttribute<T>(eaid.GetMCKey(name), name, value);
        }

        public bool SetOrAddAttribute<T>(short key, string name, T value) where T : struct
        {
            return SetOrAddAttribute<T>(key, name, value, string.Empty);
        }

        public bool SetOrAddAttribute(short key, string value)
        {
            return SetOrAddAttribute(key, eaid.GetMCName(key), value);
        }

        public bool SetOrAddAttribute(string name, string value)
        {
            return SetOrAddAttribute(eaid.GetMCKey(name), name, value);
        }

        public bool SetOrAddAttribute(short key, string name, string value)
        {
            return SetOrAddAttribute<string>(key, name, value, string.Empty);
        }

        /// <summary>
        /// Reference-type overloads pass an explicit structure name on to the attribute they may
        /// create.
        /// </summary>
        public bool SetOrAddAttribute<T>(short key, T value, string structure) where T : class
        {
            return SetOrAddAttribute<T>(key, eaid.GetMCName(key), value, structure);
        }

        public bool SetOrAddAttribute<T>(string name, T value, string structure) where T : class
        {
            return SetOrAddAttribute<T>(eaid.GetMCKey(name), name, value, structure);
        }

        /// <summary>
        /// Lookup is by name, while a new attribute gets key as its AttributeID. Any exception, for
        /// example from the value setter, is reported as false instead of being thrown.
        /// </summary>
        public bool SetOrAddAttribute<T>(short key, string name, T value, string structure)
        {
            try
            {
                ProductAttribute attr;
                Attributes.TryGetValue(name, out attr);
                if (attr == null)
                {
                    this.AddAttribute(key, typeof(T), name, structure);
                    Attributes.TryGetValue(name, out attr);
                }
                if(attr != null)
                    attr.SetValue(value);
                else
                    return false;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Add new Attribute to BaseElement
        /// </summary>
        /// <param name="attributeId"></param>
        /// <param name="type"></param>
        /// <param name="attributeName"></param>
        /// <param name="structureType"></param>
        public void AddAttribute(short attributeId, Type type, string attributeName, string structureType)
        {
            // The attribute is created only when its name is not present yet. An existing
            // attribute keeps its id, type and value, so calling this twice is harmless.
            ProductAttribute attr = new ProductAttribute
            {
                AttributeID = attributeId,
                Type = type,
                AttributeName = attributeName,
                StructureType = structureType
            };
            if (!this.Attributes.ContainsKey(attributeName))
            {
                this.Attributes.Add(attributeName, attr);
            }
        }
        #endregion


        /// <summary>
        /// Returns the same value as the Name getter: attribute 1562, or an empty string when it is
        /// missing or empty.
        /// </summary>
        public override string ToString()
        {
            ProductAttribute productAttribute;
            TryGetAttribute(eaid.GetMCName(1562),
            out productAttribute);


            if (productAttribute != null && productAttribute.GetValue<string>() != null && productAttribute.GetValue<string>() != string.Empty)
            {
                return productAttribute.GetValue<string>();
            }
            return string.Empty;
        }

        /// <summary>
        /// Unknown keys are ignored. SetValueAccordingToType decides how the short is converted for
        /// the attribute's type.
        /// </summary>
        public void SetValueForAttributeIfKeyExist(string key, short shortValue)
        {
            if (this.Attributes.ContainsKey(key))
            {
                Attributes[key].SetValueAccordingToType(shortValue);
            }
        }
        /// <summary>
        /// Clears actual value from ProductAttribute.
        /// Use this instead GetValue method if you don't want to risk nullvalue exeption.
        /// </summary>
        /// <param name="key"></param>
        public void ClearAttributeSafe(string key)
        {
            if (this.Attributes.ContainsKey(key))
            {
                Attributes[key].Clear();
            }
        }
        /// <summary>
        /// Writes one slot of a List&lt;double&gt; attribute, padding it with zeros so it holds at
        /// least capacity items. A negative index is treated as 0, and capacity is raised to index
        /// + 1 when needed. For example, index 3 with capacity 2 grows a one-item list to four
        /// items and sets the last one.
        /// </summary>
        public void SetValueForAttributeIfKeyExist(string key, double doubleValue, int index, int capacity)
        {
            if (index < 0)
            {
                index = 0;
            }
            if (capacity <= index)
            {
                capacity = index + 1;
            }
            if (this.Attributes.ContainsKey(key))
            {
                // This reads the list from the attribute and grows it with zeros up to capacity,
                // then sets one slot. A null list is created first, as in the float overload.
                if (Attributes[key].GetValue<List<double>>() == null)
                {
                    Attributes[key].SetValue(new List<double>());
                }
                while (Attributes[key].GetValue<List<double>>().Count < capacity)
                {
                    Attributes[key].GetValue<List<double>>().Add(0);
                }
                Attributes[key].GetValue<List<double>>()[index] = doubleValue;
            }
        }
        /// <summary>
        /// Float version of the overload above, with the same index, capacity and padding rules.
        /// </summary>
        public void SetValueForAttributeIfKeyExist(string key, float floatValue, int index, int capacity)
        {
            if (index < 0)
            {
                index = 0;
            }
            if (capacity <= index)
            {
                capacity = index + 1;
            }
            if (this.Attributes.ContainsKey(key))
            {
                if (Attributes[key].GetValue<List<float>>() == null)
                {
                    Attributes[key].SetValue(new List<float>());
                }
                while (Attributes[key].GetValue<List<float>>().Count < capacity)
                {
                    Attributes[key].GetValue<List<float>>().Add(0);
                }
                Attributes[key].GetValue<List<float>>()[index] = floatValue;
            }
        }

        /// <summary>
        /// Updates dimensions from QmodelParams. Clears the Dimensions list first.
        /// </summary>
        public void UpdateDimensionsFromQmodelParams(bool isCreateMissingQmodelParams = true)
        {
            // Runs only when attribute 1507 exists and holds a non-null value. The owning Product
            // is this element's Parent (this is then a variant) or this element itself (isModel).
            // An empty parameter string with isCreateMissingQmodelParams set gets parameters
            // generated from the model, stored and saved. Dimensions are then rebuilt from the
            // string, each with its description from the model.
            ProductAttribute params10;
            bool isModel = false;

            //if params10 is not null and is value set
            if (TryGetAttribute(eaid.GetMCName(1507), out params10) && params10.GetValue<string>() != null)
            {
                // Clearing first means the list holds only what this call derives, even when a
                // later step fails.
                if (Dimensions != null) Dimensions.Clear();
                else                    Dimensions = new List<Dimension>();
                Qdraw.CQmdParameter[] paramsFromModel = null;

                // check to see if we have Product or Variant
                Product thisProd = this.Parent as Product;
                // If Parent is not a Product and this is not a Product either, nothing below runs,
                // and Dimensions stays empty after the clear above.
                if (thisProd == null)
                {
                    thisProd = this as Product;
                    isModel = true;
                }
                if (thisProd != null)
                {
                    ProductAttribute model;
                    thisProd.TryGetAttribute(eaid.GetMCName(1549),
                    out model);

                    // there is workaround which enables finished additional elements (Connector & AreaController) to fill & update, but to not get 3d model and get its dimension data
                    if (params10.GetValue<string>() == string.Empty & isCreateMissingQmodelParams)
                    {
                        Qdraw.CQmdParameter[] qmFromModel = thisProd.GetQmodelParamsFromModel(model);

                        if (qmFromModel != null && qmFromModel.Length > 0)
                        {
                            params10 = thisProd.QmodelParamsFromArrayToAttribute(qmFromModel);
                            this.SetAttribute<string>(eaid.GetMCName(1507), params10);
                            QbaseController qbaseController = QbaseController.Current;
                            if (qbaseController == null)
                            {
                                ErrorHandler eh = new ErrorHandler();
                                eh.AddFatalError(new PException("Database is not open."));
                            }
                            else
                            {
                                // A model Product is saved only when IsNotSModeTwo holds;
                                // otherwise the generated parameters are cleared again and not
                                // kept. A variant is always saved, passing false.
                                if (isModel)
                                {
                                    if (((Product)this).IsNotSModeTwo())
                                    {
                                        qbaseController.SaveProductWithoutUpdate(this as Product, true);
                                    }
                                    else
                                    {
                                        params10.Clear();
                                        this.SetAttribute<string>(eaid.GetMCName(1507), params10);
                                    }
                                }
                                else
                                {
                                    qbaseController.SaveVariant(this as Variant, false);
                                }
                            }
                        }
                    }

                    // model is used below without a null check, so the owning product must carry
                    // attribute 1549.
                    if (params10 != null && params10.GetValue<string>() != null)
                    {
                        foreach (Dimension dimension in UpdateDimensionsWithoutDescs(params10, model.GetValue<string>()))
                        {
                            Dimensions.Add(dimension);
                        }

                        C3dGeometry qModel = new C3dGeometry();

                        //Getting the qmodel from database
                        if (model.GetValue<string>() != string.Empty)
                        {
                            System.IO.MemoryStream modelStream = null;

                            QbaseController qbaseController = QbaseController.Current;
                            if (qbaseController != null)
                            {
                                qbaseController.Get3DGeometry(model.GetValue<string>(), ref modelStream);
                                if (modelStream != null)
                                {
                                    qModel.setQModel(ref modelStream);
                                    qModel.getQmodelParameters(out paramsFromModel);
                                }
                            }

                            if (paramsFromModel != null)
                            {
                                this.Dimensions.ForEach(dim =>
                                {
                                    // Each dimension takes the desc of the model parameter with
                                    // the same id. A dimension with no match gets an empty
                                    // description.
                                    dim.Description = paramsFromModel.Where(prs => prs.id.Equals(dim.Name)).DefaultIfEmpty(new CQmdParameter { desc = string.Empty }).FirstOrDefault().desc;
                                });
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Parses a "name=value;name=value" string into Dimensions without descriptions. An empty
        /// value takes the model's default when qmodelName is given, and the CAT entry is dropped.
        /// For example, "B=200;H=;CAT=1" gives B=200 and H with the model default. A fragment
        /// without '=' throws in Substring and is skipped.
        /// </summary>
        public List<Dimension> UpdateDimensionsWithoutDescs(ProductAttribute qmodelParams, string qmodelName)
        {
            List<Dimension> dimensions = new List<Dimension>();
            string[] parameterArray = qmodelParams.GetValue<string>()?.Split(';');
            if (parameterArray != null)
            {
                foreach (string parameterString in parameterArray)
                {
                    if (!parameterString.Equals(string.Empty))
                    {
                        try
                        {
                            string dimValue = parameterString.Substring(parameterString.IndexOf('=') + 1);
                            string dimName = parameterString.Substring(0, parameterString.IndexOf('='));
                            if (dimValue == string.Empty && qmodelName != null)
                            {
                                dimValue = GetDefaultValueFromQModel(qmodelName, dimName);
                            }
                            if (!dimName.Equals("CAT"))
                            {
                                dimensions.Add(new Dimension { Name = dimName, Value = dimValue });
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            return dimensions;
        }

        /// <summary>
        /// Writes Dimensions back into attribute 1507 as "name=value;..." and removes the final
        /// ';', so B=200 and H=100 become "B=200;H=100". Service-area control parameters are set to
        /// "0" first, which also changes the Dimension objects. An empty or null list leaves the
        /// attribute unchanged.
        /// </summary>
        public void UpdateQmodelParamsFromDimensions()
        {
            if (Dimensions != null && Dimensions.Count > 0)
            {
                string qmodelParamsString = string.Empty;
                foreach (var dimension in Dimensions)
                {
                    if (dimension.IsServiceAreaControlParameter())
                    {
                        dimension.Value = "0";
                    }

                    qmodelParamsString += dimension.Name + "=" + dimension.Value + ";";
                }
                qmodelParamsString = qmodelParamsString.Remove(qmodelParamsString.Length - 1, 1);


                ProductAttribute qmodelParams;
                if (TryGetAttribute(eaid.GetMCName(1507), out qmodelParams))
                {
                    qmodelParams.SetValue(qmodelParamsString);
                }
            }
        }

        /// <summary>
        /// Returns the value of paramName from the model's parameter list, or an empty string when
        /// the database, the model or the parameter is unavailable. The model is loaded on every
        /// call, so UpdateDimensionsWithoutDescs loads it once per empty value.
        /// </summary>
        private string GetDefaultValueFromQModel(string qmodelName, string paramName)
        {
            string defaultValue = string.Empty;
            Qdraw.CQmdParameter[] Separator_Parameters = null;
            //Getting the qmodel from database
            C3dGeometry qModel = new C3dGeometry();
            MemoryStream memStream = null;

            QbaseController qbaseController = QbaseController.Current;
            if (qbaseController != null)
            {
                qbaseController.Get3DGeometry(qmodelName, ref memStream);

                if (memStream != null)
                {
                    qModel.setQModel(ref memStream);
                    qModel.getQmodelParameters(out Separator_Parameters);
                }

                var param = Separator_Parameters?.FirstOrDefault(pf => pf.id.Equals(paramName));

                if (param != null)
                {
                    defaultValue = param.value;
                }
            }

            return defaultValue;
        }

        #region Mandatory etc.

        /// <summary>
        /// Returns the mandatory attributes list for the inheriting type. Must return a new array or copy of the internal.
        /// </summary>
        protected virtual List<short> MandatoryAttributes
        {
            // Builds the shared list on first read, under a lock, and checks it for repeated ids.
            // An id counts as repeated when its first and last index differ. The same list
            // instance is returned to every caller afterwards.
            get
            {
                lock (MandatoryAttributesLock)
                {
                        // Lazy eval - only check for existing list contents only when the list does not exist yet, but when it will be used for the first time
                        if (mandatoryAttributesForTheType == null)
                        {
                            mandatoryAttributesForTheType = new List<short>
                                                                     {
                                                                         20003,
                                                                         20001,
                                                                         20002,
                                                                         1504,
                                                                         20004,
                                                                         1505,
                                                                         1562,
                                                                         20005
                                                                     };

                            // Compare list content: Find duplicate items
                            if (mandatoryAttributesForTheType
                                .Exists(item => mandatoryAttributesForTheType.FindIndex(pred => pred == item) != mandatoryAttributesForTheType.FindLastIndex(pred => pred == item)))
                            {
                                throw new Exception("There is a duplicate in mandatoryAttributesForTheType list!");
                            }
                        }
                    }
                return mandatoryAttributesForTheType;
            }
        }

        /// <summary>
        /// Validate leaves ids in this list out of its attribute loop. Of them, 20001, 20002 and
        /// 20003 are checked there directly against ClassID, ClassName and ID.
        /// </summary>
        protected virtual List<short> MandatoryAttributesWithSpecialValidation
        {
            get
            {
                lock (MandatoryAttributesWithSpecialValidationLock)
                {
                    // Lazy eval - only check for existing list contents only when the list does not exist yet, but when it will be used for the first time.
                    if (mandatoryAttributesWithSpecialValidationForTheType == null)
                    {
                        mandatoryAttributesWithSpecialValidationForTheType = new List<short>
                                                                                      {
                                                                                          20001, 
                                                                                          20002, 
                                                                                          20003, 
                                                                                          20004, 
                                                                                          20005
                                                                                      };

                        // Compare list content: Find duplicate items
                        if (mandatoryAttributesWithSpecialValidationForTheType
                                .Exists(item => mandatoryAttributesWithSpecialValidationForTheType.FindIndex(pred => pred == item) != mandatoryAttributesWithSpecialValidationForTheType.FindLastIndex(pred => pred == item)))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesWithSpecialValidationForTheType list!");
                        }
                    }
                }
                return mandatoryAttributesWithSpecialValidationForTheType;
            }
        }


        private static short[] getByPartialName;
        /// <summary>
        /// Magi keys for elements that are found by partial name.
        /// </summary>
        protected static short[] GetByPartialName
        {
            // Built lazily without a lock. GetXElements switches the keys listed here to substring
            // matching on element names.
            get
            {
                if (getByPartialName == null)
                {
                    getByPartialName = new short[]
                                           {
                                               20022
                                           };
                }
                return getByPartialName;
            }
        }

        /// <summary>
        /// Attribute id (aid) to xml name of an element
        /// </summary>
        protected virtual Dictionary<short, string> AIDToElemNames
        {
            // Map from attribute id to the XML element or attribute name used by GetXElement,
            // GetXAttribute and GetXElements. An id missing from it makes those helpers throw
            // KeyNotFoundException, which the Fill helpers' catch blocks turn into false.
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
        /// Several ids share the name "default", and 1549 and 1525 share "qmodel_id", so which node
        /// they find depends on the parent element passed in. Add throws if the same id is added
        /// twice.
        /// </summary>
        private void InitAIDToElemNames()
        {
            aidToElemNamesForTheType.Add(20003, "id");
            aidToElemNamesForTheType.Add(20002, "class");
            aidToElemNamesForTheType.Add(1530, "handle");
            aidToElemNamesForTheType.Add(20004, "product_code");
            aidToElemNamesForTheType.Add(20005, "descriptions");
            aidToElemNamesForTheType.Add(20006, "market_area_web_links");
            aidToElemNamesForTheType.Add(1505, "default");
            aidToElemNamesForTheType.Add(1562, "default");
            aidToElemNamesForTheType.Add(1584, "manufacturer_product_id");
            aidToElemNamesForTheType.Add(1512, "market_areas");
            aidToElemNamesForTheType.Add(8529, "default");
            aidToElemNamesForTheType.Add(9597, "default");
            aidToElemNamesForTheType.Add(9598, "default");
            aidToElemNamesForTheType.Add(9599, "default");
            aidToElemNamesForTheType.Add(1504, "version");
            aidToElemNamesForTheType.Add(1507, "qmodel_params");
            aidToElemNamesForTheType.Add(1549, "qmodel_id");
            aidToElemNamesForTheType.Add(1525, "qmodel_id");
            aidToElemNamesForTheType.Add(20009, "requirement");
            aidToElemNamesForTheType.Add(1694, "elect_conn_dimension_data");
            aidToElemNamesForTheType.Add(20201, "phases");
            aidToElemNamesForTheType.Add(20202, "voltage");
            aidToElemNamesForTheType.Add(20203, "power");
            aidToElemNamesForTheType.Add(20204, "current");
            aidToElemNamesForTheType.Add(20205, "cos_phi");
            aidToElemNamesForTheType.Add(1336, "weight");
            aidToElemNamesForTheType.Add(20300, "custom");
        }
        #endregion

        #region Localization related functions

        private static Dictionary<string, Localization> elemNamesToLocalizationsDict;
        /// <summary>
        /// Lookup from a country or culture key to its Localization, filled on first read.
        /// </summary>
        private static Dictionary<string, Localization> ElemNamesToLocalizations
        {
            get
            {
                if (elemNamesToLocalizationsDict == null)
                {
                    InitElemNamesToLocalizations();
                }
                return elemNamesToLocalizationsDict;
            }
        }
        /// <summary>
        /// Each row holds a three-letter country code, the two-letter code and a culture name. All
        /// three become keys for the Localization whose CountryCode equals the first one. First
        /// throws if GetAllLocalizations lacks that country, and Add throws on a repeated key.
        /// </summary>
        private static void InitElemNamesToLocalizations()
        {
            elemNamesToLocalizationsDict = new Dictionary<string, Localization>();
            List<Localization> localizations = RenroTo.Utils.CommonUtils.GetAllLocalizations();
            lock (elemNamesToLocalizationsDict)
            {
                List<string[]> ensts = new List<string[]>() { 
                                    new string[] { "AUT", "AT", "de-AT" },
                                    new string[] { "BEL", "BE", "nl-BE" },
                                    new string[] { "BGR", "BG", "bg-BG" },
                                    new string[] { "BIH", "BA", "bs-BA" },
                                    new string[] { "CHE", "CH", "de-CH" },
                                    new string[] { "CHN", "CN", "zh-CN" },
                                    new string[] { "CZE", "CZ", "cs-CZ" },
                                    new string[] { "DEU", "DE", "de-DE" },
                                    new string[] { "DNK", "DK", "da-DK" },
                                    new string[] { "ESP", "ES", "es-ES" },
                                    new string[] { "EST", "EE", "et-EE" },
                                    new string[] { "FIN", "FI", "fi-FI" },
                                    new string[] { "FRA", "FR", "fr-FR" },
                                    new string[] { "GBR", "GB", "en-GB" },
                                    new string[] { "HRV", "HR", "hr-HR" },
                                    new string[] { "HUN", "HU", "hu-HU" },
                                    new string[] { "ISL", "IS", "is-IS" },
                                    new string[] { "ITA", "IT", "it-IT" },
                                    new string[] { "JPN", "JP", "ja-JP" },
                                    new string[] { "LTU", "LT", "lt-LT" },
                                    new string[] { "LVA", "LV", "lv-LV" },
                                    new string[] { "NLD", "NL", "nl-NL" },
                                    new string[] { "NOR", "NO", "nb-NO" },
                                    new string[] { "POL", "PL", "pl-PL" },
                                    new string[] { "PRT", "PT", "pt-PT" },
                                    new string[] { "ROU", "RO", "ro-RO" },
                                    new string[] { "RUS", "RU", "ru-RU" },
                                    new string[] { "SWE", "SE", "sv-SE" },
                                    new string[] { "SVK", "SK", "sk-SK" },
                                    new string[] { "SVN", "SI", "sl-SI" },
                                    new string[] { "TUR", "TR", "tr-TR" },
                                    new string[] { "UKR", "UA", "uk-UA" },
                                    new string[] { "USA", "US", "en-US" },
                                };

                foreach (string[] ens in ensts)
                {
                    var loca = localizations.First(l => l.CountryCode == ens[0]);
                    elemNamesToLocalizationsDict.Add(ens[0], loca);
                    elemNamesToLocalizationsDict.Add(ens[1], loca);
                    elemNamesToLocalizationsDict.Add(ens[2], loca);
                }
            }
        }
        #endregion

        #region Fill

        /// <summary>
        /// Fills lite element from XElement.
        /// </summary>
        /// <param name="baseElemInfo"></param>
        /// <returns></returns>
        public virtual bool LiteFill(XElement baseElemInfo)
        {
            // Reduced fill that covers product ID, the class name or class conflict check, the
            // class ID and the version attribute (1504). success is combined with '&=', so every
            // step still runs after an earlier one fails.
            if (baseElemInfo == null)
            {
                return false;
            }

            bool success = true;

            success &= FillProductID(baseElemInfo);
            if (string.IsNullOrEmpty(this.ClassName))
            {
                // With '|', FillClassName runs even when 20002 is not mandatory, but its result
                // only counts when it is. The '||' in the else branch skips the conflict check
                // altogether when 20002 is not mandatory.
                success &= !MandatoryAttributes.Contains(20002) | this.FillClassName(baseElemInfo);
            }
            else
            {
                success &= !MandatoryAttributes.Contains(20002) || CheckClassConflicts(baseElemInfo);
            }
            // ClassID must be positive and must equal the id that ecid gives for ClassName. A name
            // unknown to ecid gives 0 and fails.
            success &= !MandatoryAttributes.Contains(20001) || (this.ClassID > 0 && this.ClassID == ecid.GetClassID(this.ClassName));
            short[] liteKeys = new short[] { 1504 };
            foreach (short key in liteKeys)
            {
                // SetAttribute only updates an existing attribute, so a missing version attribute
                // fails here instead of being created.
                success &= !MandatoryAttributes.Contains(key) | SetAttribute(baseElemInfo, typeof(XElement), key);
            }

            return success;
        }

        /// <summary>
        /// Fills all comprehesive elements from XElement.
        /// </summary>
        /// <param name="baseElemInfo"></param>
        /// <returns></returns>
        public virtual bool Fill(XElement baseElemInfo)
        {
            // Full fill in a fixed order: ID and class, then handle, version, simple values,
            // market areas, product codes, descriptions, web links, Qmodel parameters and
            // electrical data. As in LiteFill, '|' keeps every fill running, and the mandatory ids
            // decide which results count.
            if (baseElemInfo == null)
            {
                return false;
            }

            bool success = true;

            success &= FillProductID(baseElemInfo);
            if (string.IsNullOrEmpty(this.ClassName))
            {
                success &= !MandatoryAttributes.Contains(20002) | this.FillClassName(baseElemInfo);
            }
            else
            {
                success &= !MandatoryAttributes.Contains(20002) || CheckClassConflicts(baseElemInfo);
            }
            success &= !MandatoryAttributes.Contains(20001) || (this.ClassID > 0 && this.ClassID == ecid.GetClassID(this.ClassName));
            success &= !MandatoryAttributes.Contains(1530) | FillDbHandle(baseElemInfo);
            success &= !MandatoryAttributes.Contains(1504) | FillVersionID(baseElemInfo);
            short[] simpleKeys = new short[] { 1584, 1336 };
            foreach (short key in simpleKeys)
            {
                success &= !MandatoryAttributes.Contains(key) | SetAttribute(baseElemInfo, typeof(XElement), key);
            }

            success &= !MandatoryAttributes.Contains(1512) | FillMarketAreas(baseElemInfo);
            success &= !MandatoryAttributes.Contains(20004) | FillProductCodes(baseElemInfo);
            // BackupFillDescription always runs after FillDescriptions, and either of them
            // succeeding satisfies a mandatory 20005.
            bool success1 = FillDescriptions(baseElemInfo);
            success1 |= BackupFillDescription();
            success &= !MandatoryAttributes.Contains(20005) | success1;
            success &= !MandatoryAttributes.Contains(20006) | FillMarketAreaWebLinks(baseElemInfo);
            success &= !MandatoryAttributes.Contains(1507) | FillQmodelParams(baseElemInfo);
            // Electrical data looks up model ports using Dimensions, so it has to come after
            // FillQmodelParams, which fills that list.
            success &= !MandatoryAttributes.Contains(1694) | FillElectConnDimensionData(baseElemInfo);

            return success;
        }

        /// <summary>
        /// Reads the child element or XML attribute named for keySource and stores its text under
        /// keyTarget, creating the target attribute when needed. Any other xChildType, a missing
        /// node or an exception gives false.
        /// </summary>
        protected bool SetOrAddAttribute<T>(XElement parentElem, Type xChildType, short keySource, short keyTarget, string structure = null)
        {
            bool success = true;
            try
            {
                if (xChildType == typeof(XElement))
                {
                    success &= SetOrAddAttribute<T>(GetXElement(parentElem, keySource), keyTarget, structure);
                }
                else if (xChildType == typeof(XAttribute))
                {
                    success &= SetOrAddAttribute<T>(GetXAttribute(parentElem, keySource), keyTarget, structure);
                }
                else
                {
                    success = false;
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }


        /// <summary>
        /// Single-key form of the overload above: the source and target id are the same.
        /// </summary>
        protected bool SetOrAddAttribute<T>(XElement parentElem, Type xChildType, short key, string structure = null)
        {
            bool success = true;
            try
            {
                if (xChildType == typeof(XElement))
                {
                    success &= SetOrAddAttribute<T>(GetXElement(parentElem, key), key, structure);
                }
                else if (xChildType == typeof(XAttribute))
                {
                    success &= SetOrAddAttribute<T>(GetXAttribute(parentElem, key), key, structure);
                }
                else
                {
                    success = false;
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }


        /// <summary>
        /// Creates an attribute of type T named by eaid for key when none exists, then parses the
        /// element text into it through SetValueAccordingToType. A null element gives false.
        /// </summary>
        protected bool SetOrAddAttribute<T>(XElement elem, short key, string structure = null)
        {
            bool success = true;
            try
            {
                if (elem != null)
                {
                    //Set attribute if it exists or add it if it doesn't exists
                    ProductAttribute attrToSet;
                    if (!TryGetAttribute(key, out attrToSet))
                    {
                        this.AddAttribute(key, typeof(T), eaid.GetMCName(key), structure ?? string.Empty);
                        success &= TryGetAttribute(key, out attrToSet);
                    }

                    if (success)
                    {
                        success &= attrToSet.SetValueAccordingToType(elem.Value);
                    }
                }
                else
                {
                    success = false;
                }
            }
            catch (NullReferenceException)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// XML-attribute version of the element overload above, with the same create-then-parse
        /// steps.
        /// </summary>
        protected bool SetOrAddAttribute<T>(XAttribute attr, short key, string structure = null)
        {
            bool success = true;
            try
            {
                if (attr != null)
                {
                    //Set attribute if it exists or add it if it doesn't exists
                    ProductAttribute attrToSet;
                    if (!TryGetAttribute(key, out attrToSet))
                    {
                        this.AddAttribute(key, typeof(T), eaid.GetMCName(key), structure ?? string.Empty);
                        TryGetAttribute(key, out attrToSet);
                    }
                    success &= attrToSet.SetValueAccordingToType(attr.Value);
                }
                else
                {
                    success = false;
                }
            }
            catch (NullReferenceException)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Like SetOrAddAttribute, but it never creates anything: the target attribute must already
        /// exist, or the result is false.
        /// </summary>
        protected bool SetAttribute(XElement parentElem, Type xChildType, short keySource, short keyTarget)
        {
            bool success = true;
            try
            {
                if (xChildType == typeof(XElement))
                {
                    success &= SetAttribute(GetXElement(parentElem, keySource), keyTarget);
                }
                else if (xChildType == typeof(XAttribute))
                {
                    success &= SetAttribute(GetXAttribute(parentElem, keySource), keyTarget);
                }
                else
                {
                    success = false;
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }


        protected bool SetAttribute(XElement parentElem, Type xChildType, short key)
        {
            bool success = true;
            try
            {
                if (xChildType == typeof(XElement))
                {
                    success &= SetAttribute(GetXElement(parentElem, key), key);
                }
                else if (xChildType == typeof(XAttribute))
                {
                    success &= SetAttribute(GetXAttribute(parentElem, key), key);
                }
                else
                {
                    success = false;
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        protected bool SetAttribute(XElement elem, short key)
        {
            bool success = true;
            try
            {
                if (elem != null)
                {
                    // The text is converted according to the stored attribute's own type, not a
                    // type chosen by the caller.
                    success &= SetAttributeValueAccordingToAttributeType(eaid.GetMCName(key), elem.Value);
                }
                else
                {
                    success = false;
                }
            }
            catch (NullReferenceException)
            {
                success = false;
            }
            return success;
        }


        protected bool SetAttribute(XAttribute attr, short key)
        {
            bool success = true;
            try
            {
                if (attr != null)
                {
                    success &= SetAttributeValueAccordingToAttributeType(eaid.GetMCName(key), attr.Value);
                }
                else
                {
                    success = false;
                }
            }
            catch (NullReferenceException)
            {
                success = false;
            }
            return success;
        }


        /// <summary>
        /// An id with no name in eaid fails early instead of looking up an empty key.
        /// </summary>
        public bool SetAttributeValueAccordingToAttributeType(short aidID, string valueStr)
        {
            string mcName = eaid.GetMCName(aidID);
            if (string.IsNullOrEmpty(mcName)) return false;
            return SetAttributeValueAccordingToAttributeType(mcName, valueStr);
        }

        /// <summary>
        /// Returns false when the attribute is missing or the conversion fails, and turns any
        /// exception into false.
        /// </summary>
        public bool SetAttributeValueAccordingToAttributeType(string mcName, string valueStr)
        {
            bool success = true;
            try
            {
                ProductAttribute attrToSet = null;
                TryGetAttribute(mcName, out attrToSet);
                if (attrToSet == null)
                {
                    success = false;
                    return success;
                }
                else
                {
                    success = attrToSet.SetValueAccordingToType(valueStr);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return success;
        }

        /// <summary>
        /// Object-valued versions of the string overloads above, with the same rules for a missing
        /// name or a missing attribute.
        /// </summary>
        public bool SetAttributeValueAccordingToAttributeType(short aidID, object valueObj)
        {
            string mcName = eaid.GetMCName(aidID);
            if (string.IsNullOrEmpty(mcName)) return false;
            return SetAttributeValueAccordingToAttributeType(mcName, valueObj);
        }

        public bool SetAttributeValueAccordingToAttributeType(string mcName, object valueObj)
        {
            bool success = true;
            try
            {
                ProductAttribute attrToSet = null;
                TryGetAttribute(mcName, out attrToSet);
                if (attrToSet == null)
                {
                    success = false;
                    return success;
                }
                else
                {
                    success = attrToSet.SetValueAccordingToType(valueObj);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return success;
        }

        #region Cloning

        /// <summary>
        /// Sets the value for the attributes that do not initially exist in the target projectConfigs element.
        /// It MIGHT however try to overload an already existing attribute value.
        /// Use SetOrAddAttribute instead.
        /// </summary>
        /// <param name="from"></param>
        protected bool CopyAttributeFrom(BaseElement from, short aidCode)
        {
            // Id form of the name-based copy below. Exceptions become false.
            bool success = true;
            try
            {
                success &= CopyAttributeFrom(from, eaid.GetMCName(aidCode));
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// This method replaces the values of the attributes that do not initially exist in the target.
        /// If double names etc. are handled, we might go for some replacing.
        /// </summary>
        /// <param name="from"></param>
        /// <param name="mcName"></param>
        protected bool CopyAttributeFrom(BaseElement from, string mcName)
        {
            // Copies one attribute from another element. A missing source gives false. A missing
            // target gets a clone of the source added, and the result is TryAdd's. An existing
            // target has only its value replaced and keeps its own type and structure.
            bool success = true;
            try
            {
                ProductAttribute fromAttr = null;
                ProductAttribute toAttr = null;
                from.TryGetAttribute(mcName, out fromAttr);
                this.TryGetAttribute(mcName, out toAttr);
                if (fromAttr == null)
                {
                    success = false;
                }
                else
                {
                    if (toAttr == null)
                    {
                        // A missing attribute is added to the target as a copy of the source's.
                        toAttr = fromAttr.Clone();
                        return Attributes.TryAdd(mcName, toAttr);
                    }
                    else
                    {
                        Type toAttrType = toAttr.Type;
                        toAttr.SetValue(fromAttr.GetValue<object>());
                    }
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }
        #endregion

        #region Web Links and Product Codes

        private static List<int> GroupIds
        {
            get
            {
                if (groupIds == null)
                {
                    groupIds = new List<int>();
                }
                return groupIds;
            }
        }

        /// <summary>
        /// Reads the id XML attribute (20003) into ID. The result is false when the attribute is
        /// absent or the value is empty or longer than 30 characters, but a value that is too long
        /// is still assigned.
        /// </summary>
        protected bool FillProductID(XElement parentElem)
        {
            bool success = true;
            try
            {
                XAttribute idAttr = GetXAttribute(parentElem, 20003);
                if (idAttr == null)
                {
                    success = false;
                }
                else
                {
                    this.ID = idAttr.Value;
                }
                if (string.IsNullOrEmpty(this.ID) || this.ID.Length > 30)
                {
                    success = false;
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        protected bool FillClassName(XElement parentElem)
        {
            bool success = true;
            try
            {
                // Reads the class XML attribute and sets ClassName and ClassID together through
                // SetClassNameAndID.
                XAttribute attr = GetXAttribute(parentElem, 20002);
                if (attr == null)
                {
                    success = false;
                }
                else
                {
                    success = SetClassNameAndID(attr.Value);
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// ClassName is assigned even when the lookup fails: a name unknown to ecid leaves ClassID
        /// at 0 and returns false.
        /// </summary>
        protected bool SetClassNameAndID(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            this.ClassName = name;
            this.ClassID = ecid.GetClassID(name);
            if (this.ClassID == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Both values are stored before the check, so a mismatched pair stays on the element while
        /// false is returned.
        /// </summary>
        protected bool SetClassNameAndID(string className, uint classID)
        {
            if (string.IsNullOrEmpty(className) || classID == 0)
            {
                return false;
            }
            this.ClassName = className;
            this.ClassID = classID;
            if (this.ClassID != ecid.GetClassID(className))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A missing class attribute in the XML counts as no conflict. Otherwise the names must
        /// match exactly, including case.
        /// </summary>
        protected bool CheckClassConflicts(XElement parentElem)
        {
            bool success = true;
            try
            {
                XAttribute attr = GetXAttribute(parentElem, 20002);
                if (attr == null)
                {
                    success = true;
                }
                else
                {
                    success = this.ClassName == attr.Value;
                }
            }
            catch (NullReferenceException)
            {
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// A version in the compact form yyyyMMddHHmmss is stored as yyyy-MM-dd, so 20130601120000
        /// becomes 2013-06-01. Any other text is stored unchanged, and the attribute is created if
        /// it is missing.
        /// </summary>
        protected bool FillVersionID(XElement parentElem)
        {
            bool success;
            try
            {
                XElement versionIDElem = GetXElement(parentElem, 1504);
                if (versionIDElem != null)
                {
                    string versionIDStr = versionIDElem.Value;
                    DateTime dt;
                    if (DateTime.TryParseExact(versionIDStr, "yyyyMMddHHmmss", DateTimeFormatInfo.CurrentInfo, DateTimeStyles.AssumeUniversal, out dt))
                    {
                        DateTime dt2 = dt.ToUniversalTime();
                        versionIDStr = dt.ToString("yyyy-MM-dd");
                    }
                    success = SetOrAddAttribute(1504, versionIDStr);
                }
                else
                {
                    success = false;
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        protected bool FillDbHandle(XElement parentElem)
        {
            bool success;
            try
            {
                XElement handleElem = GetXElement(parentElem, 1530);
                if (handleElem != null)
                {
                    // The handle element's text goes into attribute 1530, which is created when it
                    // is missing.
                    success = SetOrAddAttribute(1530, handleElem.Value);
                }
                else
                {
                    success = false;
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Reads the product_code element. First come its default values for 1505 and 1562, then
        /// one code per child whose local name is a known country or culture key, stored under that
        /// localization's ProductCodeAttributeId. Children with other names are ignored.
        /// </summary>
        protected bool FillProductCodes(XElement productCodeBaseParentElem)
        {
            bool success = true;
            try
            {
                XElement productCodeBaseElem = GetXElement(productCodeBaseParentElem, 20004);
                if (productCodeBaseElem == null)
                {
                    success = false;
                }
                else
                {
                    success &= !MandatoryAttributes.Contains(1505) | (SetOrAddAttribute<string>(productCodeBaseElem, typeof(XElement), 1505));
                    success &= !MandatoryAttributes.Contains(1562) | (SetOrAddAttribute<string>(productCodeBaseElem, typeof(XElement), 1562));
                    foreach (XElement productCodeElem in productCodeBaseElem.Elements())
                    {
                        string l_key = productCodeElem.Name.LocalName;
                        if (ElemNamesToLocalizations.ContainsKey(l_key))
                        {
                            short aid = ElemNamesToLocalizations[l_key].ProductCodeAttributeId;
                            success &= !MandatoryAttributes.Contains(aid) | SetOrAddAttribute(aid, productCodeElem.Value);
                        }
                    }
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }


        /// <summary>
        /// Same walk for descriptions. Each recognised child sets its description attribute and,
        /// when a LocalizedDescription with that id exists, its Description text. Localizations
        /// whose DescriptionAttributeId is not positive are skipped.
        /// </summary>
        protected bool FillDescriptions(XElement descriptionBaseParentElem)
        {
            bool success = true;
            try
            {
                XElement productCodeBaseElem = GetXElement(descriptionBaseParentElem, 20005);
                if (productCodeBaseElem == null)
                {
                    success = false;
                }
                else
                {
                    success &= !MandatoryAttributes.Contains(9597) | this.FillDefaultDescription(productCodeBaseElem);

                    foreach (XElement productCodeElem in productCodeBaseElem.Elements())
                    {
                        string l_key = productCodeElem.Name.LocalName;
                        if (ElemNamesToLocalizations.ContainsKey(l_key))
                        {
                            short aid = ElemNamesToLocalizations[l_key].DescriptionAttributeId;
                            if (aid > 0)
                            {
                                success &= !MandatoryAttributes.Contains(aid) | SetOrAddAttribute(aid, productCodeElem.Value);
                                LocalizedDescription desc = this.LocalizedDescriptions.FirstOrDefault(ld => ld.LanguageCodeShort == aid);
                                if (desc != null)
                                {
                                    desc.Description = productCodeElem.Value;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Reads the default description element (9597) into attribute 9552, then copies the same
        /// text into the LocalizedDescription with short code 9552. If there is no such
        /// description, First throws and the catch turns that into false.
        /// </summary>
        protected bool FillDefaultDescription(XElement descriptionBaseElem)
        {
            bool success;
            try
            {
                success = SetOrAddAttribute<string>(descriptionBaseElem, typeof(XElement), 9597, 9552);
                if (success)
                {
                    LocalizedDescription desc = this.LocalizedDescriptions.First(ld => ld.LanguageCodeShort == 9552);
                    if (desc != null)
                    {
                        desc.Description = GetXElement(descriptionBaseElem, 9597).Value;
                    }
                    else
                    {
                        success = false;
                    }

                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Extension point for subclasses. The base returns false, so Fill's description result
        /// then depends on FillDescriptions alone.
        /// </summary>
        protected virtual bool BackupFillDescription()
        {
            // this exist only for some producst need describe more descriptions
            return false;
        }

        /// <summary>
        /// Sorts MarketAreaWebLinks by code, then normalises the market_areas text: one trailing
        /// comma removed, spaces dropped, upper-cased. For example, " fi, se," becomes "FI,SE".
        /// Text shorter than 3 characters fails. A link is marked in use when its code occurs
        /// anywhere in the text. A missing element clears the stored value and returns false.
        /// </summary>
        protected bool FillMarketAreas(XElement parentElem)
        {
            bool success;

            try
            {
                this.MarketAreaWebLinks.Sort(
                    delegate (MarketAreaWebLink a1, MarketAreaWebLink a2)
                    {
                        return a1.MarketAreaCodeString.CompareTo(a2.MarketAreaCodeString);
                    }
                );

                XElement areasElem = GetXElement(parentElem, 1512);
                if (areasElem != null)
                {
                    string areas = areasElem.Value;
                    if (string.IsNullOrEmpty(areas))
                    {
                        return false;
                    }

                    if (areas[areas.Length - 1] == ',')
                    {
                        areas = areas.Substring(0, areas.Length - 1);
                    }
                    areas = areas.Replace(" ", string.Empty).ToUpper();
                    if (areas.Length < 3)
                    {
                        return false;
                    }

                    foreach (var webLink in MarketAreaWebLinks)
                    {
                        if (areas.Contains(webLink.MarketAreaCodeString))
                        { webLink.MarketAreaInUse = true; }
                    }

                    success = SetOrAddAttribute(1512, areas);
                    return success;
                }
                else
                {
                    ProductAttribute marketAreaCodes;
                    if (TryGetAttribute(1512, out marketAreaCodes))
                    {
                        marketAreaCodes.Clear();
                    }
                    return false;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Stores the default web link (8529), then one link per recognised child under its
        /// localization's WebLinkAttributeId. The text is also copied into the MarketAreaWebLink
        /// with that id.
        /// </summary>
        protected bool FillMarketAreaWebLinks(XElement marketAreaWebLinkBaseParentElem)
        {
            bool success = true;
            try
            {
                XElement marketAreaWebLinkBaseElem = GetXElement(marketAreaWebLinkBaseParentElem, 20006);
                if (marketAreaWebLinkBaseElem == null)
                {
                    success = false;
                }
                else
                {

                    success &= !MandatoryAttributes.Contains(8529) | this.SetOrAddAttribute<string>(marketAreaWebLinkBaseElem, typeof(XElement), 8529);
                    foreach (XElement productCodeElem in marketAreaWebLinkBaseElem.Elements())
                    {
                        string l_key = productCodeElem.Name.LocalName;
                        if (ElemNamesToLocalizations.ContainsKey(l_key))
                        {
                            short aid = ElemNamesToLocalizations[l_key].WebLinkAttributeId;
                            success &= !MandatoryAttributes.Contains(aid) | SetOrAddAttribute(aid, productCodeElem.Value);
                            MarketAreaWebLink weblink = this.MarketAreaWebLinks.FirstOrDefault(ld => ld.MarketAreaWeblinkShort == aid);
                            if (weblink != null)
                            {
                                weblink.WebLink = productCodeElem.Value;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        #endregion

        #region Dimension Data And Curves

        /// <summary>
        /// Parses the air device dimension element (1650). When no DN was given (d1 is 0), the size
        /// is taken from the Qmodel parameters in the same parent element before storing. The
        /// completion step's own result is not added to success.
        /// </summary>
        protected virtual bool FillAirDeviceDimensionData(XElement parentElem)
        {
            bool success = true;
            try
            {
                XElement addd = GetXElement(parentElem, 1650);
                if (addd == null)
                {
                    success = false;
                }
                else
                {
                    AirDeviceDimData data = ParseAirDeviceDimData(addd);
                    if (data.d1 == 0)
                    {
                        this.CompleteAirDeviceDimensionDataWithQmodelParams(data, parentElem);
                    }
                    success &= this.SetAttribute<object>(1650, data);
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// The function text is upper-cased and parsed as an enum member name, so an unknown name
        /// throws. DN and H are optional. A qvmin or dpmin of zero becomes 0.00001 unless ClassID
        /// is in the exempt list, while the maxima are kept as parsed after rounding.
        /// </summary>
        protected virtual AirDeviceDimData ParseAirDeviceDimData(XElement adddElem)
        {
            bool fixZeroDimDataValue = !FixZeroDimDataValuesForAllExceptTheseClasses.Contains(this.ClassID);

            AirDeviceDimData data = new AirDeviceDimData();

            string funcElemString = GetXElement(adddElem, 1101).Value.ToUpper();
            eaid.AirDeviceDimensionDataFunctionType func = (eaid.AirDeviceDimensionDataFunctionType)Enum.Parse(typeof(eaid.AirDeviceDimensionDataFunctionType), funcElemString);
            data.Fnc = (short)func;

            XElement DNelem = GetXElement(adddElem, 20113);
            if (DNelem != null)
            {
                data.d1 = short.Parse(DNelem.Value);
                XElement Helem = GetXElement(adddElem, 20114);
                if (Helem != null)
                {
                    data.d2 = short.Parse(Helem.Value);
                }
            }

            // The flow range is required: a missing element throws here, and the caller's catch
            // returns false.
            XElement qvminmax = GetXElement(adddElem, 20105);
            string qvminValue = GetXElement(qvminmax, 20106).Value;
            data.qvmin = CommonUtils.RoundForQpd(float.Parse(qvminValue));
            if (fixZeroDimDataValue && (data.qvmin == 0))
            {
                data.qvmin = 0.00001f;
            }
            data.qvmax = CommonUtils.RoundForQpd(float.Parse(GetXElement(qvminmax, 20107).Value));

            XElement dpminmax = GetXElement(adddElem, 1658);
            data.dpmin = CommonUtils.RoundForQpd(float.Parse(GetXElement(dpminmax, 20108).Value));
            if (fixZeroDimDataValue && (data.dpmin == 0))
            {
                data.dpmin = 0.00001f;
            }
            data.dpmax = CommonUtils.RoundForQpd(float.Parse(GetXElement(dpminmax, 20109).Value));

            return data;
        }


        /// <summary>
        /// Takes the qmodel_params text, parses it into upper-cased keys and hands it on. A missing
        /// or empty element gives false.
        /// </summary>
        protected bool CompleteAirDeviceDimensionDataWithQmodelParams(AirDeviceDimData addd, XElement parentElem)
        {
            bool success = true;
            try
            {
                XElement params10 = GetXElement(parentElem, 1507);
                if (addd == null || params10 == null || string.IsNullOrEmpty(params10.Value))
                {
                    success = false;
                }
                else
                {
                    Dictionary<string, string> qps = GetQmodelParamsDictionary(params10.Value);
                    success &= CompleteAirDeviceDimensionDataWithQmodelParams(addd, qps);
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// A round size from D or DI sets d1 and zeroes d2. Otherwise a complete B/H or BI/HI pair
        /// sets both sizes. Keys are upper-case because GetQmodelParamsDictionary upper-cases them,
        /// so "b=300;h=150" gives d1=300, d2=150. A B without H sets nothing. Success also needs d1
        /// &gt; 0.
        /// </summary>
        protected bool CompleteAirDeviceDimensionDataWithQmodelParams(AirDeviceDimData addd, Dictionary<string, string> qmodelParams)
        {
            bool success = true;
            try
            {
                success &= qmodelParams != null && qmodelParams.Count > 0;
                if (success)
                {
                    string value = null;
                    if ((qmodelParams.TryGetValue("D", out value) && !string.IsNullOrEmpty(value)) || 
                        (qmodelParams.TryGetValue("DI", out value) && !string.IsNullOrEmpty(value)))
                    {
                        addd.d1 = short.Parse(value);
                        addd.d2 = 0;
                    }
                    else
                    {
                        value = null;
                        string value2 = null;
                        if ((qmodelParams.TryGetValue("B", out value) && !string.IsNullOrEmpty(value) && 
                             qmodelParams.TryGetValue("H", out value2) && !string.IsNullOrEmpty(value2)) || 
                            (qmodelParams.TryGetValue("BI", out value) && !string.IsNullOrEmpty(value) && 
                             qmodelParams.TryGetValue("HI", out value2) && !string.IsNullOrEmpty(value2)))
                        {
                            addd.d1 = short.Parse(value);
                            addd.d2 = short.Parse(value2);
                        }
                        success &= addd.d2 > 0;
                    }
                    success &= addd.d1 > 0;
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// CN device data: function name, a required DN, and flow and pressure ranges, with the
        /// same zero rule and class exemption as ParseAirDeviceDimData. The object is stored in
        /// 1648 only if that attribute already exists.
        /// </summary>
        protected virtual bool FillCnDeviceDimensionData(XElement parentElem)
        {
            bool success = true;
            try
            {
                XElement cndd = GetXElement(parentElem, 1648);
                if (cndd == null)
                {
                    success = false;
                }
                else
                {
                    bool fixZeroDimDataValue = !FixZeroDimDataValuesForAllExceptTheseClasses.Contains(this.ClassID);

                    CnDeviceDimData data = new CnDeviceDimData();
                    string funcElemString = GetXElement(cndd, 1101).Value.ToUpper();
                    eaid.CnDeviceDimensionDataFunctionType funcString = (eaid.CnDeviceDimensionDataFunctionType)Enum.Parse(typeof(eaid.CnDeviceDimensionDataFunctionType), funcElemString);
                    data.Func = (short)funcString;
                    XElement DN = GetXElement(cndd, 20112);
                    data.DN = short.Parse(DN.Value);

                    XElement qvminmax = GetXElement(cndd, 20105);
                    string qvminValue = GetXElement(qvminmax, 20106).Value;
                    data.QvMin = CommonUtils.RoundForQpd(float.Parse(qvminValue));
                    if (fixZeroDimDataValue && data.QvMin == 0f)
                    {
                        data.QvMin = 0.00001f;
                    }
                    data.QvMax = CommonUtils.RoundForQpd(float.Parse(GetXElement(qvminmax, 20107).Value));

                    XElement dpminmax = GetXElement(cndd, 1658);
                    data.DpMin = CommonUtils.RoundForQpd(float.Parse(GetXElement(dpminmax, 20108).Value));
                    if (fixZeroDimDataValue && data.DpMin == 0f)
                    {
                        data.DpMin = 0.00001f;
                    }
                    data.DpMax = CommonUtils.RoundForQpd(float.Parse(GetXElement(dpminmax, 20109).Value));

                    success &= this.SetAttribute<object>(1648, data);
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// HN version of FillCnDeviceDimensionData, stored under 1649 with the same rules.
        /// </summary>
        protected virtual bool FillHnDeviceDimensionData(XElement parentElem)
        {
            bool success = true;
            try
            {
                XElement hndd = GetXElement(parentElem, 1649);
                if (hndd == null)
                {
                    success = false;
                }
                else
                {
                    bool fixZeroDimDataValue = !FixZeroDimDataValuesForAllExceptTheseClasses.Contains(this.ClassID);

                    HnDeviceDimData data = new HnDeviceDimData();
                    string funcElemString = GetXElement(hndd, 1101).Value.ToUpper();
                    eaid.HnDeviceDimensionDataFunctionType funcString = (eaid.HnDeviceDimensionDataFunctionType)Enum.Parse(typeof(eaid.HnDeviceDimensionDataFunctionType), funcElemString);
                    data.Func = (short)funcString;
                    XElement DN = GetXElement(hndd, 20112);
                    data.DN = short.Parse(DN.Value);

                    XElement qvminmax = GetXElement(hndd, 20105);
                    string qvminValue = GetXElement(qvminmax, 20106).Value;
                    data.QvMin = CommonUtils.RoundForQpd(float.Parse(qvminValue));
                    if (fixZeroDimDataValue && data.QvMin == 0f)
                    {
                        data.QvMin = 0.00001f;
                    }
                    data.QvMax = CommonUtils.RoundForQpd(float.Parse(GetXElement(qvminmax, 20107).Value));

                    XElement dpminmax = GetXElement(hndd, 1658);
                    data.DpMin = CommonUtils.RoundForQpd(float.Parse(GetXElement(dpminmax, 20108).Value));
                    if (fixZeroDimDataValue && data.DpMin == 0f)
                    {
                        data.DpMin = 0.00001f;
                    }
                    data.DpMax = CommonUtils.RoundForQpd(float.Parse(GetXElement(dpminmax, 20109).Value));

                    success &= this.SetAttribute<object>(1649, data);
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }


        /// <summary>
        /// Electrical connection data. connId is the lowest port id in 701–720 among all model
        /// ports, or 0 when there is none; ports 705 and 702 give 702. Phases parse as a short and
        /// the other values as rounded floats. A missing child throws, which gives false.
        /// </summary>
        protected bool FillElectConnDimensionData(XElement parentElem)
        {
            bool success = true;
            try
            {
                XElement ecdd = GetXElement(parentElem, 1694);
                if (ecdd == null)
                {
                    success = false;
                }
                else
                {
                    QpdElectConnDimData data = new QpdElectConnDimData();
                    data.connId = 0;
                    var acp = this.GetConnectionPortSizeList().FindAll(x => x.connectionpointID >= 701 && x.connectionpointID <= 720).OrderBy(x => x.connectionpointID).FirstOrDefault();
                    if (acp != null)
                    {
                        data.connId = acp.connectionpointID;
                    }

                    XElement phasesElem = GetXElement(ecdd, 20201);
                    data.phases = short.Parse(phasesElem.Value);

                    XElement voltageElem = GetXElement(ecdd, 20202);
                    data.voltage = CommonUtils.RoundForQpd(float.Parse(voltageElem.Value));

                    XElement powerElem = GetXElement(ecdd, 20203);
                    data.power = CommonUtils.RoundForQpd(float.Parse(powerElem.Value));

                    XElement currentElem = GetXElement(ecdd, 20204);
                    data.current = CommonUtils.RoundForQpd(float.Parse(currentElem.Value));

                    XElement cosPhiElem = GetXElement(ecdd, 20205);
                    data.cosPhi = CommonUtils.RoundForQpd(float.Parse(cosPhiElem.Value));

                    success &= this.SetAttribute<object>(1694, data);
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Builds port sizes from the XML instead of the model, numbering the nth element 301 + n
        /// in document order, so three entries get 301, 302 and 303. A port that fails to parse
        /// leaves null in the array and marks failure.
        /// </summary>
        [Obsolete]
        protected bool FillConnectionPortSizes(XElement parentElem)
        {
            bool success = true;
            try
            {
                XElement connectionPortSizesParent = GetXElement(parentElem, 1647);
                if (connectionPortSizesParent == null)
                {
                    success = false;
                }
                else
                {
                    List<XElement> connectionPorts = new List<XElement>();
                    connectionPorts = GetXElements(connectionPortSizesParent, 20180).ToList<XElement>(); //because automatic elements are firstly named 'DN' then 'DN_01', 'DN_02' and so on. This brakes proper order

                    int count = connectionPorts.Count;
                    CConnectionPortSizes[] cps = new CConnectionPortSizes[count];
                    for (int i = 0; i < count; i++)
                    {
                        short connId = (short)(301 + i);
                        CConnectionPortSizes cp = ParseConnectionPort(connectionPorts[i], connId);
                        cps[i] = cp;
                        success &= cp != null;
                    }
                    success &= this.SetAttribute<object[]>(1647, cps);
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }



        /// <summary>
        /// Model-based way to fill the port sizes. Any exception while loading the model or reading
        /// ports becomes false.
        /// </summary>
        protected bool FillConnectionPortSizesUsingQmodel()
        {
            bool success = true;
            try
            {
                this.UpdateConnectionPortSizes();
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }


        /// <summary>
        /// Runs only when a Qmodel id (1549) is set. The air-device size result counts only when
        /// 1650 is mandatory. An exception from the DN update counts only when 1648 or 1649 is
        /// mandatory.
        /// </summary>
        protected virtual bool FinishFillDimDatasUsingQmodel()
        {
            bool success = true;
            if (this.HasSupportedQmodel())
            {
                success &= !MandatoryAttributes.Contains(1650) | UpdateAirDeviceDimDataDimensionUsingQmodel();

                try
                {
                    this.UpdateDNForDeviceDimData();
                }
                catch (Exception)
                {
                    success &= (!MandatoryAttributes.Contains(1648) && !MandatoryAttributes.Contains(1649));
                }
            }
            return success;
        }

        /// <summary>
        /// Sets d1 and d2 from the ventilation ports 200–299 of the full port list, rounded to
        /// whole numbers. This happens only when at least one such port exists and all share the
        /// first port's b and h; two 250×0 ports give d1=250, d2=0. Any exception leaves false.
        /// </summary>
        public bool UpdateAirDeviceDimDataDimensionUsingQmodel()
        {
            bool success = false;
            try
            {
                ProductAttribute airDeviceDimensionDataAttr = null;
                if (this.TryGetAttribute(1650, out airDeviceDimensionDataAttr) && airDeviceDimensionDataAttr.IsValueSet)
                {
                    AirDeviceDimData addd = airDeviceDimensionDataAttr.GetValue<AirDeviceDimData>();
                    List<CConnectionPortSizes> connectionPortSizes = this.GetConnectionPortSizeList();
                    List<CConnectionPortSizes> ventilationPortSizes = connectionPortSizes.FindAll(x => x.connectionpointID > 199 && x.connectionpointID < 300);
                    if (ventilationPortSizes.Count > 0 && ventilationPortSizes.TrueForAll(x => x.b.Equals(ventilationPortSizes[0].b) && x.h.Equals(ventilationPortSizes[0].h)))
                    {
                        addd.d1 = (short)Math.Round(ventilationPortSizes[0].b);
                        addd.d2 = (short)Math.Round(ventilationPortSizes[0].h);
                        success = true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return success;
        }

        internal virtual bool HasSupportedQmodel()
        {
            ProductAttribute qmodelIdAttr;
            // True when attribute 1549 exists and holds a value; its content is not checked.
            return this.TryGetAttribute(1549, out qmodelIdAttr) && qmodelIdAttr.IsValueSet;
        }

        /// <summary>
        /// Returns true if the legacy Qmodel id is set and longer than three characters.
        /// </summary>
        /// <returns></returns>
        internal virtual bool HasPre2103Qmodel()
        {
            // The legacy id counts only when it is longer than three characters: "ABC" gives false
            // and "ABCD" gives true.
            ProductAttribute qmodelPre2013;
            this.TryGetAttribute(1525, out qmodelPre2013);
            if (qmodelPre2013 != null)
            {
                string qmodelPre2013Str = qmodelPre2013.GetValue<string>();
                if (string.IsNullOrEmpty(qmodelPre2013Str))
                {
                    return false;
                }

                if (qmodelPre2013Str.Length > 3)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same length rule as HasPre2103Qmodel, applied to the current Qmodel id 1549 instead of
        /// the legacy one.
        /// </summary>
        internal virtual bool IsQmodel2013Based()
        {
            ProductAttribute qmodelPre2013;
            this.TryGetAttribute(1549, out qmodelPre2013);
            if (qmodelPre2013 != null)
            {
                string qmodelPre2013Str = qmodelPre2013.GetValue<string>();
                if (string.IsNullOrEmpty(qmodelPre2013Str))
                {
                    return false;
                }

                if (qmodelPre2013Str.Length > 3)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Low-level parsing helpers
        /// <summary>
        /// Builds one port size from an element. b is required. An h child makes the port
        /// rectangular (shape 1); without it, h is 0 and shape is 0. Any parse failure returns
        /// null.
        /// </summary>
        protected CConnectionPortSizes ParseConnectionPort(XElement elem, short id)
        {
            CConnectionPortSizes cp = new CConnectionPortSizes();
            try
            {
                cp.connectionpointID = id;

                XElement bElem = GetXElement(elem, 20181);
                cp.b = CommonUtils.RoundForQpd(float.Parse(bElem.Value));

                XElement hElem = GetXElement(elem, 20182);
                if (hElem != null)
                {
                    cp.h = CommonUtils.RoundForQpd(float.Parse(hElem.Value));
                    cp.shape = 1;
                }
                else
                {
                    cp.h = 0;
                    cp.shape = 0;
                }
            }
            catch (Exception)
            {
                cp = null;
            }
            return cp;
        }

        /// <summary>
        /// Exactly one of the ADp curve set (1652) and the single Dp curve (1651) must be present,
        /// and the result is that one's fill result. Having both fails. Having neither fails,
        /// except for class 4474433 when its stored air device function is 130 or 30.
        /// </summary>
        protected virtual bool FillADpCurvesOrDpCurves(XElement parentElem)
        {
            XElement adpcsElem = GetXElement(parentElem, 1652);
            XElement dpcElem = GetXElement(parentElem, 1651);
            bool hasADpCurves = adpcsElem != null;
            bool hasDpCurve = dpcElem != null;


            bool successForADpCurves = false;
            bool successForDpCurve = false;

            if (hasADpCurves)
            {
                successForADpCurves = FillADpCurves(parentElem);
            }

            if (hasDpCurve)
            {
                successForDpCurve = FillDpCurve(parentElem);
            }

            if (hasADpCurves == hasDpCurve) // either has curves or then not
            {
                if (!hasADpCurves && this.ClassID == 4474433u)
                {
                    ProductAttribute activeDataDamperDimData;
                    if (this.TryGetAttribute(1650, out activeDataDamperDimData) && activeDataDamperDimData.IsValueSet)
                    {
                        int fnc = activeDataDamperDimData.GetValue<AirDeviceDimData>().Fnc;

                        if (fnc == 130 || fnc == 30)
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
            else if (hasADpCurves)
            {
                return successForADpCurves;
            }
            else
            {
                return successForDpCurve;
            }
        }


        /// <summary>
        /// Creates the 1652 attribute as an object[] of ADpCurves when it is missing. Each curve
        /// child (adjustment a, Dp, Qv) is parsed, and the curves are sorted and stored. A curve
        /// that fails to parse is left out and marks failure, but the others are still stored. If
        /// no curve parses at all, the result is false.
        /// </summary>
        protected bool FillADpCurves(XElement parentElem)
        {
            bool success = true;
            try
            {
                XElement adpcElem = GetXElement(parentElem, 1652);
                ProductAttribute adpcsAttr = null;
                bool exists = this.TryGetAttribute(eaid.GetMCName(1652), out adpcsAttr);
                if (!exists)
                {
                    this.AddAttribute(1652, typeof(object[]), eaid.GetMCName(1652), typeof(ADpCurves).Name);
                    exists = this.TryGetAttribute(eaid.GetMCName(1652), out adpcsAttr);
                }
                if (adpcElem == null || !exists || adpcsAttr == null)
                {
                    success = false;
                }
                else
                {
                    bool fixZeroCurveValues = FixZeroCurveValuesForTheseClasses.Contains(this.ClassID);

                    List<ADpCurves> adpcs = new List<ADpCurves>();
                    foreach (XElement adpcsElem in GetXElements(adpcElem, 20133))
                    {
                        try
                        {
                            ADpCurves adpc = new ADpCurves();
                            adpc.a = CommonUtils.RoundForQpd(float.Parse(GetXElement(adpcsElem, 20130).Value));
                            adpc.Dp = CommonUtils.RoundForQpd(float.Parse(GetXElement(adpcsElem, 20132).Value));
                            if (fixZeroCurveValues && adpc.Dp == 0)
                            {
                                adpc.Dp = 0.00001f;
                            }
                            adpc.Qv = CommonUtils.RoundForQpd(float.Parse(GetXElement(adpcsElem, 20131).Value));
                            if (fixZeroCurveValues && adpc.Qv == 0)
                            {
                                adpc.Qv = 0.00001f;
                            }
                            adpcs.Add(adpc);
                        }
                        catch (Exception)
                        {
                            success = false;
                        }
                    }

                    if (adpcs.Count > 0)
                    {
                        this.SortADpCurves(adpcs);
                        adpcsAttr.SetValue<object[]>(adpcs.ToArray());
                    }
                    else
                    {
                        success = false;
                    }
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Orders curves by a, then Qv. With two or more, the first two each get C = Dp / Qv^n, and
        /// both are evaluated at the second curve's Qv. Unless the first curve then gives the
        /// higher Dp, the order flips to descending a. For example, with n=2, (a=10, Dp=50, Qv=100)
        /// and (a=20, Dp=80, Qv=100) give 50 against 80, so a=20 comes first.
        /// </summary>
        protected void SortADpCurves(List<ADpCurves> adpcs)
        {
            adpcs.Sort(delegate (ADpCurves c1, ADpCurves c2)
            {
                int cmp = c1.a.CompareTo(c2.a);
                if (cmp == 0)
                {
                    cmp = c1.Qv.CompareTo(c2.Qv);
                }
                return cmp;
            });

            if (adpcs != null && adpcs.Count > 1)
            {
                float magicPressureCoefficient = DefaultQpdAirDpExponent;
                ProductAttribute airDpExponenteAttr;
                if (this.TryGetAttribute(eaid.GetMCName(1365), out airDpExponenteAttr) && airDpExponenteAttr.IsValueSet && airDpExponenteAttr.GetValue<float>() > 0)
                {
                    magicPressureCoefficient = airDpExponenteAttr.GetValue<float>();
                }

                //Correct dp by adjustment set the distance between Dp lines of fan speeds to be proportional to the difference in fan speeds
                double tempConstant1 = adpcs[0].Dp / Math.Pow(adpcs[0].Qv, magicPressureCoefficient);
                double tempConstant2 = adpcs[1].Dp / Math.Pow(adpcs[1].Qv, magicPressureCoefficient);
                double tempDpAtMax1 = tempConstant1 * Math.Pow(adpcs[1].Qv, magicPressureCoefficient);
                double tempDpAtMax2 = tempConstant2 * Math.Pow(adpcs[1].Qv, magicPressureCoefficient);
                if (!(tempDpAtMax1 > tempDpAtMax2))
                {
                    adpcs.Sort(delegate (ADpCurves c1, ADpCurves c2)
                    {
                        int cmp = c2.a.CompareTo(c1.a);
                        if (cmp == 0)
                        {
                            cmp = c1.Qv.CompareTo(c2.Qv);
                        }
                        return cmp;
                    });
                }
            }
        }



        /// <summary>
        /// Single Dp curve with Dp and Qv. Zeros become 0.00001 only for the classes in
        /// FixZeroCurveValuesForTheseClasses, and the curve is stored only if 1651 already exists.
        /// </summary>
        protected bool FillDpCurve(XElement parentElem)
        {
            bool success = true;
            try
            {
                XElement dpcElem = GetXElement(parentElem, 1651);
                if (dpcElem == null)
                {
                    success = false;
                }
                else
                {
                    bool fixZeroCurveValues = FixZeroCurveValuesForTheseClasses.Contains(this.ClassID);

                    DpCurve dpc = new DpCurve();
                    dpc.Dp = CommonUtils.RoundForQpd(float.Parse(GetXElement(dpcElem, 20132).Value));
                    if (fixZeroCurveValues && dpc.Dp == 0)
                    {
                        dpc.Dp = 0.00001f;
                    }
                    dpc.Qv = CommonUtils.RoundForQpd(float.Parse(GetXElement(dpcElem, 20131).Value));
                    if (fixZeroCurveValues && dpc.Qv == 0)
                    {
                        dpc.Qv = 0.00001f;
                    }
                    success &= this.SetAttribute<object>(1651, dpc);
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Same pattern as FillDpCurve, for the CN curve stored in 1632.
        /// </summary>
        protected bool FillCnCurve(XElement parentElem)
        {
            bool success = true;
            try
            {
                XElement cnElem = GetXElement(parentElem, 1632);
                if (cnElem == null)
                {
                    success = false;
                }
                else
                {
                    bool fixZeroCurveValues = FixZeroCurveValuesForTheseClasses.Contains(this.ClassID);

                    CnDpCurve dpc = new CnDpCurve();
                    dpc.Dp = CommonUtils.RoundForQpd(float.Parse(GetXElement(cnElem, 20132).Value));
                    if (fixZeroCurveValues && dpc.Dp == 0f)
                    {
                        dpc.Dp = 0.00001f;
                    }
                    dpc.Qv = CommonUtils.RoundForQpd(float.Parse(GetXElement(cnElem, 20131).Value));
                    if (fixZeroCurveValues && dpc.Qv == 0)
                    {
                        dpc.Qv = 0.00001f;
                    }
                    success &= this.SetAttribute<object>(1632, dpc);
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Same pattern as FillDpCurve, for the HN curve stored in 1631.
        /// </summary>
        protected bool FillHnCurve(XElement parentElem)
        {
            bool success = true;
            try
            {
                XElement hnElem = GetXElement(parentElem, 1631);
                if (hnElem == null)
                {
                    success = false;
                }
                else
                {
                    bool fixZeroCurveValues = FixZeroCurveValuesForTheseClasses.Contains(this.ClassID);

                    HnDpCurve dpc = new HnDpCurve();
                    dpc.Dp = CommonUtils.RoundForQpd(float.Parse(GetXElement(hnElem, 20132).Value));
                    if (fixZeroCurveValues && dpc.Dp == 0)
                    {
                        dpc.Dp = 0.00001f;
                    }
                    dpc.Qv = CommonUtils.RoundForQpd(float.Parse(GetXElement(hnElem, 20131).Value));
                    if (fixZeroCurveValues && dpc.Qv == 0)
                    {
                        dpc.Qv = 0.00001f;
                    }
                    success &= this.SetAttribute<object>(1631, dpc);
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Same pattern as FillDpCurve, for the WN curve stored in 1689.
        /// </summary>
        protected bool FillWnCurve(XElement parentElem)
        {
            bool success = true;
            try
            {
                XElement wnElem = GetXElement(parentElem, 1689);
                if (wnElem == null)
                {
                    success = false;
                }
                else
                {
                    bool fixZeroCurveValues = FixZeroCurveValuesForTheseClasses.Contains(this.ClassID);

                    WnDpCurve dpc = new WnDpCurve();
                    dpc.Dp = CommonUtils.RoundForQpd(float.Parse(GetXElement(wnElem, 20132).Value));
                    if (fixZeroCurveValues && dpc.Dp == 0)
                    {
                        dpc.Dp = 0.00001f;
                    }
                    dpc.Qv = CommonUtils.RoundForQpd(float.Parse(GetXElement(wnElem, 20131).Value));
                    if (fixZeroCurveValues && dpc.Qv == 0)
                    {
                        dpc.Qv = 0.00001f;
                    }
                    success &= this.SetAttribute<object>(1689, dpc);
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Exactly one of the single damping (1654) and the adjusted list (20120) must be present.
        /// When an ADp curve is already stored, a single damping becomes a one-entry adjusted list
        /// at the first curve's adjustment, so FillADpCurves must run first. Otherwise the single
        /// damping is stored as it is.
        /// </summary>
        protected bool FillSoundDamping(XElement parentElem)
        {
            bool success = true;
            try
            {
                XElement dlwElem = GetXElement(parentElem, 1654);
                XElement adlwsElem = GetXElement(parentElem, 20120);
                bool hasDLW = dlwElem != null;
                bool hasADLWs = adlwsElem != null;
                success = hasDLW != hasADLWs;
                if (hasDLW)
                {
                    float? adjustment = null;
                    ProductAttribute adpcsAttr;
                    this.TryGetAttribute(eaid.GetMCName(1652), out adpcsAttr);
                    if (adpcsAttr != null && adpcsAttr.IsValueSet)
                    {
                        ADpCurves[] adpcs = adpcsAttr.GetValue<ADpCurves[]>();
                        if (adpcs != null && adpcs.Length > 0)
                        {
                            adjustment = adpcs[0].a;
                        }
                    }
                    if (adjustment != null && !hasADLWs)
                    {
                        success &= this.FillADLWsUsingDLW(parentElem, adjustment.Value);
                    }
                    else
                    {
                        success &= this.FillDLW(parentElem);
                    }
                }
                if (hasADLWs)
                {
                    success &= this.FillADLWs(parentElem);
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }


        /// <summary>
        /// Each band must parse as a byte (0–255). A negative or out-of-range value makes TryParse
        /// fail and the result false, but the remaining bands are still parsed.
        /// </summary>
        protected bool FillDLW(XElement parentElem)
        {
            bool success = true;
            try
            {
                XElement dlwElem = GetXElement(parentElem, 1654);
                if (dlwElem == null)
                {
                    success = false;
                }
                else
                {
                    CdLw dlw = new CdLw();
                    success &= byte.TryParse(GetXElement(dlwElem, 20121).Value, out dlw.dLw63);
                    success &= byte.TryParse(GetXElement(dlwElem, 20122).Value, out dlw.dLw125);
                    success &= byte.TryParse(GetXElement(dlwElem, 20123).Value, out dlw.dLw250);
                    success &= byte.TryParse(GetXElement(dlwElem, 20124).Value, out dlw.dLw500);
                    success &= byte.TryParse(GetXElement(dlwElem, 20125).Value, out dlw.dLw1000);
                    success &= byte.TryParse(GetXElement(dlwElem, 20126).Value, out dlw.dLw2000);
                    success &= byte.TryParse(GetXElement(dlwElem, 20127).Value, out dlw.dLw4000);
                    success &= byte.TryParse(GetXElement(dlwElem, 20128).Value, out dlw.dLw8000);
                    GetXElement(dlwElem, 7605);
                    dlw.FixNegativeValuesToZero();
                    success &= this.SetAttribute<object>(1654, dlw);
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Parses every adjusted damping entry (adjustment plus eight bands) and stores the entries
        /// sorted by adjustment. byte.Parse throws on a bad band, so one bad entry fails the whole
        /// fill.
        /// </summary>
        protected bool FillADLWs(XElement parentElem)
        {
            bool success = true;
            try
            {
                XElement adlwsElem = GetXElement(parentElem, 20120);
                if (adlwsElem == null)
                {
                    success = false;
                }
                else
                {
                    List<CadLw> adlws = new List<CadLw>();
                    foreach (XElement adlwElem in GetXElements(adlwsElem, 1655))
                    {
                        CadLw adlw = new CadLw();
                        adlw.a = byte.Parse(GetXElement(adlwElem, 20129).Value);
                        adlw.dLw63 = byte.Parse(GetXElement(adlwElem, 20121).Value);
                        adlw.dLw125 = byte.Parse(GetXElement(adlwElem, 20122).Value);
                        adlw.dLw250 = byte.Parse(GetXElement(adlwElem, 20123).Value);
                        adlw.dLw500 = byte.Parse(GetXElement(adlwElem, 20124).Value);
                        adlw.dLw1000 = byte.Parse(GetXElement(adlwElem, 20125).Value);
                        adlw.dLw2000 = byte.Parse(GetXElement(adlwElem, 20126).Value);
                        adlw.dLw4000 = byte.Parse(GetXElement(adlwElem, 20127).Value);
                        adlw.dLw8000 = byte.Parse(GetXElement(adlwElem, 20128).Value);
                        adlw.FixNegativeValuesToZero();
                        GetXElement(adlwElem, 7605);
                        adlws.Add(adlw);
                    }
                    if (adlws.Count > 0)
                    {
                        adlws.Sort(delegate (CadLw adlw1, CadLw adlw2)
                        {
                            return adlw1.a.CompareTo(adlw2.a);
                        }
                        );
                        success &= this.SetAttribute<object[]>(1655, adlws.ToArray());
                    }
                    else
                    {
                        success = false;
                    }
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }




        /// <summary>
        /// Wraps the single damping into one adjusted entry at adjustment a and stores it under
        /// 1655 as a one-element array.
        /// </summary>
        protected bool FillADLWsUsingDLW(XElement parentElem, float a)
        {
            bool success = true;
            try
            {
                XElement dlwElem = GetXElement(parentElem, 1654);
                if (dlwElem == null)
                {
                    success = false;
                }
                else
                {
                    List<CadLw> adlws = new List<CadLw>();
                    CadLw adlw = new CadLw();
                    adlw.a = a;
                    adlw.dLw63 = byte.Parse(GetXElement(dlwElem, 20121).Value);
                    adlw.dLw125 = byte.Parse(GetXElement(dlwElem, 20122).Value);
                    adlw.dLw250 = byte.Parse(GetXElement(dlwElem, 20123).Value);
                    adlw.dLw500 = byte.Parse(GetXElement(dlwElem, 20124).Value);
                    adlw.dLw1000 = byte.Parse(GetXElement(dlwElem, 20125).Value);
                    adlw.dLw2000 = byte.Parse(GetXElement(dlwElem, 20126).Value);
                    adlw.dLw4000 = byte.Parse(GetXElement(dlwElem, 20127).Value);
                    adlw.dLw8000 = byte.Parse(GetXElement(dlwElem, 20128).Value);
                    adlw.FixNegativeValuesToZero();
                    GetXElement(dlwElem, 7605);
                    adlws.Add(adlw);
                    success &= this.SetAttribute<object[]>(1655, adlws.ToArray());
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Parses a Qv/Dp point. Zero values become 0.00001, and a missing or malformed child
        /// returns null instead of throwing.
        /// </summary>
        protected QvDpPoints ParseQvDpPoint(XElement qvDpPointElem)
        {
            try
            {
                if (qvDpPointElem == null)
                {
                    return null;
                }

                XElement qvElem = GetXElement(qvDpPointElem, 20105);
                XAttribute unitAttrsQv = GetXAttribute(qvElem, 20011);
                if (unitAttrsQv != null)
                {
                    string qvValue = unitAttrsQv.Value;
                }
                float qv = CommonUtils.RoundForQpd(float.Parse(qvElem.Value));
                if (qv == 0)
                {
                    qv = 0.00001f;
                }

                XElement Dp_Elem = GetXElement(qvDpPointElem, 20111);
                XAttribute unitAttrsDp = GetXAttribute(Dp_Elem, 20011);
                if (unitAttrsDp != null)
                {
                    string dpValue = unitAttrsDp.Value;
                }
                float dp = CommonUtils.RoundForQpd(float.Parse(Dp_Elem.Value));
                if (dp == 0)
                {
                    dp = 0.00001f;
                }

                QvDpPoints qvDpPoints = new QvDpPoints();
                qvDpPoints.Qv = qv;
                qvDpPoints.Dp = dp;
                return qvDpPoints;

            }
            catch (Exception)
            {
                return null;
            }
        }



        /// <summary>
        /// Parses a point with flow, pressure, an optional fan speed (0 when absent or not a
        /// number) and eight sound bands rounded to whole numbers. The adjustment is 0 when
        /// isAdjustable is false. Otherwise it comes from A, then from Vr, then from a value
        /// calculated from the air device data.
        /// </summary>
        protected QvDpLwPointsGeneral ParseQvDpLwPoint(XElement qvDpLwPointElem, bool? isAdjustable = null)
        {
            try
            {
                if (qvDpLwPointElem == null)
                {
                    return null;
                }

                XElement qvElem = GetXElement(qvDpLwPointElem, 20105);
                var unitAttrsQv = GetXAttribute(qvElem, 20011);
                if (unitAttrsQv != null)
                {
                    string qvValue = unitAttrsQv.Value;
                }
                float qv = CommonUtils.RoundForQpd(float.Parse(qvElem.Value));
                if (qv == 0)
                {
                    qv = 0.00001f;
                }

                XElement Dp_Elem = GetXElement(qvDpLwPointElem, 20111);
                var unitAttrsDp = GetXAttribute(Dp_Elem, 20011);
                if (unitAttrsDp != null)
                {
                    string dpValue = unitAttrsDp.Value;
                }
                float dp = CommonUtils.RoundForQpd(float.Parse(Dp_Elem.Value));
                if (dp == 0)
                {
                    dp = 0.00001f;
                }
                XElement fanspeed_Elem = GetXElement(qvDpLwPointElem, 7605);
                long fanSpeed = 0;
                if (fanspeed_Elem != null)
                {
                    long.TryParse(fanspeed_Elem.Value, out fanSpeed);
                }

                long Lw63 = (long)Math.Round(Double.Parse(GetXElement(qvDpLwPointElem, 20121).Value));
                long Lw125 = (long)Math.Round(Double.Parse(GetXElement(qvDpLwPointElem, 20122).Value));
                long Lw250 = (long)Math.Round(Double.Parse(GetXElement(qvDpLwPointElem, 20123).Value));
                long Lw500 = (long)Math.Round(Double.Parse(GetXElement(qvDpLwPointElem, 20124).Value));
                long Lw1000 = (long)Math.Round(Double.Parse(GetXElement(qvDpLwPointElem, 20125).Value));
                long Lw2000 = (long)Math.Round(Double.Parse(GetXElement(qvDpLwPointElem, 20126).Value));
                long Lw4000 = (long)Math.Round(Double.Parse(GetXElement(qvDpLwPointElem, 20127).Value));
                long Lw8000 = (long)Math.Round(Double.Parse(GetXElement(qvDpLwPointElem, 20128).Value));

                float? adjustment = null;
                bool dohas = !isAdjustable.HasValue || isAdjustable.Value;
                if (dohas)
                {
                    // <Adjustment A>
                    XElement A_Elem = GetXElement(qvDpLwPointElem, 20129);
                    if (A_Elem != null)
                    {
                        adjustment = CommonUtils.RoundForQpd(float.Parse(A_Elem.Value));

                    }
                    else
                    {
                        // <Vr></Vr>
                        XElement Vr_Elem = GetXElement(qvDpLwPointElem, 20110);

                        if (Vr_Elem != null)
                        {
                            var unitAttrsVr = GetXAttribute(Vr_Elem, 20011);
                            if (unitAttrsVr != null)
                            {
                                string vrValue = unitAttrsVr.Value;
                            }
                            else
                            {
                                string vrValue = string.Empty;
                            }
                            adjustment = CommonUtils.RoundForQpd(float.Parse(Vr_Elem.Value));
                        }
                    }
                }
                else
                {
                    adjustment = 0.0f;
                }

                // Qpd sometimes does not have Adjustment A/Vr in QvDpLwPoint element
                if (dohas && !adjustment.HasValue)
                {
                    ProductAttribute airDimensiondataAttr;
                    if (this.TryGetAttribute(eaid.GetMCName(1650), out airDimensiondataAttr))
                    {
                        AirDeviceDimData airDimensionData = airDimensiondataAttr.GetValue<AirDeviceDimData>();
                        if (airDimensionData != null)
                        {
                            // The value from GetAdjustmentsForQvDpLwPoints is rounded to a whole
                            // number before use.
                            adjustment = (float)Math.Round(CalculationUtils.GetAdjustmentsForQvDpLwPoints(this, qv, dp, airDimensionData.Fnc.IsTotal()));
                        }
                    }
                    if (!adjustment.HasValue)
                    {
                        if (isAdjustable.HasValue && isAdjustable.Value)
                        {
                            throw new NullReferenceException("Adjustment nor fan speed element was not found. Also failed to calculate the adjustment value.");
                        }
                        else
                        {
                            adjustment = 0f;
                        }
                    }
                }


                QvDpLwPointsGeneral qvDpLwPoints = new QvDpLwPointsGeneral(adjustment.Value, fanSpeed, qv, dp,
                    Lw63, Lw125, Lw250, Lw500, Lw1000, Lw2000, Lw4000, Lw8000);
                return qvDpLwPoints;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Fits Dp = C·Qv^n per fan speed. Points are grouped by FanSpeedAsFloat, C is the
        /// geometric mean of Dp/Qv^n within a group, and each point's Qv becomes (Dp/C)^(1/n). The
        /// curve whose a equals that fan speed gets its Qv recomputed the same way. With n=2,
        /// points (10, 100) and (20, 400) give C=1, and a curve with Dp 225 gets Qv 15.
        /// </summary>
        protected static bool FixQvDpLwPointsAndADpCurves(List<ADpCurves> curves, List<QvDpLwPointsGeneral> points, float exponent, bool addExtraSoundPoints = false)
        {
            bool success = curves != null && points != null && curves.Count > 0 && points.Count > 0 && exponent > 0;

            if (success)
            {
                try
                {

                    List<QvDpLwPointsGeneral> curvePoints = new List<QvDpLwPointsGeneral>();
                    float[] adjustments = points.ConvertAll(p => p.FanSpeedAsFloat).Distinct().ToArray();
                    for (int curveI = 0; curveI < adjustments.Length; curveI++)
                    {
                        float adjustment = adjustments[curveI];
                        curvePoints.Clear();
                        // Points are copied into curvePoints before any extra points are appended,
                        // so new points do not take part in the current fit.
                        curvePoints.AddRange(points.Where(p => p.FanSpeedAsFloat == adjustment));
                        float constant = CalculateConstant(curvePoints, exponent);
                        foreach (QvDpLwPointsGeneral curvePoint in curvePoints)
                        {
                            curvePoint.QvAsFloat = (float)Math.Pow(curvePoint.DpAsFloat / constant, 1 / exponent);
                        }
                        ADpCurves curve = curves.FirstOrDefault(c => c.a == adjustment);
                        // A fan speed with no curve whose a matches exactly stops the loop and
                        // makes the whole result false. Groups already processed keep their
                        // changed Qv values.
                        success = curve != null;
                        if (!success)
                        {
                            break;
                        }
                        curve.Qv = (float)Math.Pow(curve.Dp / constant, 1 / exponent);

                        // Extra sound points below the lowest Qv and above the highest are
                        // appended to points. The list is then re-sorted by fan speed and Qv.
                        if (addExtraSoundPoints)
                        {
                            // Get a new min point to both QvDpLwPoints list and to Curve
                            QvDpLwPointsGeneral minPoint = GetNewMinPoint(constant, exponent, curvePoints);
                            if (minPoint != null)
                            {
                                points.Add(minPoint);
                            }
                            QvDpLwPointsGeneral maxPoint = GetNewMaxPoint(constant, exponent, curvePoints);
                            points.Add(maxPoint);
                        }
                    }
                }
                catch (Exception)
                {
                    success = false;
                }
                if (addExtraSoundPoints)
                {
                    // Sort by adjustment and then by Qv value
                    List<QvDpLwPointsGeneral> sortedPoints = points.OrderBy(x => x.FanSpeedAsFloat).ThenBy(x => x.QvAsFloat).ToList();
                    points.Clear();
                    points.AddRange(sortedPoints);
                }
            }
            return success;
        }
        /// <summary>
        /// Constant from the stored ADp curve whose a lies within 0.1 of adjustment, or 0 when
        /// there is none.
        /// </summary>
        [Obsolete]
        private float CalculateConstant(float adjustment, float exponent)
        {
            {
                // make constant
                ProductAttribute adpcsAttr;
                this.TryGetAttribute(eaid.GetMCName(1652), out adpcsAttr);
                if (adpcsAttr != null)
                {
                    ADpCurves adpc = adpcsAttr.GetValue<ADpCurves[]>()?.ToList().FirstOrDefault(c => c.a > adjustment - 0.1f && c.a < adjustment + .1f);
                    if (adpc != null)
                    {
                        return (float)(adpc.Dp / Math.Pow(adpc.Qv, exponent));
                    }
                }
                return 0;
            }
        }
        /// <summary>
        /// Calculates the equation coefficient
        /// </summary>
        /// <param name="points"></param>
        /// <param name="exponent"></param>
        /// <returns></returns>
        /// 
        private static float CalculateConstant(List<QvDpLwPointsGeneral> points, float exponent)
        {
            // Averaging the log10 values gives the geometric mean of Dp/Qv^n: ratios 2 and 8 give
            // 10^((0.301 + 0.903) / 2) = 4.
            double sum = 0;
            foreach (QvDpLwPointsGeneral point in points)
            {
                sum += Math.Log10(point.DpAsFloat / Math.Pow(point.QvAsFloat, exponent));
            }
            return (float)Math.Pow(10, sum / (float)points.Count);
        }
        /// <summary>
        /// A new sound point with lowest value below min Qv and Dp and min Lws above 0
        /// </summary>
        /// <param name="constant">equation constant</param>
        /// <param name="exponent">equation exponent</param>
        /// <param name="curvePoints">Curve points of the curve to which the new point is calculated</param>
        /// <returns>A new min QvDpLwPoint or null</returns>
        protected static QvDpLwPointsGeneral GetNewMinPoint(float constant, float exponent, List<QvDpLwPointsGeneral> curvePoints)
        {
            // Starts from the lowest-Qv point and tries flows Q/2, 3Q/4, 7Q/8 and so on. Each try
            // lowers every band by 60·log10(Q/qv) dB and sets Dp from the curve. It stops at the
            // first flow where the bands stay above their floors, or after 100 tries. A result
            // closer than 0.1 to Q returns null. With Q=100 and all bands at least 20, the first
            // try stops at qv=50 with bands about 18.06 lower.
            if (curvePoints == null || curvePoints.Count == 0) { throw new ArgumentException("Invalid curve points. The curve needs to have at least one point"); }

            QvDpLwPointsGeneral curvePoint = curvePoints.First(p => p.QvAsFloat == (curvePoints.Min(p2 => p2.QvAsFloat)));

            int count = 0;
            float qv = 0;
            double level;

            QvDpLwPointsGeneral minPoint = curvePoint.Clone() as QvDpLwPointsGeneral;
            do
            {
                count++;
                qv = (qv + curvePoint.QvAsFloat) / 2;
                minPoint.QvAsFloat = qv;

                minPoint.DpAsFloat = (float)(constant * Math.Pow(minPoint.QvAsFloat, exponent));

                level = 60 * Math.Log10(curvePoint.QvAsFloat / minPoint.QvAsFloat);
                minPoint.Lw63 = (curvePoint.Lw63AsLong - level).ToString();
                minPoint.Lw125 = (curvePoint.Lw125AsLong - level).ToString();
                minPoint.Lw250 = (curvePoint.Lw250AsLong - level).ToString();
                minPoint.Lw500 = (curvePoint.Lw500AsLong - level).ToString();
                minPoint.Lw1000 = (curvePoint.Lw1000AsLong - level).ToString();
                minPoint.Lw2000 = (curvePoint.Lw2000AsLong - level).ToString();
                minPoint.Lw4000 = (curvePoint.Lw4000AsLong - level).ToString();
                minPoint.Lw8000 = (curvePoint.Lw8000AsLong - level).ToString();
            }
            while (count < 100 &&
                (level > 0 && (minPoint.Lw63AsLong < 0 || minPoint.Lw125AsLong <= 0 || minPoint.Lw250AsLong <= 0 || minPoint.Lw500AsLong <= 0 ||
                minPoint.Lw1000AsLong <= 0 || minPoint.Lw2000AsLong <= 0 || minPoint.Lw4000AsLong <= 0 || minPoint.Lw8000AsLong < 0)));
            if ((curvePoint.QvAsFloat - minPoint.QvAsFloat) < 0.1f)
            {
                return null;
            }
            return minPoint;
        }
        /// <summary>
        /// A new sound point with biggest value above max Qv and Dp
        /// </summary>
        /// <param name="constant">equation constant</param>
        /// <param name="exponent">equation exponent</param>
        /// <param name="curvePoints">Curve points of the curve to which the new point is calculated</param>
        /// <returns></returns>
        protected static QvDpLwPointsGeneral GetNewMaxPoint(float constant, float exponent, List<QvDpLwPointsGeneral> curvePoints)
        {
            // Extends the curve past its highest-Qv point by the factor 1 + 1/log10(10 + Q): Q=90
            // gives 1.5 and Qv 135, and Q=990 gives about 1.33. Dp follows the curve, and every
            // band rises by 60·log10 of the factor, about 10.6 dB for 1.5.
            if (curvePoints == null || curvePoints.Count == 0) { throw new ArgumentException("Invalid curve points. The curve needs to have at least one point"); }

            QvDpLwPointsGeneral curvePoint = curvePoints.First(p => p.QvAsFloat == (curvePoints.Max(p2 => p2.QvAsFloat)));
            QvDpLwPointsGeneral maxPoint = curvePoint.Clone() as QvDpLwPointsGeneral;
            float propotion = 1 + (10 / (float)Math.Log10(10 + maxPoint.QvAsFloat)) / 10;
            maxPoint.QvAsFloat *= propotion; //Multiply by a number that is more than one, but not too much(enough for q software to extrapolate the curve better)

            maxPoint.DpAsFloat = (float)(constant * Math.Pow(maxPoint.QvAsFloat, exponent));

            double levelToAdd = 60 * Math.Log10(maxPoint.QvAsFloat / curvePoint.QvAsFloat);
            maxPoint.Lw63 = (maxPoint.Lw63AsLong + levelToAdd).ToString();
            maxPoint.Lw125 = (maxPoint.Lw125AsLong + levelToAdd).ToString();
            maxPoint.Lw250 = (maxPoint.Lw250AsLong + levelToAdd).ToString();
            maxPoint.Lw500 = (maxPoint.Lw500AsLong + levelToAdd).ToString();
            maxPoint.Lw1000 = (maxPoint.Lw1000AsLong + levelToAdd).ToString();
            maxPoint.Lw2000 = (maxPoint.Lw2000AsLong + levelToAdd).ToString();
            maxPoint.Lw4000 = (maxPoint.Lw4000AsLong + levelToAdd).ToString();
            maxPoint.Lw8000 = (maxPoint.Lw8000AsLong + levelToAdd).ToString();

            return maxPoint;
        }
        /// <summary>
        /// Ensure that sound levels are above their minimum values
        /// </summary>
        /// <param name="points"></param>
        protected static void EnsureSoundLevelsAreAboveMinimum(List<QvDpLwPointsGeneral> points)
        {
            // Applies the single-point floor to each point in place. A null list throws
            // ArgumentNullException.
            if (points == null) { throw new ArgumentNullException("points"); }
            foreach (QvDpLwPointsGeneral point in points)
            {
                EnsureSoundLevelsAreAboveMinimum(point);
            }
        }
        /// <summary>
        /// Ensure that sound levels are above their minimum values
        /// </summary>
        /// <param name="point">A QvDpLwPoint</param>
        /// <returns></returns>
        protected static QvDpLwPointsGeneral EnsureSoundLevelsAreAboveMinimum(QvDpLwPointsGeneral point)
        {
            // Floors one point in place: Lw63 and Lw8000 at 0, the other six bands at 1. Values
            // already above the floors are left alone.
            if (point == null) { throw new ArgumentNullException("point"); }
            if (point.Lw63AsLong < 0) { point.Lw63 = "0"; }
            if (point.Lw125AsLong < 1) { point.Lw125 = "1"; }
            if (point.Lw250AsLong < 1) { point.Lw250 = "1"; }
            if (point.Lw500AsLong < 1) { point.Lw500 = "1"; }
            if (point.Lw1000AsLong < 1) { point.Lw1000 = "1"; }
            if (point.Lw2000AsLong < 1) { point.Lw2000 = "1"; }
            if (point.Lw4000AsLong < 1) { point.Lw4000 = "1"; }
            if (point.Lw8000AsLong < 0) { point.Lw8000 = "0"; }
            return point;
        }
        #endregion

        #region Misc

        /// <summary>
        /// Parses attribute 1507, or returns null rather than an empty map when the attribute is
        /// missing or unset.
        /// </summary>
        public Dictionary<string, string> GetQmodelParamsDictionary()
        {
            ProductAttribute qmodelParamsAttr;
            this.TryGetAttribute(eaid.GetMCName(1507), out qmodelParamsAttr);
            if (qmodelParamsAttr != null && qmodelParamsAttr.IsValueSet)
            {
                return GetQmodelParamsDictionary(qmodelParamsAttr.GetValue<string>());
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Splits "key=value;..." into a map with trimmed, upper-cased keys and trimmed values, so
        /// "b = 200;H=100;" gives B→200 and H→100. Input shorter than 3 characters gives an empty
        /// map. Pairs without exactly one '=' are skipped, and a key that repeats after
        /// upper-casing makes Add throw.
        /// </summary>
        public Dictionary<string, string> GetQmodelParamsDictionary(string qModelParams)
        {
            Dictionary<string, string> params10 = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(qModelParams) && qModelParams.Length >= 3)
            {
                if (qModelParams[qModelParams.Length - 1] == ';')
                {
                    qModelParams = qModelParams.Substring(0, qModelParams.Length - 1);
                }
                string[] pairs = qModelParams.Split(';');

                foreach (string pair in pairs)
                {
                    string[] keyValue = pair.Split('=');
                    if (keyValue.Length == 2)
                    {
                        params10.Add(keyValue[0].Trim().ToUpper(), keyValue[1].Trim());
                    }
                }
            }
            return params10;
        }

        #endregion

        /// <summary>
        /// Stores the Qmodel id element as the current id (1549) when its requirement attribute is
        /// at least 201306 or absent, and as the legacy id (1525) otherwise, creating the attribute
        /// when needed. A requirement that is not an integer marks failure, and because TryParse
        /// then leaves 0, the id is stored as legacy.
        /// </summary>
        protected bool FillQmodelID(XElement parentElem)
        {
            bool success = true;
            try
            {
                if (parentElem == null)
                {
                    success = false;
                }
                else
                {
                    XElement qmodelIDElem = GetXElement(parentElem, 1549);
                    if (qmodelIDElem == null)
                    {
                        qmodelIDElem = GetXElement(parentElem, 1525);
                    }
                    if (qmodelIDElem != null)
                    {
                        int version = 201306;
                        int toComp = version;
                        XAttribute reqAttr = GetXAttribute(qmodelIDElem, 20009);
                        if (reqAttr != null && !int.TryParse(reqAttr.Value, NumberStyles.Integer, null, out toComp))
                        {
                            success = false;
                        }
                        if (toComp >= version)
                        {
                            ProductAttribute qmodelParamsAttr;
                            if (!this.TryGetAttribute(eaid.GetMCName(1549), out qmodelParamsAttr))
                            {
                                this.AddAttribute(1549, typeof(string), eaid.GetMCName(1549), string.Empty);
                                this.TryGetAttribute(eaid.GetMCName(1549), out qmodelParamsAttr);
                            }
                            qmodelParamsAttr.SetValue(qmodelIDElem.Value);
                        }
                        else
                        {
                            ProductAttribute qmodelParamsAttr;
                            if (!this.TryGetAttribute(eaid.GetMCName(1525), out qmodelParamsAttr))
                            {
                                this.AddAttribute(1525, typeof(string), eaid.GetMCName(1525), string.Empty);
                                this.TryGetAttribute(eaid.GetMCName(1525), out qmodelParamsAttr);
                            }
                            qmodelParamsAttr.SetValue(qmodelIDElem.Value);
                        }
                    }
                    else
                    {
                        success = false;
                    }
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Normalises the parameters through GetQmodelParamsDictionary and FixQmodelParams and
        /// rebuilds them with upper-case keys and no trailing ';', so "b=200;cat=1;h=100;" becomes
        /// "B=200;H=100". One Dimension per pair is appended to the existing list, and the string
        /// is stored in 1507. An empty element changes nothing.
        /// </summary>
        protected bool FillQmodelParams(XElement parentElem)
        {
            bool success = true;
            try
            {
                XElement qmodelParamsElem = GetXElement(parentElem, 1507);
                if (qmodelParamsElem != null)
                {
                    string qmodelParamsElemValue = qmodelParamsElem.Value;
                    if (!string.IsNullOrEmpty(qmodelParamsElemValue))
                    {
                        Dictionary<string, string> qmodelParamsDictionary = this.GetQmodelParamsDictionary(qmodelParamsElemValue);
                        success = this.FixQmodelParams(ref qmodelParamsDictionary);

                        qmodelParamsElemValue = string.Empty;

                        bool first = true;
                        foreach (KeyValuePair<string, string> keyValue in qmodelParamsDictionary)
                        {
                            if (first)
                            {
                                first = false;
                            }
                            else
                            {
                                qmodelParamsElemValue += ";";
                            }
                            qmodelParamsElemValue += string.Format("{0}={1}", keyValue.Key, keyValue.Value);

                            if (Dimensions == null)
                            {
                                Dimensions = new List<Dimension>();
                            }

                            Dimensions.Add(new Dimension { Name = keyValue.Key, Value = keyValue.Value });
                        }

                        success &= this.SetOrAddAttribute(1507, qmodelParamsElemValue);
                    }
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Removes the parameters the stored string must not contain (only CAT in the base class).
        /// The result is false only when a removal fails.
        /// </summary>
        protected virtual bool FixQmodelParams(ref Dictionary<string, string> qmodelParamsDictionary)
        {
            bool success = true;
            List<string> mustNotIncludeParameters = new List<string> { "CAT" };
            foreach (string param in mustNotIncludeParameters)
            {
                if (qmodelParamsDictionary.ContainsKey(param))
                {
                    success &= qmodelParamsDictionary.Remove(param);
                }
            }
            return success;
        }
        #endregion

        #region Validate
        /// <summary>
        /// When the ids are mandatory, checks for a positive ClassID and a non-empty ClassName and
        /// ID. Every other mandatory attribute must then exist and hold a non-null value, and one
        /// whose Type is generic must contain at least one item. With the base lists, that loop
        /// covers 1504, 1505 and 1562.
        /// </summary>
        public virtual bool Validate()
        {
            if (this.MandatoryAttributes.Contains(20001) && this.ClassID <= 0)
            {
                return false;
            }
            if (this.MandatoryAttributes.Contains(20002) && string.IsNullOrEmpty(this.ClassName))
            {
                return false;
            }

            if (this.MandatoryAttributes.Contains(20003) && string.IsNullOrEmpty(this.ID))
            {
                return false;
            }

            // The ids with special validation are excluded here; the three checks above already
            // cover ClassID, ClassName and ID.
            IEnumerable<short> mandatoryAttributesToValidate = this.MandatoryAttributes.Where(ma => !this.MandatoryAttributesWithSpecialValidation.Exists(ma2 => ma == ma2));
            foreach (short mandatoryAttributeKey in mandatoryAttributesToValidate)
            {
                // Try get mandatory values
                ProductAttribute attrToValidate = null;
                string mcNameForAttributeToValidate = eaid.GetMCName(mandatoryAttributeKey);
                if (string.IsNullOrEmpty(mcNameForAttributeToValidate))
                {
                    return false;
                }
                this.TryGetAttribute(mcNameForAttributeToValidate, out attrToValidate);
                if (attrToValidate == null)
                {
                    return false;
                }
                object valueToValidate = attrToValidate.GetValue<object>();
                if (valueToValidate == null)
                {
                    return false;
                }
                // A generic-typed attribute must also hold at least one item.
                if (attrToValidate.Type.IsGenericType)
                {
                    IEnumerable<object> enumerableToValidate = (valueToValidate as System.Collections.IEnumerable)?.Cast<object>();
                    if (enumerableToValidate == null || enumerableToValidate.Count() == 0)
                    {
                        return false;
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Passes when either the legacy id (1525) or the current id (1549) is set, 1 to 29
        /// characters long and matches the pattern. Exceptions become false.
        /// </summary>
        public bool ValidateQmodelID()
        {
            bool success = true;
            try
            {
                ProductAttribute qmodelLegacy;
                this.TryGetAttribute(eaid.GetMCName(1525), out qmodelLegacy);
                ProductAttribute qmodelNew;
                this.TryGetAttribute(eaid.GetMCName(1549), out qmodelNew);
                string filter = "[0-9A-Z_]*";
                bool isQmodel1525 = (qmodelLegacy != null && qmodelLegacy.IsValueSet && Regex.IsMatch(qmodelLegacy.GetValue<string>(), filter));
                bool isQmodel1549 = (qmodelNew != null && qmodelNew.IsValueSet && Regex.IsMatch(qmodelNew.GetValue<string>(), filter));
                if (isQmodel1525)
                {
                    string qmodelLegacyValue = qmodelLegacy.GetValue<string>();
                    isQmodel1525 &= qmodelLegacyValue.Length > 0 && qmodelLegacyValue.Length < 30 && Regex.IsMatch(qmodelLegacyValue, filter);
                }
                if (isQmodel1549)
                {
                    string qmodelNewValue = qmodelNew.GetValue<string>();
                    isQmodel1549 &= qmodelNewValue.Length > 0 && qmodelNewValue.Length < 30 && Regex.IsMatch(qmodelNewValue, filter);
                }
                //Only check if there are no valid Qmodels. Allow both to be invalid, the products are just not available for Qmodel stuff.
                success &= (isQmodel1525 || isQmodel1549);
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }
        /// <summary>
        /// The default description (short code 9552) must exist and be non-empty. Any other
        /// description must be non-empty only when its code is mandatory.
        /// </summary>
        public bool ValidateDescriptions()
        {
            bool success = true;
            try
            {
                LocalizedDescription defaultDescription = this.LocalizedDescriptions.FirstOrDefault(ld => ld.LanguageCodeShort == 9552);
                success &= defaultDescription != null && !string.IsNullOrEmpty(defaultDescription.Description);
                foreach (var desc in this.LocalizedDescriptions)
                {
                    success &= !this.MandatoryAttributes.Contains(desc.LanguageCodeShort) || !string.IsNullOrEmpty(desc.Description);
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }
        #endregion

        #region Standard duct size

        private static int[] ductStandardSizesCircular;
        /// <summary>
        /// Circular standard sizes in ascending millimetres. GetClosestStandard depends on this
        /// ascending order.
        /// </summary>
        public static int[] DuctStandardSizesCircular
        {
            get
            {
                if (ductStandardSizesCircular == null)
                {
                    ductStandardSizesCircular = new int[] { 100, 125, 160, 200, 250, 315, 400, 500, 630, 800, 1000, 1250 };
                }
                return ductStandardSizesCircular;
            }
        }

        private static int[,] ductStandardSizesRectangular;
        /// <summary>
        /// Rectangular standards as (width, height) rows, sorted by width and then height. Each
        /// width appears once for every height allowed with it.
        /// </summary>
        protected static int[,] DuctStandardSizesRectangular
        {
            get
            {
                if (ductStandardSizesRectangular == null)
                {
                    ductStandardSizesRectangular = new int[,] {
                        { 200, 100 },
                        { 200, 150 },
                        { 200, 200 },
                        { 250, 100 },
                        { 250, 150 },
                        { 250, 200 },
                        { 250, 250 },
                        { 300, 100 },
                        { 300, 150 },
                        { 300, 200 },
                        { 300, 250 },
                        { 300, 300 },
                        { 400, 100 },
                        { 400, 150 },
                        { 400, 200 },
                        { 400, 250 },
                        { 400, 300 },
                        { 400, 400 },
                        { 500, 150 },
                        { 500, 200 },
                        { 500, 250 },
                        { 500, 300 },
                        { 500, 400 },
                        { 500, 500 },
                        { 600, 150 },
                        { 600, 200 },
                        { 600, 250 },
                        { 600, 300 },
                        { 600, 400 },
                        { 600, 500 },
                        { 600, 600 },
                        { 800, 200 },
                        { 800, 250 },
                        { 800, 300 },
                        { 800, 400 },
                        { 800, 500 },
                        { 800, 600 },
                        { 800, 800 },
                        { 1000, 250 },
                        { 1000, 300 },
                        { 1000, 400 },
                        { 1000, 500 },
                        { 1000, 600 },
                        { 1000, 800 },
                        { 1000, 1000 },
                        { 1200, 300 },
                        { 1200, 400 },
                        { 1200, 500 },
                        { 1200, 600 },
                        { 1200, 800 },
                        { 1200, 1000 },
                        { 1200, 1200 },
                        { 1400, 400 },
                        { 1400, 500 },
                        { 1400, 600 },
                        { 1400, 800 },
                        { 1400, 1000 },
                        { 1400, 1200 },
                        { 1600, 400 },
                        { 1600, 500 },
                        { 1600, 600 },
                        { 1600, 800 },
                        { 1600, 1000 },
                        { 1600, 1200 },
                        { 1800, 500 },
                        { 1800, 600 },
                        { 1800, 800 },
                        { 1800, 1000 },
                        { 1800, 1200 },
                        { 2000, 500 },
                        { 2000, 600 },
                        { 2000, 800 },
                        { 2000, 1000 },
                        { 2000, 1200 },
                    };
                }
                return ductStandardSizesRectangular;
            }
        }

        /// <summary>
        /// Get closest standard duct size.
        /// </summary>
        /// <param name="value">Value in millimeters.</param>
        /// <returns></returns>
        public static int GetClosestStandardCircular(int value)
        {
            return GetClosestStandard(value, DuctStandardSizesCircular);
        }
        /// <summary>
        /// Finds the first standard at or above value and picks the nearer of it and its
        /// predecessor; ties go up. On the circular table, 170 gives 160 and 180 gives 200 (20
        /// either way). Values below or above the table give its first or last entry, 100 or 1250.
        /// An empty array throws.
        /// </summary>
        private static int GetClosestStandard(int value, int[] standards)
        {
            int ix = 0;
            for (; ix < standards.Length; ix++)
            {
                if (value <= standards[ix]) { break; }
            }
            if (ix == 0) { return standards[0]; }
            else if (ix == standards.Length) { return standards[standards.Length - 1]; }
            else if (standards[ix] == value) { return value; }
            else if ((value - standards[ix - 1]) < (standards[ix] - value))
            { return standards[ix - 1]; }
            else { return standards[ix]; }
        }


        /// <summary>
        /// Get closest standard duct size.
        /// </summary>
        /// <param name="width">Width in millimeters.</param>
        /// <param name="height">Height in millimeters.</param>
        /// <returns></returns>
        public static int[] GetClosestStandardRectangular(int width, int height)
        {
            // Snaps the width to the nearest tabled width, then the height to the nearest height
            // allowed for that width. For example, 450×180 gives 500×200 (both are ties and round
            // up), and 1250×100 gives 1200×300.
            int length = DuctStandardSizesRectangular.GetLength(0);
            int[] standards = new int[length];

            for (int i = 0; i < length; i++)
            {
                standards[i] = DuctStandardSizesRectangular[i, 0];
            }

            int value = GetClosestStandard(width, standards);

            List<int> valids = new List<int>();

            for (int i = 0; i < length; i++)
            {
                if (DuctStandardSizesRectangular[i, 0] == value)
                {
                    valids.Add(DuctStandardSizesRectangular[i, 1]);
                }
            }

            int standardHeight = GetClosestStandard(height, valids.ToArray());

            return new int[] { value, standardHeight };
        }
        #endregion

        #region Custom Operations
        /// <summary>
        /// Reads the custom XML attribute (20300), splits it on ',' or ';' and parses each part as
        /// a CustomOperation name, ignoring case. Parts that fail to parse are stored as Unknown.
        /// Returns null for a null parent or when the attribute is absent.
        /// </summary>
        public eaid.CustomOperation[] GetCustomOperations(XElement parent)
        {
            if (parent == null)
            {
                return null;
            }
            else
            {
                bool success = true;
                string[] customs = GetXAttribute(parent, 20300)?.Value?.Split(',', ';');
                if (customs != null && customs.Length > 0)
                {
                    eaid.CustomOperation[] ops = new eaid.CustomOperation[customs.Length];
                    for (int i = 0; i < ops.Length; i++)
                    {
                        eaid.CustomOperation op;
                        if (success &= Enum.TryParse<eaid.CustomOperation>(customs[i], true, out op))
                        {
                            ops[i] = op;
                        }
                        else
                        {
                            ops[i] = eaid.CustomOperation.Unknown;
                        }
                    }
                    return ops;
                }
                return null;
            }
        }
        #endregion

        /// <summary>
        /// 
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        /// <exception cref="NullReferenceException">Thrown if either or both BaseElements are missing VersionID.</exception>
        /// <exception cref="FormatException">Thrown if either or both BaseElements have invalid versionID attribut</exception>
        public bool IsNewerThan(BaseElement other)
        {
            // Compares this element's version attribute (1504) with the other element's through
            // the string overload. Both elements must carry the attribute, since its value is read
            // directly.
            if (other == null)
            {
                throw new NullReferenceException("other is null.");
            }
            ProductAttribute otherVersionIDAttr = null;
            other.TryGetAttribute(eaid.GetMCName(1504), out otherVersionIDAttr);
            string otherVersionIDStr = otherVersionIDAttr.GetValue<string>();
            try
            {
                return IsNewerThan(otherVersionIDStr);
            }
            catch (FormatException ex)
            {
                throw ex;
            }
            catch (NullReferenceException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="otherVersionStr"></param>
        /// <returns></returns>
        /// <exception cref="NullReferenceException">Thrown if either or both of the Versions are null string</exception>
        /// <exception cref="FormatException">Thrown if either or both of the Versions have invalid versionID attribute</exception>
        public bool IsNewerThan(string otherVersionStr)
        {
            // An empty own version throws, and an empty other version against a non-empty own one
            // counts as newer. Both are compared as dates only when both parse and lie after
            // 2000-01-01 and before one day from now; otherwise they are compared as versions. So
            // "2013-06-01" against "2012-01-01" gives true, and "2.1" against "2.0.5" gives true.
            ProductAttribute thisVersionIDAttr = null;
            TryGetAttribute(eaid.GetMCName(1504), out thisVersionIDAttr);
            string thisVersionIDStr = thisVersionIDAttr.GetValue<string>();
            if (string.IsNullOrEmpty(thisVersionIDStr) || string.IsNullOrEmpty(otherVersionStr))
            {
                if (!string.IsNullOrEmpty(thisVersionIDStr))
                {
                    return true;
                }
                else
                {
                    throw new NullReferenceException("BaseElement is missing VersionID.");
                }
            }
            try
            {
                bool successForDateTime;
                DateTime thisDate = DateTime.MinValue;
                DateTime otherDate = DateTime.MinValue;
                try
                {
                    thisDate = ParseDateTime(thisVersionIDStr);
                    otherDate = ParseDateTime(otherVersionStr);
                    successForDateTime = true;
                }
                catch (Exception)
                {
                    successForDateTime = false;
                }
                if (successForDateTime)
                {
                    DateTime minimumDateTime = new DateTime(2000, 01, 01);
                    DateTime maximumDateTime = DateTime.Now;
                    maximumDateTime = maximumDateTime.AddDays(1);

                    //If test date is at least 2000-01-01 and at most 1 day from current date avoid checking other version id.
                    if (DateTime.Compare(minimumDateTime, thisDate) < 0 && DateTime.Compare(maximumDateTime, thisDate) > 0 &&
                        DateTime.Compare(minimumDateTime, otherDate) < 0 && DateTime.Compare(maximumDateTime, otherDate) > 0)
                    {
                        return DateTime.Compare(thisDate, otherDate) > 0 ? true : false;
                    }
                }
            }
            catch (FormatException ex)
            {
                throw ex;
            }
            try
            {
                Version thisVersion = ParseVersion(thisVersionIDStr);
                Version otherVersion = ParseVersion(otherVersionStr);
                return thisVersion.CompareTo(otherVersion) > 0 ? true : false;
            }
            catch (FormatException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Parse DateTime from Q formatted string.
        /// Supports strings formatted as yyyyMMddHHmmss, yyyy-MM-dd and yyyy-MM-dd HH:mm:ss 
        /// </summary>
        /// <param name="timeStr"></param>
        /// <returns></returns>
        /// <exception cref="FormatException">Thrown if string is of unrecognized format</exception>
        public static DateTime ParseDateTime(string timeStr)
        {
            // Only formats of matching length are tried, so "2013-06-01" (10 characters) is read
            // as yyyy-MM-dd and "20130601120000" (14) as yyyyMMddHHmmss. Any other length throws
            // FormatException.
            string[] possibleFormats = new string[] { "yyyyMMddHHmmss", "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss" };
            DateTime time = DateTime.MinValue;
            bool success = false;
            foreach (string format in possibleFormats.Where(p => p.Length == timeStr.Length))
            {
                success = DateTime.TryParseExact(timeStr, format, null, DateTimeStyles.AssumeUniversal, out time);
                if (success)
                {
                    break;
                }
            }
            if (!success)
            {
                throw new FormatException("Unrecognized format: " + timeStr);
            }
            return time;
        }

        /// <summary>
        /// Parses Version from string.
        /// </summary>
        /// <param name="versionStr"></param>
        /// <returns>Version</returns>
        /// <exception cref="FormatException">Thrown if versionStr is null, empty or of unrecognized format</exception>
        public static Version ParseVersion(string versionStr)
        {
            // Accepts dotted versions with up to three dots, with one other separator kind turned
            // into dots, and bare digit strings. Six or more digits read as a four-digit major, a
            // one- or two-digit minor and the rest as build; fewer digits are read one at a time.
            // So "1-2-3" gives 1.2.3, "201306" gives 2013.0.6, "2013101" gives 2013.10.1 and "123"
            // gives 1.2.3.
            if (string.IsNullOrEmpty(versionStr))
            {
                throw new FormatException("Version is is null or empty.");
            }

            char[] separators = new char[] { ',', ';', '/', '-', ' ', '|' };
            // A separator is replaced only when the text has no '.'. So "1.2-3" throws, and a
            // second separator kind found after the first has been replaced throws as well.
            foreach (char separator in separators)
            {
                if (versionStr.Contains(separator))
                {
                    if (!versionStr.Contains('.'))
                    {
                        versionStr = versionStr.Replace(separator, '.');
                    }
                    else
                    {
                        throw new FormatException("Version is unrecognizable format.");
                    }
                }
            }
            // Trailing dots are trimmed, so "1.2." becomes "1.2".
            while (versionStr[versionStr.Length - 1] == '.')
            {
                versionStr = versionStr.Remove(versionStr.Length - 1);
            }
            string cleanVersionStr = versionStr;
            char[] okAlways = new char[] { '.', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

            // Removing every character other than digits and '.' from a copy makes any other
            // character show up as a difference, which is rejected below, e.g. "1.2a".
            for (int i = 0; i < cleanVersionStr.Length; i++)
            {
                if (!okAlways.Contains(cleanVersionStr[i]))
                {
                    cleanVersionStr = cleanVersionStr.Remove(i, 1);
                    i--;
                }
            }
            if (versionStr != cleanVersionStr || string.IsNullOrEmpty(versionStr) || versionStr[0] == '.' || versionStr.Contains(".."))
            {
                throw new FormatException("Version is unrecognizable format.");
            }

            if (versionStr.Contains('.'))
            {
                int dots = versionStr.Count(c => c == '.');
                if (dots >= 0 && dots <= 3)
                {
                    return new Version(versionStr);
                }
                else
                {
                    throw new FormatException("Version is unrecognizable format.");
                }
            }
            else
            {
                if (versionStr.Length >= 6)
                {
                    try
                    {
                        int qswMajor = int.Parse(versionStr.Substring(0, 4));
                        int qswMinor = 0;
                        int qswBuild = 0;
                        char qswMinorFirst = versionStr[4];
                        // A minor starting with 0, or one from 10 to 12, takes two digits; any
                        // other minor takes one. So "2013121" reads minor 12 and build 1, and
                        // "2013131" reads minor 1 and build 31. A build that does not parse stays
                        // 0.
                        char[] valid = { '0', '1', '2' };
                        if (versionStr.Length >= 7)
                        {
                            if (qswMinorFirst == '0' || (qswMinorFirst == '1' && valid.Contains(versionStr[5])))
                            {
                                qswMinor = int.Parse(versionStr.Substring(4, 2));
                                int.TryParse(versionStr.Substring(6), out qswBuild);
                            }
                            else
                            {
                                qswMinor = int.Parse(versionStr.Substring(4, 1));
                                int.TryParse(versionStr.Substring(5), out qswBuild);
                            }
                        }
                        else
                        {
                            qswMinor = int.Parse(versionStr.Substring(4, 1));
                            int.TryParse(versionStr.Substring(5), out qswBuild);
                        }

                        Version v = new Version(qswMajor, qswMinor, qswBuild);
                        return v;
                    }
                    catch (Exception ex)
                    {
                        throw new FormatException("Version is unrecognizable format.", ex);
                    }
                }
                else
                {
                    try
                    {
                        int major = 0, minor = 0, patch = 0;
                        if (versionStr.Length >= 1)
                        {
                            major = int.Parse(versionStr.Substring(0, 1));
                        }
                        if (versionStr.Length >= 2)
                        {
                            minor = int.Parse(versionStr.Substring(1, 1));
                        }
                        if (versionStr.Length >= 3)
                        {
                            patch = int.Parse(versionStr.Substring(2));
                        }
                        return new Version(major, minor, patch);
                    }
                    catch (Exception ex)
                    {
                        throw new FormatException("Version is unrecognizable format.", ex);
                    }
                }
            }
        }


        #region XElement helpers
        protected XAttribute GetXAttribute(XElement parent, short key)
        {
            // Maps the id to its XML name first; an unmapped id throws KeyNotFoundException.
            return GetXAttribute(parent, AIDToElemNames[key]);
        }

        protected XAttribute GetXAttribute(XElement parent, string name)
        {
            // The namespaced attribute takes priority, and the plain name is the fallback.
            XAttribute prioritizedAttr = parent.Attribute(XName.Get(name, XmlNamespace));
            if (prioritizedAttr == null)
            {
                prioritizedAttr = parent.Attribute(name);
            }
            return prioritizedAttr;
        }

        protected XElement GetXElement(XElement parent, short key, bool caseSensitive = true)
        {
            return GetXElement(parent, AIDToElemNames[key], caseSensitive);
        }

        /// <summary>
        /// The case-sensitive lookup tries the namespaced name, then the plain one. The other mode
        /// returns the first child whose local name equals name, in any namespace.
        /// </summary>
        protected XElement GetXElement(XElement parent, string name, bool caseSensitive = true)
        {
            XElement elem;
            if (caseSensitive)
            {
                elem = parent.Element(XName.Get(name, XmlNamespace));
                if (elem == null)
                {
                    elem = parent.Element(name);
                }
            }
            else
            {
                elem = parent.Elements().FirstOrDefault(e => e.Name.LocalName == name);
            }
            return elem;
        }

        /// <summary>
        /// Get XElements by MC Attribute ID (aid).
        /// If the key is one of the keys found by partial name, find by partial name.
        /// Otherwise find by name.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="key"></param>
        /// <param name="caseSensitive"></param>
        /// <returns></returns>
        protected IEnumerable<XElement> GetXElements(XElement parent, short key, bool caseSensitive = true)
        {
            // Ids listed in GetByPartialName match every child whose local name contains the
            // mapped name, instead of only exact names.
            if (GetByPartialName.Contains(key))
            {
                return GetXElementsContaining(parent, AIDToElemNames[key], caseSensitive);
            }
            else
            {
                return GetXElements(parent, AIDToElemNames[key], caseSensitive);
            }
        }


        /// <summary>
        /// Returns a lazily evaluated sequence. When the namespaced query finds nothing, it falls
        /// back to local-name matching in any namespace, and the case-insensitive mode lower-cases
        /// both sides.
        /// </summary>
        protected IEnumerable<XElement> GetXElements(XElement parent, string name, bool caseSensitive = true)
        {
            IEnumerable<XElement> elems;
            if (caseSensitive)
            {
                elems = parent.Elements(XName.Get(name, XmlNamespace));
                if (elems == null || elems.Count() == 0)
                {
                    elems = parent.Elements().Where(e => e.Name.LocalName == name);
                }
            }
            else
            {
                name = name.ToLower();
                elems = parent.Elements(XName.Get(name, XmlNamespace));
                if (elems == null || elems.Count() == 0)
                {
                    elems = parent.Elements().Where(e => e.Name.LocalName.ToLower() == name);
                }
            }
            return elems;
        }

        /// <summary>
        /// Substring match on local names. The sequence is evaluated lazily, each time it is
        /// enumerated.
        /// </summary>
        protected IEnumerable<XElement> GetXElementsContaining(XElement parent, string partialName, bool caseSensitive = true)
        {
            IEnumerable<XElement> elems;
            if (caseSensitive)
            {
                elems = parent.Elements().Where(e => e.Name.LocalName.Contains(partialName));
            }
            else
            {
                elems = parent.Elements().Where(e => e.Name.LocalName.ToLower().Contains(partialName.ToLower()));
            }
            return elems;
        }

        #endregion
    }
}

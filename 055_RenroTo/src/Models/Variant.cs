/*
 * Variant models one product variant. It fills its attributes from XML through the base element,
 * and its type-specific attribute tables are built on first use, cached in static fields and
 * guarded by locks. After a read it refreshes Dimensions from Qmodel parameters and may make the
 * first variant the one that updates the product. Before a save it writes Dimensions back into
 * Qmodel parameters, and into the parent Product when this variant is flagged. Electrical data
 * lives in the qpdElectConnDimData attribute: Phase reads and writes its phases, and a port id is
 * looked up from the product's 3D model. Clone builds a variant from a factory template and copies
 * the selected attributes into it.
 */
using RenroTo.QbaseHandlers;
using RenroTo.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using RenroTo.Models.OverridedMagiQpd;
using static RenroTo.Models.OverridedMagiQpd.aid;
using System.Windows;
using System.Xml.Serialization;
using log4net;
using Qdraw;

namespace RenroTo.Models
{    
    /// <summary>
    /// Handles product variants XML data.
    /// </summary>
    public class Variant : BaseElement
    {
        public Variant()
        {
            // Dimensions starts as an empty list rather than null, because the update methods may
            // hand this list to the parent product.
            Dimensions = new List<Dimension>();
        }

        /// <summary>
        /// Separate lock objects let the two mandatory lists and the element-name map be built
        /// independently of each other.
        /// </summary>
        private static readonly object MandatoryAttributesLock = new object();
        private static readonly object MandatoryAttributesWithSpecialValidationLock = new object();
        /// <summary>
        /// Static, so one cached list serves every instance that reads MandatoryAttributes through
        /// this getter.
        /// </summary>
        private static List<short> mandatoryAttributesForTheType = null;
        // This functions returns list of short integer id's of those attributes that are mandatory and not found on product validation report.
        protected override List<short> MandatoryAttributes
        {
            get
            {
                lock (MandatoryAttributesLock)
                {
                    // The first caller inside the lock copies the base list, and later callers get
                    // the cached list.
                    if (mandatoryAttributesForTheType == null)
                    {
                        mandatoryAttributesForTheType = new List<short>(base.MandatoryAttributes);
                        mandatoryAttributesForTheType.AddRange(new short[] {
                        });
                        // An id is duplicated when its first and last positions differ. For
                        // example, in [3, 5, 3] the id 3 has positions 0 and 2, so the exception
                        // is thrown.
                        if (mandatoryAttributesForTheType.Exists(item => mandatoryAttributesForTheType.FindIndex(pred => pred == item) != mandatoryAttributesForTheType.FindLastIndex(pred => pred == item)))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesForTheType list!");
                        }
                        // These removals run after the duplicate check. List.Remove drops only the
                        // first match and does nothing when the id is absent.
                        mandatoryAttributesForTheType.Remove(1512); //Y18
                        // If attribute is in base class, but only for some products e.g. not mandatory
                        mandatoryAttributesForTheType.Remove(20005); // Normalizing
                    }
                }
                return mandatoryAttributesForTheType;
            }
        }

        /// <summary>
        /// This follows the same lazy, locked pattern as the mandatory list, but nothing is removed
        /// after the duplicate check.
        /// </summary>
        private static List<short> mandatoryAttributesWithSpecialValidationForTheType = null;
        // This functions returns list of short integer id's of those attributes that are mandatory and not found on product validation report.
        protected override List<short> MandatoryAttributesWithSpecialValidation
        {
            get
            {
                lock (MandatoryAttributesWithSpecialValidationLock)
                {
                    if (mandatoryAttributesWithSpecialValidationForTheType == null)
                    {
                        mandatoryAttributesWithSpecialValidationForTheType = new List<short>(base.MandatoryAttributesWithSpecialValidation);
                        mandatoryAttributesWithSpecialValidationForTheType.AddRange(new short[] {
                        });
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
        /// Maps attribute ids to XML element names. It is filled once from the base map plus the
        /// entry added in InitAIDToElemNames.
        /// </summary>
        private static Dictionary<short, string> aidToElemNamesForTheType = null;
        protected override Dictionary<short, string> AIDToElemNames
        {
            get
            {
                lock (AIDToElemNamesLock)
                {
                    lock (AIDToElemNamesLock)
                    {
                        if (aidToElemNamesForTheType == null)
                        {
                            aidToElemNamesForTheType = new Dictionary<short, string>();
                            InitAIDToElemNames();
                        }
                    }
                }
                return aidToElemNamesForTheType;
            }
        }

        /// <summary>
        /// Copies every base entry and then adds id 1527. Dictionary.Add throws if the base map
        /// already holds 1527.
        /// </summary>
        private void InitAIDToElemNames()
        {
            foreach (var aidToElemNameForSuperClass in base.AIDToElemNames)
            {
                aidToElemNamesForTheType.Add(aidToElemNameForSuperClass.Key, aidToElemNameForSuperClass.Value);
            }
            aidToElemNamesForTheType.Add(1527, "manufacturer_product_id"); // ProductCode
        }

        public float DuctOrPipeSize { get; set; }

        public bool HasElectricalConnection { get; set; }

        /// <summary>
        /// Marks which variant of a product pushes its Qmodel parameters to the product. The flag
        /// is stored as the byte 1 or 0 in McrUpdateQParams.
        /// </summary>
        public bool IsUpdateQmodelParamsToProduct
        {
            get
            {
                return Attributes["McrUpdateQParams"].GetValue<byte>() == (byte)1;
            }
            set
            {
                // Only true has an effect: this variant gets 1 and every sibling in the parent's
                // Variants gets 0, so at most one variant ends up flagged. Assigning false changes
                // nothing.
                if (value)
                {
                    Attributes["McrUpdateQParams"].SetValue<byte>(1);
                    var product = this.Parent as Product;
                    if (product != null)
                    {
                        foreach (var variant in product.Variants)
                        {
                            // Siblings are matched by ID, not by reference, so any list entry
                            // carrying this ID is set to 1.
                            if (variant.ID.Equals(this.ID))
                            {
                                variant.Attributes["McrUpdateQParams"].SetValue<byte>(1);
                                continue;
                            }
                            variant.Attributes["McrUpdateQParams"].SetValue<byte>(0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the phases stored in qpdElectConnDimData, or NotSet when no data object is
        /// stored.
        /// </summary>
        public ElectricalPhase Phase
        {
            get
            {
                var qpdElectConnDimData = Attributes["qpdElectConnDimData"].GetValue<object>() as QpdElectConnDimData;
                if (qpdElectConnDimData != null)
                {
                    return (ElectricalPhase)qpdElectConnDimData.phases;
                }
                else
                {
                    return ElectricalPhase.NotSet;
                }
            }
            set
            {
                var qpdElectConnDimData = Attributes["qpdElectConnDimData"].GetValue<object>() as QpdElectConnDimData;
                if (qpdElectConnDimData != null)
                {
                    qpdElectConnDimData.phases = (short)value;
                }
                else if (value != ElectricalPhase.NotSet)
                {
                    // A data object is created only for a real phase. The port lookup then fills
                    // in connId on the stored data.
                    qpdElectConnDimData = new QpdElectConnDimData { phases = (short)value };
                    Attributes["qpdElectConnDimData"].SetValue<object>(qpdElectConnDimData);
                    GetConnectionPortIdFromModelForQpdElectConnDimData();
                }
            }
        }

        /// <summary>
        /// Loads the 3D model named by the parent's qm2013_1493 attribute and scans its connection
        /// ports for id 701. It writes that id into qpdElectConnDimData.connId, creating the data
        /// object when none is stored. A closed database or a failed model load is reported as a
        /// fatal error through ErrorHandler and ends the method. A failed port read only adds a
        /// warning.
        /// </summary>
        public void GetConnectionPortIdFromModelForQpdElectConnDimData()
        {
            ProductAttribute attribute;
            (this.Parent as Product).TryGetAttribute(CommonUtils.GetName(new { qm2013_1493 }), out attribute);
            C3dGeometry geom = new C3dGeometry();
            CQmdConnectionPort[] connectionPorts = null;
            // With no model name, connectionPorts stays null and nothing below runs.
            var model = attribute?.GetValue<string>();
            if (!string.IsNullOrEmpty(model))
            {
                QbaseController iQbaseController = QbaseController.Current;
                if (iQbaseController == null)
                {
                    ErrorHandler errorHandler = new ErrorHandler();
                    errorHandler.AddFatalError(new PException("Database is not open."));
                    return;
                }

                MemoryStream ms = null;
                iQbaseController.Get3DGeometry(model, ref ms);

                if (!geom.setQModel(ref ms))
                {
                    ErrorHandler errorHandler = new ErrorHandler();
                    errorHandler.AddFatalError(new PException($"Setting Qmodel did not succeed"));
                    return;
                }

                if (!geom.getConnectionPorts(ref connectionPorts))
                {
                    ErrorHandler errorHandler = new ErrorHandler();
                    errorHandler.AddWarning("Connection ports are not available");
                }
            }
            // Only the first port with id 701 counts. This method sets HasElectricalConnection to
            // true but never clears it.
            if (connectionPorts != null && connectionPorts.Length > 0)
            {
                short electricalConnectionPortId = 0;
                foreach (var cp in connectionPorts)
                {
                    short connectionId = cp.connectionId();
                    if (connectionId == 701) // electrical connection
                    {
                        HasElectricalConnection = true;
                        electricalConnectionPortId = connectionId;
                        break;
                    }
                }
                // electricalConnectionPortId is either 0 or 701, so this branch runs only when
                // such a port was found.
                if (electricalConnectionPortId > 0)
                {
                    ProductAttribute attr;
                    // Writes to the qpdElectConnDimData attribute that Phase uses.
                    if (TryGetAttribute("qpdElectConnDimData", out attr))
                    {
                        var qpdElectConnDimData = attr.GetValue<object>() as QpdElectConnDimData;
                        if (qpdElectConnDimData != null)
                        {
                            qpdElectConnDimData.connId = electricalConnectionPortId;
                        }
                        else
                        {
                            qpdElectConnDimData = new QpdElectConnDimData { connId = electricalConnectionPortId };
                            attr.SetValue<object>(qpdElectConnDimData);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Removes the stored electrical data by setting the attribute value to null, after which
        /// Phase reports NotSet.
        /// </summary>
        public void ClearElectConnDimData()
        {
            var qpdElectConnDimData = Attributes["qpdElectConnDimData"].GetValue<object>() as QpdElectConnDimData;
            if (qpdElectConnDimData != null)
            {
                Attributes["qpdElectConnDimData"].SetValue<object>(null);
            }
        }

        /// <summary>
        /// Empty hook for subclasses to override.
        /// </summary>
        public virtual void ClassSpecificInitializationOfVariant()
        {
        }

        /// <summary>
        /// Refreshes Dimensions from Qmodel parameters first. Then, for an editable product where
        /// IsSModeTwo is true, it makes sure some variant owns the product update. If no variant is
        /// flagged and this is the first one, this variant is flagged and saved, and its Dimensions
        /// go to the product, which is updated and saved.
        /// </summary>
        public virtual void VariantUpdateAfterRead()
        {
            // update Dimensions list based on Qmodel
            UpdateDimensionsFromQmodelParams(true);
            var product = this.Parent as Product;
            if (product == null || !product.IsEditEnabled)
            {
                return;
            }
            if (product.IsSModeTwo())
            {
                if (product.Variants != null && product.Variants.Count > 0)
                {
                    var variantMcrUpdateQParams = false;
                    foreach (Variant variant in product.Variants)
                    {
                        if (variant.IsUpdateQmodelParamsToProduct)
                        {
                            variantMcrUpdateQParams = true;
                            break;
                        }
                    }
                    // The ID check lets only Variants[0] take the role, so running this for every
                    // variant flags at most one.
                    if (!variantMcrUpdateQParams && ID.Equals(product.Variants[0].ID))
                    {
                        IsUpdateQmodelParamsToProduct = true;
                        QbaseController iQbaseController = QbaseController.Current;
                        if (iQbaseController == null)
                        {
                            ErrorHandler errorHandler = new ErrorHandler();
                            errorHandler.AddFatalError(new PException("Database is not open."));
                            return;
                        }

                        // Order matters: the variant is saved with its new flag before the product
                        // takes its Dimensions and Qmodel parameters and is saved without further
                        // update.
                        iQbaseController.SaveVariant(this, false);
                        product.Dimensions = this.Dimensions;

                        product.UpdateQmodelParamsFromDimensions();
                        product.HandleExcludeApplication("");

                        iQbaseController.SaveProductWithoutUpdate(product, true);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of VariantUpdateAfterRead. Dimensions are written into this variant's Qmodel
        /// parameters first, so a flagged variant then passes the same Dimensions to the product.
        /// </summary>
        public virtual void VariantUpdateBeforeSave()
        {
            // update Qmodel parameters based on Dimensions list
            UpdateQmodelParamsFromDimensions();


            #region updating siblings
            if (this.IsUpdateQmodelParamsToProduct)
            {
                Product product;
                if ((product = this.Parent as Product) != null)
                {
                    product.Dimensions = this.Dimensions;
                    product.UpdateQmodelParamsFromDimensions();
                }
            }
            #endregion
            ProductAttribute attr1110;
            TryGetAttribute(CommonUtils.GetName(new { qm2013_1110 }), out attr1110);
            // The qm2013_1110 list value is cleared on every save whenever the attribute exists.
            if (attr1110 != null)
            {
                attr1110.SetValue<List<short>>(null);
            }

            ProductAttribute attr1562;
            TryGetAttribute(CommonUtils.GetName(new { ProductCodeALL }), out attr1562);
            if (attr1562 != null)
            {
                var productCodeAll = attr1562.GetValue<string>();
                // Trailing whitespace is stripped; a null value stays null.
                productCodeAll = productCodeAll?.TrimEnd();
                attr1562.SetValue(productCodeAll);
            }

            // Pipe connection info is rebuilt only for this one class id, and only when qpdDimData
            // exists.
            if (this.ClassID == 0x445848)
            {
                ProductAttribute attr;
                TryGetAttribute(CommonUtils.GetName(new { qpdDimData }), out attr);
                if (attr != null)
                {
                    UpdateQpdPipeConnectionInfo();
                }
            }
        }

        /// <summary>
        /// Copies this variant to a new variant object
        /// </summary>
        /// <typeparam name="T">Generic type of new variant</typeparam>
        /// <param name="selectedAttributes">(Optional) a list of attributes to be added to the new object.  If a list is not provided
        /// array includes all attributes of this variant</param>
        /// <param name="cloneClassID">(Optional) ClassID for the new variant.  Default is the existing variant ClassID</param>
        /// <param name="selectedDatasets">(Optional) a list of datasets to be added to the new object</param>
        /// <returns>New variant object</returns>
        public virtual Variant Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null,
            List<Dataset> selectedDatasets = null, bool updateAfterRead = true) where T : Variant, new()
        {
            // Datasets take priority over selectedAttributes. When neither is given, every
            // attribute of this variant is selected.
            if (selectedDatasets != null && selectedDatasets.Count > 0)
            {
                //Select attributes based on selected datasets
                selectedAttributes = GetAttributes(GetSelectedAttributesKeys(selectedDatasets));
            }
            else if (selectedAttributes == null)
            {
                selectedAttributes = Attributes;
            }

            var variantFactory = new VariantFactory();
            // A null cloneClassID falls back to this ClassID. The result below gets the same
            // ClassID as the template used.
            var newVariantClassId = cloneClassID.HasValue ? cloneClassID.GetValueOrDefault() : ClassID;
            var newAttributes = variantFactory.GetVariantTemplate(newVariantClassId, (Product)this.Parent).Attributes;


            // The loop walks this variant's attributes, so selected keys this variant lacks are
            // ignored. A key containing ProductCodeALL is always copied as a new string attribute,
            // even when not selected. Other selected attributes are copied through
            // CommonUtils.CloneObject, and unselected ones keep the template value.
            foreach (var attr in Attributes)
            {
                ProductAttribute newAttrValue;
                if (attr.Key.Contains("ProductCodeALL"))
                {
                    newAttrValue = new ProductAttribute { AttributeID = ProductCodeALL, AttributeName = CommonUtils.GetName(new { ProductCodeALL }) };
                    newAttrValue.SetValue((string)attr.Value.Value);
                }
                else if (selectedAttributes.ContainsKey(attr.Key))
                {
                    newAttrValue = CommonUtils.CloneObject(attr.Value);
                }
                else
                    continue;
                newAttributes[attr.Key] = newAttrValue;
            }

            // The new ID is the 32-character hex Guid in "N" format cut to its first 30
            // characters. Descriptions, web links and Parent are assigned from this variant.
            var result = new T()
            {
                Attributes = newAttributes,
                ID = Guid.NewGuid().ToString("N").Substring(0, 30),
                ClassID = newVariantClassId,
                LocalizedDescriptions = this.LocalizedDescriptions,
                MarketAreaWebLinks = this.MarketAreaWebLinks,
                Parent = this.Parent,
            };

            // Passing false skips VariantUpdateAfterRead, which may flag and save the clone as
            // that method describes.
            if (updateAfterRead)
            {
                result.VariantUpdateAfterRead();
            }

            return result;
        }

        #region FILLING_XML_DATA

        /// <summary>
        /// Both Qmodel checks defer to the parent, so Parent must be a Product.
        /// </summary>
        internal override bool HasSupportedQmodel()
        {
            return (this.Parent as Product).HasSupportedQmodel();
        }

        internal override bool IsQmodel2013Based()
        {
            return (this.Parent as Product).IsQmodel2013Based();
        }

        public override bool Fill(XElement variantInfo)
        {
            // Returns false without filling when either the element or Parent is null.
            if (variantInfo == null || Parent == null)
                return false;
            Product product = (Product)Parent;


            bool valid = base.Fill(variantInfo);

            // The bitwise | evaluates both sides, so the class name is always filled. When 20002
            // is not mandatory the outcome is ignored. When it is mandatory, this step succeeds if
            // the XML class name is read or the product's class name and id can be set.
            valid &= !MandatoryAttributes.Contains(20002) |
                (FillClassName(variantInfo) || product != null && SetClassNameAndID(product.ClassName, product.ClassID));



            // Mandatory Range Attributes:
            foreach (short attributeId in new List<short> { })
            {
                valid &= !MandatoryAttributes.Contains(attributeId) | SetAttribute(variantInfo, typeof(XElement), attributeId);
            }

            return valid;
        }
        #endregion FILLING_XML_DATA

        /// <summary>
        /// Basic data in Products grid: includes product name, part number, product type and manufacturer
        /// </summary>
        public override List<string> BasicAttributes
        {
            // A new list is built on each call: the base keys, then QModelParams, qm2013_1336 and
            // qm2013_1584, and qm2013_1523 only when this variant has that attribute.
            get
            {
                List<string> keys = new List<string>();
                base.BasicAttributes.ForEach(x => keys.Add(x));
                keys.Add("QModelParams");
                keys.Add(CommonUtils.GetName(new { qm2013_1336 }));
                keys.Add(CommonUtils.GetName(new { qm2013_1584 }));
                if (Attributes.ContainsKey(CommonUtils.GetName(new { qm2013_1523 }))) keys.Add(CommonUtils.GetName(new { qm2013_1523 }));
                return keys;
            }
        }


        /// <summary>
        /// Adds no checks beyond the base validation.
        /// </summary>
        public override bool Validate()
        {
            return base.Validate();
        }
    }
}

using RenroTo.QbaseHandlers;
using RenroTo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace RenroTo.Models
{
    [XmlInclude(typeof(Products.ElectricalProduct))]
    [XmlInclude(typeof(Products.FancoilProduct))]
    [XmlInclude(typeof(Products.ManifoldProduct))]
    [XmlInclude(typeof(Products.PumpProduct))]
    [XmlRoot(ElementName = "Product")]
    public class Product : BaseElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Product"/> class.
        /// </summary>
        public Product()
            : base()
        {
            Variants = new List<Variant>();
            isEditEnabled = true;
            isQmodelChanged = false;
        }

        /// <summary>
        /// Gets or sets the variants.
        /// </summary>
        /// <value>
        /// The variants.
        /// </value>
        public List<Variant> Variants { get; set; }

        /// <summary>
        /// UI product thumbnail path
        /// </summary>
        private string thumbnailImage = "../../Images/Ball.png";

        /// <summary>
        /// Gets or sets the 2D thumbnail path.
        /// </summary>
        /// <value>
        /// The path to the 2D thumbnail.
        /// </value>
        public string ThumbnailImage
        {
            get
            {
                return this.thumbnailImage;
            }

            set
            {
                this.thumbnailImage = value;
            }
        }

        /// <summary>
        /// Gets or sets the 2D thumbnail as BitmapImage.
        /// </summary>
        /// <value>
        /// The BitmapImage 2D thumbnail.
        /// </value>
        public BitmapImage ThumbnailImg { get; set; }

        /// <summary>
        /// Variable to check whether edit is enable/disable for 2013/Other user 
        /// </summary>
        private bool isEditEnabled;

        /// <summary>
        /// Gets or sets whether Edit is Enable or Not
        /// </summary>
        public bool IsEditEnabled
        {
            get
            {
                return this.isEditEnabled;
            }

            set
            {
                this.isEditEnabled = value;
            }
        }

        /// <summary>
        /// Variable to check whether Qmodel is changed or not
        /// </summary>
        private bool isQmodelChanged;

        /// <summary>
        /// Gets or sets true if Qmodel Changed.
        /// </summary>
        /// <value>
        /// <c>true</c> if Qmodel Changed; otherwise, <c>false</c>.
        /// </value>
        public bool IsQmodelChanged
        {
            get
            {
                return this.isQmodelChanged;
            }

            set
            {
                this.isQmodelChanged = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [admin rights].
        /// </summary>
        /// <value>
        /// <c>true</c> if [admin rights]; otherwise, <c>false</c>.
        /// </value>
        public bool IsAdminRights { get; set; }

        /// <summary>
        /// Gets the name of the RVT file.
        /// The RVT file is used in Revit to place products, in this case equipment families.
        /// </summary>
        /// <value>
        /// The name of the RVT file.
        /// </value>
        public string RvtFileName
        {
            get
            {
                ProductAttribute productAttribute;
                // A missing attribute or a null value reads as empty. The setter silently does
                // nothing when the attribute is missing.
                this.TryGetAttribute(CommonUtils.GetName(2503), out productAttribute);
                if (productAttribute != null && productAttribute.GetValue<string>() != null)
                {
                    return productAttribute.GetValue<string>();
                }

                return string.Empty;
            }
            set
            {
                ProductAttribute productAttribute;
                this.TryGetAttribute(CommonUtils.GetName(2503), out productAttribute);
                if (productAttribute != null)
                {
                    productAttribute.SetValue<string>(value);
                }
            }
        }

        /// <summary>
        /// Gets the exclude application
        /// </summary>
        /// <value>
        /// The exclude application string
        /// </value>
        public string ExcludeApplication
        {
            get
            {
                ProductAttribute productAttribute;
                if (this.TryGetAttribute(CommonUtils.GetName(1550), out productAttribute))
                {
                    return productAttribute.GetValue<string>();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets Dictionary which keys are Dataset type values (Quoting, Graphical, Models, MasterData) and
        /// value is list of corresponding attribute names taken from mandatory, required and optional attribute lists.
        /// </summary>
        public override Dictionary<Dataset, List<string>> AvailableDatasets
        {
            get
            {
                Dictionary<Dataset, List<string>> availableDatasetsExtended = new Dictionary<Dataset, List<string>>();
                // Base datasets are copied into a new dictionary each call. Adding LocalCodes or
                // Websites throws if the base already has those keys.
                base.AvailableDatasets.ForEach(x => availableDatasetsExtended.Add(x.Key, x.Value));
                availableDatasetsExtended.Add(Dataset.LocalCodes, this.LocalCodes);
                availableDatasetsExtended.Add(Dataset.Websites, this.Weblinks);
                return availableDatasetsExtended;
            }
        }

        public override List<string> BasicAttributes
        {
            get
            {
                List<string> names = new List<string>();
                base.BasicAttributes.ForEach(x => names.Add(x));
                names.Add("QmodelId_2013");
                names.Add("MarketArea");
                // Attribute 1523 is basic only when this product actually has it.
                if (Attributes.ContainsKey(CommonUtils.GetName(1523)))
                {
                    names.Add(CommonUtils.GetName(1523));
                }

                return names;
            }
        }

        public override List<string> ForcedAttributes
        {
            get
            {
                List<string> names = new List<string>();
                base.ForcedAttributes.ForEach(x => names.Add(x));
                return names;
            }
        }

        public override List<string> CopyMinimumAttributes
        {
            get
            {
                List<string> names = new List<string>();
                base.CopyMinimumAttributes.ForEach(x => names.Add(x));
                names.Add("SizingMode");
                return names;
            }
        }

        /// <summary>
        /// Gets the id of the product group to which the product belongs
        /// </summary>
        /// <value>
        /// The group id.
        /// </value>
        public long GroupId
        {
            get
            {
                ProductAttribute productAttribute;
                if (this.TryGetAttribute(CommonUtils.GetName(1200), out productAttribute))
                {
                    return productAttribute.GetValue<long>();
                }

                // A missing group attribute reads as group 0.
                return 0;
            }
        }

        /// <summary>
        /// Gets or sets the complete code structure for product.
        /// </summary>
        /// <value>The code structure.</value>
        public string CodeStruct
        {
            get
            {
                ProductAttribute productAttribute;
                if (this.TryGetAttribute("CodeStructALL", out productAttribute))
                {
                    return productAttribute.GetValue<string>();
                }

                return string.Empty;
            }

            set
            {
                ProductAttribute productAttribute;
                if (this.TryGetAttribute("CodeStructALL", out productAttribute))
                {
                    productAttribute.SetValue(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Ventua code structure.
        /// </summary>
        /// <value>The Ventua code structure.</value>
        public string McrCodeStruct
        {
            get
            {
                ProductAttribute productAttribute;
                if (this.TryGetAttribute("McrCodeStruct", out productAttribute))
                {
                    return productAttribute.GetValue<string>();
                }

                return string.Empty;
            }

            set
            {
                ProductAttribute productAttribute;
                // The getter reads McrCodeStruct by name, while the setter writes the attribute
                // named by ID 6500.
                if (this.TryGetAttribute(CommonUtils.GetName(6500), out productAttribute))
                {
                    productAttribute.SetValue(value);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the product is qmodel-less.
        /// </summary>
        /// <value>
        /// <c>true</c> if the product is qmodel-less; otherwise, <c>false</c>.
        /// </value>
        public bool IsQModellessProduct
        {
            get
            {
                // These classes are treated as qmodel-less. Keep this list in step with the
                // mode-99 cases in SetSizingMode and with the exclusions in
                // IsSizingModeConversion.
                switch (ClassID)
                {
                    case 6243408:
                    case 6242896:
                    case 5260880:
                    case 6244944:
                    case 6246224:
                    case 6246480:
                    case 6246992:
                    case 6247504:
                    case 6248528:
                    case 6243411:
                    case 6242899:
                    case 6244947:
                    case 6246483:
                    case 6246995:
                    case 6247507:
                    case 6248531:
                    case 6246227:
                    case 6245971:
                    case 6248787:
                    case 6245968:
                    case 6248784:
                    case 6242882:
                    case 6243394:
                    case 6246210:
                    case 6247234:
                    case 6244930:
                    case 6246978:
                    case 6247490:
                    case 6248514:
                    case 6248770:
                    case 6246466:
                    case 4346947:
                    case 5657667:
                    case 5788739:
                    case 5526595:
                    case 5395523:
                    case 4871235:
                    case 5461059:
                    case 5521987:
                    case 5522243:
                    case 6247491:
                    case 5526083:
                    case 5524035:
                    case 5526339:
                        return true;
                    default:
                        break;
                }

                return false;
            }
        }

        /// <summary>
        /// Sets the sizing mode of product.
        /// Converts qmodel based products to qmodel-less and vice versa.
        /// </summary>
        public void SetSizingMode()
        {
            Product product = this;

            ProductAttribute productAttribute;
            this.TryGetAttribute(CommonUtils.GetName(1150), out productAttribute);
            if (productAttribute != null)
            {
                switch (this.ClassID)
                {
                    case 3158321:
                    case 3158577:
                    case 3158579:
                    case 3158833:
                    case 3158835:
                    case 3159089:
                    case 3159091:
                    case 3159345:
                    case 3159347:
                    case 3159601:
                    case 3159603:
                    case 3159857:
                    case 3159859:
                    case 3160369:
                    case 3160371:
                    case 3225395:
                    case 3290931:
                    case 3356467:
                    case 3422003:
                    case 3485747:
                    case 3487027:
                    case 3487283:
                    case 3488049:
                    case 4342595:
                    case 4408129:
                    case 4408899:
                    case 4411976:
                    case 4474177:
                    case 4476737:
                    case 4477761:
                    case 5396040:
                    case 5461576:
                    case 5527126:
                    case 5591112:
                    case 5649224:
                    case 5654344:
                    case 5655895:
                    case 5724232:
                    case 5724243:
                    case 5784897:
                    case 5920328:
                    case 6248008:
                        // Each class ID maps to a fixed sizing mode. The classes set to 99 are the
                        // same ones IsQModellessProduct treats as qmodel-less. Nothing changes for
                        // class IDs not listed, or when the sizing mode attribute is missing.
                        productAttribute.SetValue((short)2);
                        break;
                    case 4342852:
                    case 4409160:
                    case 4478807:
                    case 4479048:
                    case 4607304:
                    case 5264215:
                    case 5457736:
                    case 5460808:
                    case 5591880:
                    case 5719635:
                    case 5721939:
                        productAttribute.SetValue((short)0);
                        break;
                    case 5522241:
                    case 5526342:
                        productAttribute.SetValue((short)2);
                        break;
                    case 4277825:
                        // This cast throws InvalidCastException if an object of this class ID is
                        // not a FanProduct.
                        if (((Products.FanProduct)product).FanUserDeviceType == Products.FanProduct.UserDeviceType.AHU)
                        {
                            productAttribute.SetValue((short)0);
                        }
                        else
                        {
                            productAttribute.SetValue((short)2);
                        }

                        break;
                    case 4477527:
                    case 5392456:
                        productAttribute.SetValue((short)5);
                        break;
                    case 4474433:
                    case 4610113:
                    case 5462081:
                    case 5724225:
                        productAttribute.SetValue((short)5);
                        break;
                    case 6243408:
                    case 6243411:
                        productAttribute.SetValue((short)15);
                        break;
                    case 5260880:
                    case 6242896:
                    case 6242899:
                    case 6244944:
                    case 6244947:
                    case 6245968:
                    case 6245971:
                    case 6246224:
                    case 6246227:
                    case 6246480:
                    case 6246483:
                    case 6246992:
                    case 6246995:
                    case 6247504:
                    case 6247507:
                    case 6248528:
                    case 6248531:
                    case 6248784:
                    case 6248787:
                        productAttribute.SetValue((short)99);
                        break;
                    case 6243394:
                        productAttribute.SetValue((short)5);
                        break;
                    case 6242882:
                    case 6244930:
                    case 6246210:
                    case 6246466:
                    case 6246978:
                    case 6247234:
                    case 6247490:
                    case 6248514:
                    case 6248770:
                        productAttribute.SetValue((short)99);
                        break;
                    case 4346947:
                    case 4871235:
                    case 5395523:
                    case 5521987:
                    case 5522243:
                    case 5524035:
                    case 5526083:
                    case 5526339:
                    case 5526595:
                    case 5657667:
                    case 5788739:
                    case 6247491:
                        productAttribute.SetValue((short)99);
                        break;
                    case 5461059:
                        productAttribute.SetValue((short)5);
                        break;
                }
            }
        }

        /// <summary>
        /// Updates the isEditEnabled property in accordance with the value of the model attribute.
        /// </summary>
        public void UpdateIsEditEnabled()
        {
            ProductAttribute productAttribute;
            this.TryGetAttribute(CommonUtils.GetName(1549), out productAttribute);
            // Only a missing-but-present model value, meaning null or empty, can disable editing.
            // A missing attribute or a set model value always leaves the product editable.
            if (productAttribute != null && (productAttribute.GetValue<string>() == null || productAttribute.GetValue<string>() == string.Empty))
            {
                if (!this.IsQModellessProduct)
                {
                    if (this.IsThirdPartyProduct())
                    {
                        // Third party products are editable, but don't have ExcludeApplications attribute
                        // because they don't have Qmodel geometry and have no 3D view.
                        this.IsEditEnabled = true;
                    }
                    else if (this.ClassID == 0x525648 && this.IsIntegratedValveProduct())
                    {
                        // Dummy Q-producs which are mandatory for integrated valve product are editable, but don't have ExcludeApplications attribute
                        // because they don't have Qmodel geometry and have no 3D View.
                        this.IsEditEnabled = true;
                    }
                    else
                    {
                        this.IsEditEnabled = false;
                    }
                }
                else
                {
                    // Qmodel-less products are editable.
                    this.IsEditEnabled = true;
                }
            }
            else
            {
                this.IsEditEnabled = true;
            }
        }

        /// <summary>
        /// Called after product is compiled and returned by ReadProduct
        /// </summary>
        public virtual void ProductUpdateAfterRead(uint classId, QbaseController qbaseController, bool isCreateMissingQmodelParams = true)
        {
            // Products already in sizing mode 2, and classes on the exclusion list, are left
            // untouched. Everything else is converted to mode 2 and may be saved.
            if (this.IsSizingModeConversion(classId))
            {
                this.ConvertToSizingMode2(classId, qbaseController);
            }
        }

        /// <summary>
        /// Called after product is compiled and before product save is called
        /// </summary>
        public virtual void ProductUpdateBeforeSave(bool updateVersion = true)
        {
            ProductAttribute productAttribute;
            if (updateVersion && TryGetAttribute(RenroTo.Utils.CommonUtils.GetName(1504), out productAttribute))
            {
                // The version attribute is stamped with today's date in ISO form, for example
                // 2024-03-07. Passing updateVersion false keeps the stored date.
                productAttribute.SetValue(DateTime.Today.ToString("yyyy-MM-dd"));
            }

            this.TryGetAttribute(CommonUtils.GetName(1562), out productAttribute);
            if (productAttribute != null)
            {
                string trimmedVal = productAttribute.GetValue<string>();
                // Only trailing whitespace is trimmed. A null value stays null.
                trimmedVal = trimmedVal?.TrimEnd();
                productAttribute.SetValue(trimmedVal);
            }

            // Mode-2 products keep Qmodel parameters on their variants, so the product-level
            // copies are cleared before saving.
            if (this.IsSModeTwo())
            {
                ClearAttributeSafe("QModelParams");
                ClearAttributeSafe("qmdMaterialProperties");
            }
        }

        /// <summary>
        /// Moves related values to the corresponding variant if needed.
        /// </summary>
        /// <param name="variant">The variant.</param>
        public virtual void MoveValuesToVariant(Variant variant)
        {
        }

        /// <summary>
        /// Called to set Qmodel paramters, if there are not imported from Qdraw when product/variant is created
        /// </summary>
        /// <param name="isCreatedByTemplate">indicates whether Qmodel params should be updated also for DB attributes or only for variants</param>
        /// <param name="qbaseController">Qbase controller to obtain 3d model parameters</param>
        public virtual void ProductSpecificInitializationOnCreate(bool isCreatedByTemplate, QbaseController qbaseController)
        {
        }

        /// <summary>
        /// Forcing the application type to 'exclude' to attribute value
        /// </summary>
        /// <param name="exclude">exclude application.</param>
        public virtual void HandleExcludeApplication(string exclude = "")
        {
            this.HandleExcludeApplication(exclude, true);
        }

        /// <summary>
        /// updates the ApplicationType attribute value.
        /// </summary>
        /// <param name="exclude">exclude application.</param>
        public virtual void HandleExcludeApplication(string exclude, bool removeCrv = true)
        {
            // Third party products, Integrated valve dummy Q-products, products without qmodel geometry don't have "ExcludeApplications" attribute, so in that case don't do anything,
            if (this.IsThirdPartyProduct() || !isEditEnabled)
            {
                return;
            }

            // For generic { no manufacturer } case exclude application updation required before read
            // to correctly create synergy parameters
            if (QbaseController.Current.Manufacturer == "Generic" || QbaseController.Current.Manufacturer == "Generic China" || QbaseController.Current.Manufacturer == "Standard")
            {
                exclude += ",CRV";
            }

            ProductAttribute productAttribute;
            this.TryGetAttribute(CommonUtils.GetName(1550), out productAttribute);

            if (productAttribute != null)
            {
                string excludeValue = productAttribute.GetValue<string>();

                if (excludeValue != null && !excludeValue.Equals(string.Empty))
                {
                    // Remove MCxx and MRV value, but not others
                    // MMV, MCR, MCS excldue value will not added
                    var excludeList = excludeValue.Split(',').ToList().Where(
                        x => !x.Equals("MC") && !x.Equals("MCE") && !x.Equals("MRV") && !x.StartsWith("MC1") && !x.StartsWith("MC2") && !x.StartsWith("MCE1") && !x.StartsWith("MCE2") && !x.StartsWith("MRV1") && !x.StartsWith("MRV2")).ToList();

                    // With the default empty exclude, Split returns a single empty entry. The
                    // result can then start with a comma, for example ",XYZ".
                    excludeList = exclude.Split(',').ToList().Union(excludeList).ToList();
                    exclude = string.Join(",", excludeList);
                }

                if (removeCrv)
                {
                    // Remove application type CRV for specific class always
                    ProductAttribute modelAttribute;
                    this.TryGetAttribute(CommonUtils.GetName(1549), out modelAttribute);

                    // CRV is removed only when a model is assigned. Products without a model keep
                    // the CRV that was passed in.
                    if (modelAttribute != null && modelAttribute.GetValue<string>() != null && modelAttribute.GetValue<string>() != string.Empty)
                    {
                        // For generic { no manufacturer } case value can be string.Empty at this moment, but it will be available after product read
                        if (QbaseController.Current.Manufacturer != "Generic" && QbaseController.Current.Manufacturer != "Generic China" && QbaseController.Current.Manufacturer != "Standard")
                        {
                            List<string> excludeListFinal = exclude.Split(',').ToList();

                            if (excludeListFinal.Contains("CRV"))
                            {
                                excludeListFinal.Remove("CRV");
                                exclude = string.Join(",", excludeListFinal);
                            }
                        }
                    }
                }

                // This overwrites the attribute even when the existing value was empty, in which
                // case the new exclude string is stored as given.
                productAttribute.SetValue(exclude);
            }
        }

        /// <summary>
        /// Takes the parameters that creates Qmodel from the model attribute and 
        /// stores their values to attribute qmodel with name id:v;id:v;.. where
        /// id is the id of the parameter and v is the value of that parameter.
        /// </summary>
        public void SetQModelParams(Variant variant)
        {
            ProductAttribute productAttribute;
            this.TryGetAttribute(CommonUtils.GetName(1549), out productAttribute);
            if (productAttribute != null)
            {
                Qdraw.CQmdParameter[] qmodelParameters = GetQmodelParamsFromModel(productAttribute);
                if (qmodelParameters != null && qmodelParameters.Length > 0)
                {
                    ProductAttribute qmodelParametersAttribute = this.QmodelParamsFromArrayToAttribute(qmodelParameters);
                    // Where the parameters go depends on the sizing mode. Any mode other than 2
                    // stores them on the product. Mode 2 stores them on the given variant, or on
                    // every variant when the variant is null.
                    if (this.IsNotSModeTwo())
                    {
                        this.SetAttribute<string>(Utils.CommonUtils.GetName(1507), qmodelParametersAttribute);
                    }
                    else
                    {
                        List<Variant> selectedVariants = new List<Variant>();
                        if (variant != null)
                        {
                            selectedVariants.Add(variant);
                        }
                        else
                        {
                            selectedVariants.AddRange(Variants);
                        }

                        selectedVariants.ForEach(vari => vari.SetAttribute<string>(Utils.CommonUtils.GetName(1507), qmodelParametersAttribute));
                    }
                }
            }
        }

        /// <summary>
        /// Updates the connection port sizes from the model for variants by its class.
        /// </summary>
        public void UpdateConnectionPortSizesByClass(List<uint> allowedClassIDs)
        {
            foreach (Variant variant in this.Variants)
            {
                if (allowedClassIDs.Contains(this.ClassID))
                {
                    variant.UpdateConnectionPortSizes();
                }
            }
        }

        /// <summary>
        /// Update the QPD pipe connection info for variants using CQmdSizeRange.
        /// </summary>
        public void UpdateQpdPipeConnectionInfoByClass(List<uint> allowedClassIDs)
        {
            foreach (Variant variant in this.Variants)
            {
                if (allowedClassIDs.Contains(this.ClassID))
                {
                    variant.UpdateQpdPipeConnectionInfo();
                }
            }
        }

        public void UpdateQmodelParametersFromQModel()
        {
            ProductAttribute productAttribute;
            this.TryGetAttribute(CommonUtils.GetName(1549), out productAttribute);
            if (productAttribute != null)
            {
                Qdraw.CQmdParameter[] qmodelParameters = GetQmodelParamsFromModel(productAttribute);
                if (qmodelParameters != null && qmodelParameters.Length > 0)
                {
                    // One attribute instance is reused for every variant and for the product. Each
                    // SetValue overwrites the earlier string, so this depends on SetAttribute
                    // copying the value.
                    ProductAttribute qmodelParametersAttribute = new ProductAttribute { Type = typeof(string) };
                    string qmdpar;
                    foreach (var variant in Variants)
                    {
                        qmdpar = string.Empty;
                        List<Dimension> variantDims = variant.Dimensions;
                        foreach (var qmodelParameter in qmodelParameters)
                        {
                            string qmodelParamKey = qmodelParameter.id;
                            string qmodelParamValue = qmodelParameter.value;

                            // In modes 3, 4 and 5 the duct size parameters are left out. In mode 4
                            // that is D; in the others it is B and H. This is because those sizes
                            // come from the dimensions, not from the model.
                            var isDimension = ((qmodelParamKey.Equals("B") || qmodelParamKey.Equals("H")) && !IsSizingMode4()) || (qmodelParamKey.Equals("D") && IsSizingMode4());
                            if (IsSizingMode3Or4Or5() && isDimension)
                            {
                                continue;
                            }

                            foreach (Dimension dim in variantDims)
                            {
                                // A dimension with the same name overrides the model default. If
                                // more than one matches, the last one wins. For example, model
                                // B=100 with dimension B=200 gives "B=200;".
                                if (dim.Name.Equals(qmodelParamKey))
                                {
                                    qmodelParamValue = dim.Value;
                                }
                            }

                            qmdpar = qmdpar + qmodelParamKey + "=" + qmodelParamValue + ";";
                        }

                        qmodelParametersAttribute.SetValue(qmdpar);
                        variant.SetAttribute<string>(Utils.CommonUtils.GetName(1507), qmodelParametersAttribute);
                    }

                    if (this.IsNotSModeTwo() && Dimensions != null)
                    {
                        qmdpar = string.Empty;
                        foreach (var qmodelParameter in qmodelParameters)
                        {
                            string qmodelParamKey = qmodelParameter.id;
                            string qmodelParamValue = qmodelParameter.value;

                            bool isDimension = ((qmodelParamKey.Equals("B") || qmodelParamKey.Equals("H")) && !IsSizingMode4()) || (qmodelParamKey.Equals("D") && IsSizingMode4());
                            if (IsSizingMode3Or4Or5() && isDimension)
                            {
                                continue;
                            }

                            foreach (Dimension dim in this.Dimensions)
                            {
                                if (dim.Name.Equals(qmodelParamKey))
                                {
                                    qmodelParamValue = dim.Value;
                                }
                            }

                            qmdpar = qmdpar + qmodelParamKey + "=" + qmodelParamValue + ";";
                        }

                        qmodelParametersAttribute.SetValue(qmdpar);
                        this.SetAttribute<string>(Utils.CommonUtils.GetName(1507), qmodelParametersAttribute);
                    }
                }
            }
        }

        /// <summary>
        /// Additional Validation
        /// SModeNew = 3 or 4 or 5
        /// SModeOld = 0 or 1 or 2
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is not sizing mode2]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsNotSModeTwo()
        {
            bool sizingModeIsNotTwo = false;
            ProductAttribute productAttribute;
            this.TryGetAttribute(CommonUtils.GetName(1150), out productAttribute);
            // A missing sizing mode attribute gives false here and also false from IsSModeTwo, so
            // the two are not exact opposites.
            if (productAttribute != null && productAttribute.GetValue<short>() != 2)
            {
                sizingModeIsNotTwo = true;
            }

            return sizingModeIsNotTwo;
        }

        public bool IsSModeTwo()
        {
            bool sizingModeIsTwo = false;
            ProductAttribute productAttribute;
            this.TryGetAttribute(CommonUtils.GetName(1150), out productAttribute);
            if (productAttribute?.GetValue<short>() == 2)
            {
                sizingModeIsTwo = true;
            }

            return sizingModeIsTwo;
        }

        public bool IsSModeOne()
        {
            bool sizingModeIsOne = false;
            ProductAttribute productAttribute;
            this.TryGetAttribute(CommonUtils.GetName(1150), out productAttribute);
            if (productAttribute?.GetValue<short>() == 1)
            {
                sizingModeIsOne = true;
            }

            return sizingModeIsOne;
        }

        public bool IsSizingModeZero()
        {
            bool sizingModeIsZero = false;
            ProductAttribute productAttribute;
            this.TryGetAttribute(CommonUtils.GetName(1150), out productAttribute);
            if (productAttribute?.GetValue<short>() == 0)
            {
                sizingModeIsZero = true;
            }

            return sizingModeIsZero;
        }

        public bool IsSizingMode3Or4Or5()
        {
            bool sizingModeIsThreeOrFourOrFive = false;
            ProductAttribute productAttribute;
            this.TryGetAttribute(CommonUtils.GetName(1150), out productAttribute);
            if (productAttribute != null)
            {
                if (productAttribute.GetValue<short>() == 3 || productAttribute.GetValue<short>() == 4 || productAttribute.GetValue<short>() == 5)
                {
                    sizingModeIsThreeOrFourOrFive = true;
                }
            }

            return sizingModeIsThreeOrFourOrFive;
        }

        public bool IsSizingMode5()
        {
            ProductAttribute productAttribute;
            this.TryGetAttribute(CommonUtils.GetName(1150), out productAttribute);
            // Unlike IsSizingMode3Or4Or5, this returns true when the sizing mode attribute is
            // missing. The same holds for IsSizingMode3 and IsSizingMode4.
            return productAttribute == null || productAttribute.GetValue<short>() == 5;
        }

        public bool IsSizingMode3()
        {
            ProductAttribute productAttribute;
            this.TryGetAttribute(CommonUtils.GetName(1150), out productAttribute);
            return productAttribute == null || productAttribute.GetValue<short>() == 3;
        }

        public bool IsRoundDuct { get; set; }

        public bool IsRectangleDuct { get; set; }

        public bool IsSizingMode4()
        {
            ProductAttribute productAttribute;
            this.TryGetAttribute(CommonUtils.GetName(1150), out productAttribute);
            return productAttribute == null || productAttribute.GetValue<short>() == 4;
        }

        /// <summary>
        /// Gets a value indicating whether product has only LOD (no CAT).
        /// </summary>
        /// <value>
        ///   <c>true</c> if IsLodOnly; otherwise, <c>false</c>.
        /// </value>
        public bool IsLodOnly
        {
            get
            {
                if (IsQModellessProduct)
                {
                    return false;
                }

                bool catAvailable, lodAvailable;
                GetAvailableDetailModes(out catAvailable, out lodAvailable);
                // LOD-only means the model reports LOD but not CAT. Qmodel-less products never
                // count as LOD-only.
                if (!catAvailable && lodAvailable != false)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Get sizing mode value of the product.
        /// </summary>
        /// <returns>Sizing mode value.</returns>
        public short GetSizingMode()
        {
            ProductAttribute productAttribute;
            // A missing sizing mode attribute reads as 0.
            short result = 0;
            this.TryGetAttribute(CommonUtils.GetName(1150), out productAttribute);
            if (productAttribute != null)
            {
                result = productAttribute.GetValue<short>();
            }

            return result;
        }

        /// <summary>
        /// Checks whether the product is a third party product or not.
        /// </summary>
        /// <returns>Returns true if the product is third party, false if not.</returns>
        public bool IsThirdPartyProduct()
        {
            bool isThirdParty = false;
            ProductAttribute productAttribute;

            this.TryGetAttribute(CommonUtils.GetName(1100), out productAttribute);

            if (productAttribute?.GetValue<short>() == 1)
            {
                isThirdParty = true;
            }

            return isThirdParty;
        }

        /// <summary>
        /// Checks if the product is an integrated valve product or not.
        /// </summary>
        /// <returns> Returns true if the product is integrated valve product</returns>
        public bool IsIntegratedValveProduct()
        {
            bool isIntegratedValveProduct = false;
            ProductAttribute productAttribute;
            this.TryGetAttribute(CommonUtils.GetName(1517), out productAttribute);
            if (productAttribute?.GetValue<string>() == "BIV")
            {
                isIntegratedValveProduct = true;
            }

            return isIntegratedValveProduct;
        }

        /// <summary>
        /// Gets the connection points.
        /// </summary>
        /// <param name="minId">The minimum identifier.</param>
        /// <param name="maxId">The maximum identifier.</param>
        /// <returns>
        /// CQmdConnectionPoints structure.
        /// </returns>
        public Qdraw.CQmdConnectionPoint[] GetConnectionPointsFromModel(short minId = 111, short maxId = 113)
        {
            ProductAttribute modelAttribute;
            this.TryGetAttribute(CommonUtils.GetName(1549), out modelAttribute);
            Qdraw.C3dGeometry dGeo = new Qdraw.C3dGeometry();
            Qdraw.CQmdConnectionPoint[] connectionPoints = null;
            // This throws if the model attribute is missing. Loading errors are reported rather
            // than thrown, and in that case the method returns null.
            string gGuid = modelAttribute.GetValue<string>();
            if (!string.IsNullOrEmpty(gGuid))
            {
                QbaseController qbase = QbaseController.Current;
                if (qbase == null)
                {
                    new ErrorHandler().AddFatalError(new PException("Database is not open."));
                }
                else
                {
                    System.IO.MemoryStream memory3DStream = null;
                    qbase.Get3DGeometry(gGuid, ref memory3DStream);
                    // A failed setQModel is reported, but the method still asks for connection
                    // points. The same pattern appears in GetQmodelParamsFromModel and
                    // GetAvailableDetailModes.
                    if (!dGeo.setQModel(ref memory3DStream))
                    {
                        new ErrorHandler().AddFatalError(new PException("Setting Qmodel did not succeed"));
                    }

                    if (!dGeo.getConnectionPoints(minId, maxId, ref connectionPoints))
                    {
                        new ErrorHandler().AddWarning("Connection ports are not available");
                    }
                }
            }

            return connectionPoints;
        }

        /// <summary>
        /// Gets the qmodel parameters from model.
        /// </summary>
        /// <param name="modelAttribute">The model attribute.</param>
        /// <returns>
        /// CQmdParameter structure.
        /// </returns>
        public Qdraw.CQmdParameter[] GetQmodelParamsFromModel(ProductAttribute modelAttribute)
        {
            Qdraw.CQmdParameter[] qmodelParameters = null;
            Qdraw.C3dGeometry dGeo = new Qdraw.C3dGeometry();
            string gGuid = modelAttribute.GetValue<string>();
            if (!string.IsNullOrEmpty(gGuid))
            {
                QbaseController qbase = QbaseController.Current;
                if (qbase == null)
                {
                    new ErrorHandler().AddFatalError(new PException("Database is not open."));
                }
                else
                {
                    System.IO.MemoryStream memory3DStream = null;
                    qbase.Get3DGeometry(gGuid, ref memory3DStream);
                    if (!dGeo.setQModel(ref memory3DStream))
                    {
                        new ErrorHandler().AddFatalError(new PException("Setting Qmodel did not succeed"));
                    }

                    if (!dGeo.getQmodelParameters(out qmodelParameters))
                    {
                        new ErrorHandler().AddWarning("Qmodel parameters are not available");
                    }
                }
            }

            return qmodelParameters;
        }

        /// <summary>
        /// Converts the CQmdParameter array to ProductAttribute.
        /// </summary>
        /// <param name="qmodelParamsArray">The qmodel paremeters array.</param>
        /// <returns>ProductAttribute containing qmodel paremeters</returns>
        public ProductAttribute QmodelParamsFromArrayToAttribute(Qdraw.CQmdParameter[] qmodelParamsArray)
        {
            string qmdParams = string.Empty;
            foreach (Qdraw.CQmdParameter qmodelParam in qmodelParamsArray)
            {
                string qmodelParamKey = qmodelParam.id;
                var isDimention = ((qmodelParamKey.Equals("B") || qmodelParamKey.Equals("H")) && !IsSizingMode4()) || qmodelParamKey.Equals("D") && IsSizingMode4();
                // CAT is never written to the parameter string, unlike in the other builders,
                // which keep it.
                if (qmodelParamKey.Equals("CAT"))
                {
                    continue;
                }

                if (IsSizingMode3Or4Or5() && isDimention)
                {
                    continue;
                }

                string qmodelParamValue = qmodelParam.value;

                // The output format is key=value; with a trailing semicolon, for example
                // "B=100;H=50;".
                qmdParams = qmdParams + qmodelParamKey + "=" + qmodelParamValue + ";";
            }

            ProductAttribute qmodelParametersAttribute = new ProductAttribute();
            qmodelParametersAttribute.SetValue(qmdParams);
            qmodelParametersAttribute.Type = typeof(string);
            return qmodelParametersAttribute;
        }

        /// <summary>
        /// Converts to sizing mode2.
        /// </summary>
        /// <param name="classId">The class identifier.</param>
        /// <param name="qbaseController">The qbase controller.</param>
        public void ConvertToSizingMode2(uint classId, QbaseController qbaseController)
        {
            ProductAttribute productAttribute;
            this.TryGetAttribute(CommonUtils.GetName(1150), out productAttribute);
            // This throws a NullReferenceException if the sizing mode attribute is missing.
            // Callers reach here only after IsNotSModeTwo has returned true, which requires that
            // attribute to exist.
            productAttribute.SetValue((short)2);
            VariantFactory variantFactory = new VariantFactory();
            // The variant template comes from the class ID passed in, which may be the variant
            // class rather than this product's class.
            Variant variant = variantFactory.GetVariantTemplate(classId, this);
            this.SetProductCode(variant);
            this.Variants.Add(variant);
            // The mode is set to 2 above before this call, so SetQModelParams writes the
            // parameters to the new variant rather than to the product.
            this.SetQModelParams(variant);
            variant.ClassSpecificInitializationOfVariant();

            ProductAttribute qmodelDBAttribute;
            ProductAttribute qmodelVariantAttribute;

            // The Qmodel parameter string moves from the product to the new variant. The product's
            // copy is set to null so the value is kept in one place only.
            if (this.TryGetAttribute(CommonUtils.GetName(1507), out qmodelDBAttribute) && variant.TryGetAttribute(CommonUtils.GetName(1507), out qmodelVariantAttribute))
            {
                qmodelVariantAttribute.SetValue(qmodelDBAttribute.GetValue<string>());
                qmodelDBAttribute.SetValue<string>(null);
            }

            this.MoveValuesToVariant(variant);
            variant.VariantUpdateAfterRead();
            // Nothing is persisted for products that are not editable. The variant and product are
            // changed only in memory.
            if (this.IsEditEnabled)
            {
                qbaseController.SaveVariant(variant);
                qbaseController.SaveProduct(this);
            }
        }

        /// <summary>
        /// Determines whether Qmodel parameters changed after model change.
        /// </summary>
        public bool IsQmodelParamsChanged()
        {
            ProductAttribute productAttribute;
            this.TryGetAttribute(CommonUtils.GetName(1549), out productAttribute);
            if (productAttribute != null)
            {
                Qdraw.CQmdParameter[] qmodelParameters = GetQmodelParamsFromModel(productAttribute);
                if (qmodelParameters != null && qmodelParameters.Length > 0)
                {
                    string qmdParams = string.Empty;
                    foreach (var qmodelParameter in qmodelParameters)
                    {
                        string qmodelParamKey = qmodelParameter.id;
                        string qmodelParamValue = qmodelParameter.value;
                        var isDimention = ((qmodelParamKey.Equals("B") || qmodelParamKey.Equals("H")) && !IsSizingMode4()) || qmodelParamKey.Equals("D") && IsSizingMode4();
                        if (IsSizingMode3Or4Or5() && isDimention)
                        {
                            continue;
                        }

                        qmdParams = qmdParams + qmodelParamKey + "=" + qmodelParamValue + ";";
                    }

                    ProductAttribute qmodelParametersAttribute = new ProductAttribute { Type = typeof(string) };
                    qmodelParametersAttribute.SetValue(qmdParams);
                    var dimsFromModel = this.UpdateDimensionsWithoutDescs(qmodelParametersAttribute, productAttribute.GetValue<string>());

                    var dimsTemplate = new List<Dimension>();
                    if (IsNotSModeTwo())
                    {
                        dimsTemplate = this.Dimensions;
                    }
                    else
                    {
                        // Mode 2 compares against the first variant only. It uses that variant's
                        // dimensions, or otherwise dimensions parsed from its parameter string.
                        if (this.Variants.Count > 0)
                        {
                            if (this.Variants[0].Dimensions.Count == 0)
                            {
                                if (this.Variants[0].TryGetAttribute(CommonUtils.GetName(1507), out var qmpAttr))
                                {
                                    dimsTemplate = this.UpdateDimensionsWithoutDescs(qmpAttr, productAttribute.GetValue<string>());
                                }
                            }
                            else
                            {
                                dimsTemplate = this.Variants[0].Dimensions;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }

                    // With no template dimensions there is nothing to compare, so the result
                    // counts as unchanged rather than changed.
                    if (dimsTemplate == null || dimsTemplate.Count == 0)
                    {
                        return false;
                    }

                    // A different count counts as a change. When the counts match, a change is
                    // reported only if a template name is missing from the model. Values are not
                    // compared.
                    if (dimsTemplate == null || dimsTemplate.Count != dimsFromModel.Count)
                    {
                        return true;
                    }

                    foreach (var dimFromTemplate in dimsTemplate)
                    {
                        string dimNameFromTemplate = dimFromTemplate.Name;
                        bool found = false;
                        foreach (var dimFromModel in dimsFromModel)
                        {
                            if (dimFromModel.Name.Equals(dimNameFromTemplate))
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the product code.
        /// </summary>
        /// <param name="variant">The variant.</param>
        private void SetProductCode(Variant variant)
        {
            ProductAttribute productAttribute;
            this.TryGetAttribute(CommonUtils.GetName(1562), out productAttribute);
            // The product code comes first. The code from attribute 1505 is used next, and the
            // product ID is the last fallback. This throws if attribute 1562 or 1505 is missing.
            string productCode = productAttribute.GetValue<string>();

            ProductAttribute productCodeAttribute;
            this.TryGetAttribute(CommonUtils.GetName(1505), out productCodeAttribute);
            if (productCode == null || productCode.Equals(string.Empty))
            {
                if (productCodeAttribute.GetValue<string>() == null || productCodeAttribute.GetValue<string>().Equals(string.Empty))
                {
                    productCode = this.ID;
                }
                else
                {
                    productCode = productCodeAttribute.GetValue<string>();
                }
            }

            ProductAttribute variantProductCodeAttribute;
            variant.TryGetAttribute(CommonUtils.GetName(1562), out variantProductCodeAttribute);
            variantProductCodeAttribute.SetValue(productCode);
        }

        /// <summary>
        /// Checks if sizing mode is need to be converted or not.
        /// </summary>
        /// <param name="classId">In case of product creation from template - equals to Product Class, otherwise equals to Variant Class.</param>
        /// <returns>true if sizing mode is need to be converted. Otherwise returns false.</returns>
        private bool IsSizingModeConversion(uint classId)
        {
            // Conversion runs only when the current sizing mode is not 2 and the class is not on
            // this exclusion list. The list holds every class that SetSizingMode maps to a mode
            // other than 2, plus the qmodel-less classes. A class added to SetSizingMode with a
            // mode other than 2 must also be added here, or reading it will force it to mode 2.
            return this.IsNotSModeTwo()
                && classId != 5721939
                && classId != 5264215
                && classId != 4478807
                && classId != 4479048
                && classId != 5460808
                && classId != 5591880
                && classId != 5392456
                && classId != 4477527
                && classId != 4409160
                && classId != 5457736
                && classId != 4607304
                && classId != 4277825
                && classId != 5784897
                && classId != 4474177
                && classId != 4476737
                && classId != 4477761
                && classId != 5462081
                && classId != 4610113
                && classId != 5724225
                && classId != 4474433
                && classId != 4408129
                && classId != 4342852
                && classId != 5719635
                && classId != 6243408
                && classId != 6242896
                && classId != 5260880
                && classId != 6244944
                && classId != 6246224
                && classId != 6246480
                && classId != 6246992
                && classId != 6247504
                && classId != 6248528
                && classId != 6243411
                && classId != 6242899
                && classId != 6244947
                && classId != 6246483
                && classId != 6246995
                && classId != 6247507
                && classId != 6248531
                && classId != 6246227
                && classId != 6245971
                && classId != 6248787
                && classId != 6245968
                && classId != 6248784
                && classId != 6242882
                && classId != 6243394
                && classId != 6246210
                && classId != 6247234
                && classId != 6244930
                && classId != 6246978
                && classId != 6247490
                && classId != 6248514
                && classId != 6248770
                && classId != 6246466
                && classId != 4346947
                && classId != 5657667
                && classId != 5788739
                && classId != 5526595
                && classId != 5395523
                && classId != 4871235
                && classId != 5461059
                && classId != 5521987
                && classId != 5522243
                && classId != 6247491
                && classId != 5526083
                && classId != 5524035
                && classId != 5526339
                && classId != 5522241
                && classId != 5526342;
        }

        /// <summary>
        /// Moves the values which can't be made a common for all variants to the corresponding variant with 
        /// specified attribute name if needed. 
        /// </summary>
        /// <typeparam name="TObj">Type of the object.</typeparam>
        /// <param name="propertyName">The attribute name.</param>
        /// <param name="variant">The variant.</param>
        protected void MoveToVariant<TObj>(string propertyName, Variant variant)
        {
            ProductAttribute productAttribute;
            ProductAttribute variantAttribute;

            if (this.TryGetAttribute(propertyName, out productAttribute) && variant.TryGetAttribute(propertyName, out variantAttribute))
            {
                // The value moves to the variant, and the product attribute is reset to the
                // default of TObj.
                variantAttribute.SetValue(productAttribute.GetValue<TObj>());
                productAttribute.SetValue<TObj>(default);
            }
        }

        /// <summary>
        /// Creates a clone of the product.
        /// </summary>
        /// <typeparam name="T">Type extended from Product class.</typeparam>
        /// <param name="selectedAttributes">List of copied attributes. Can be empty, in that case all attributes will be copied.</param>
        /// <param name="cloneClassID">The product classID of the cloned product; uses this product's classID as default.</param>
        /// <param name="selectedDatasets">List of datasets to be searched for attribute names that should be copied. Can be empty, in that case all attributes will be copied.</param>
        /// <returns>The clone of the product.</returns>
        public virtual Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
            where T : Product, new()
        {
            if (selectedDatasets != null && selectedDatasets.Count > 0)
            {
                selectedAttributes = this.GetAttributes(this.GetSelectedAttributesKeys(selectedDatasets));
            }
            else if (selectedAttributes == null)
            {
                selectedAttributes = this.Attributes;
            }

            ProductFactory prodFactory = new ProductFactory();
            uint productClassId = cloneClassID ?? ClassID;

            //// In case of product class change the basic and attribute lists are sourced from the new class to make sure all default values e.g. for permanence are correct
            var productDefaultAttributes = prodFactory.GetProductTemplate(productClassId).Attributes;

            // This loops over all of this product's attributes, not just the selected ones. It
            // overlays them on the target class's default attributes, so any attribute that is not
            // selected keeps the new class's default.
            foreach (var copiedAttribute in this.Attributes)
            {
                var copiedAttributeId = copiedAttribute.Key;
                ProductAttribute productAttribute;

                // The product code is always carried over, even when it is not selected. It is
                // rebuilt as a fresh attribute with ID 1562, so the clone does not share that
                // attribute object with the source.
                if (copiedAttributeId.Contains("ProductCodeALL"))
                {
                    productAttribute = new ProductAttribute
                    {
                        AttributeID = 1562,
                        AttributeName = CommonUtils.GetName(1562),
                    };
                    productAttribute.SetValue<string>((string)copiedAttribute.Value.Value);
                }
                else
                {
                    if (!selectedAttributes.ContainsKey(copiedAttributeId))
                    {
                        continue;
                    }

                    // Other selected attributes are assigned by reference, so the clone and the
                    // source share these ProductAttribute instances.
                    productAttribute = copiedAttribute.Value;
                }

                productDefaultAttributes[copiedAttributeId] = productAttribute;
            }

            // A 32-character "N" GUID is cut to 30 characters. The same value becomes the product
            // ID and, outside mode 2, the ID of the first variant.
            string iuid = Guid.NewGuid().ToString("N").Substring(0, 30);
            // Sizing mode 2 keeps data per variant, so every variant is cloned and moved to the
            // target class. Other modes keep at most the first variant, and its clone takes the
            // product's new ID.
            var productVariants = new List<Variant>();
            if (this.GetSizingMode() == 2)
            {
                if (this.Variants.Count > 0)
                {
                    foreach (var variant in Variants)
                    {
                        // ClassID and ClassName are set on the cloned variant only, so the
                        // original product's variants keep their class.
                        var selectedDs = selectedDatasets;
                        var variantClone = variant.Clone<Variant>(null, cloneClassID, selectedDs, true);
                        variantClone.ClassID = cloneClassID ?? this.ClassID;
                        variantClone.ClassName = ecid.GetClassName(variantClone.ClassID);
                        productVariants.Add(variantClone);
                    }
                }
                else
                {
                    // A mode-2 product with no variants still gets one template variant, so the
                    // clone holds at least one. The placeholder code marks it as new.
                    VariantFactory vf = new VariantFactory();
                    Variant v = vf.GetVariantTemplate(this.ClassID, this);
                    v.Attributes["ProductCodeALL"].SetValue("(new variant)");
                    v.ClassID = cloneClassID ?? this.ClassID;
                    v.ClassSpecificInitializationOfVariant();
                    v.VariantUpdateAfterRead();
                    productVariants.Add(v);
                }
            }
            else if (this.Variants.Count > 0)
            {
                productVariants.Add(this.Variants[0].Clone<Variant>(null, null, null, true));
                productVariants[0].ID = iuid;
            }

            //// Date is updated in case of magni-copy => see ProductUpdateBeforeSave()
            productDefaultAttributes["VersionID"].SetValue(DateTime.Today.ToString("yyyy-MM-dd"));

            BaseElement @base = new T
            {
                Attributes = productDefaultAttributes,
                ID = iuid,
                ClassID = cloneClassID ?? this.ClassID,
                LocalizedDescriptions = this.LocalizedDescriptions,
                MarketAreaWebLinks = this.MarketAreaWebLinks,
                Variants = productVariants,
            };
            T newProduct = (T)@base;
            newProduct.ClassName = ecid.GetClassName(newProduct.ClassID);
            // This can convert the clone to sizing mode 2. With edit enabled, that saves through
            // QbaseController.Current.
            newProduct.ProductUpdateAfterRead(newProduct.ClassID, QbaseController.Current);

            // Variants only need re-parenting and re-initialization when the class actually
            // changes.
            if (cloneClassID != null && cloneClassID != this.ClassID)
            {
                foreach (var variant in newProduct.Variants)
                {
                    variant.Parent = newProduct;
                    variant.ClassSpecificInitializationOfVariant();
                }
            }

            return newProduct;
        }

        /// <summary>
        /// Manages updating of product attributes when qmodel is changed. Should be overridden if some specific handling is needed for particular product class
        /// </summary>
        public virtual void AfterModelChanged()
        {
        }

        /// <summary>
        /// Gets the detail modes available for this product.
        /// </summary>
        /// <param name="catAvailable">if set to <c>true</c> [cat available].</param>
        /// <param name="lodAvailable">if set to <c>true</c> [lod available].</param>
        public void GetAvailableDetailModes(out bool catAvailable, out bool lodAvailable)
        {
            Product product = this;

            catAvailable = false;
            lodAvailable = false;

            ProductAttribute modelAttribute;
            product.TryGetAttribute(CommonUtils.GetName(1549), out modelAttribute);
            Qdraw.C3dGeometry dGeo = new Qdraw.C3dGeometry();
            // This throws if the model attribute is missing. An empty model GUID leaves both
            // outputs false.
            string gGuid = modelAttribute.GetValue<string>();
            if (!string.IsNullOrEmpty(gGuid))
            {
                QbaseController qbase = QbaseController.Current;
                if (qbase == null)
                {
                    new ErrorHandler().AddFatalError(new PException("Database is not open."));
                    return;
                }

                System.IO.MemoryStream memory3DStream = null;
                qbase.Get3DGeometry(gGuid, ref memory3DStream);
                if (!dGeo.setQModel(ref memory3DStream))
                {
                    new ErrorHandler().AddFatalError(new PException("Setting Qmodel did not succeed"));
                }

                var modes = dGeo.getSuppportedDetailModes();
                // Bit 1 of the supported modes means CAT and bit 2 means LOD. For example, a value
                // of 3 means both are available.
                if ((modes & 1) > 0)
                {
                    catAvailable = true;
                }

                if ((modes & 2) > 0)
                {
                    lodAvailable = true;
                }
            }
        }

        private static readonly object MandatoryAttributesLock = new object();
        private static List<short> mandatoryAttributesForTheType = null;
        /// <summary>
        /// List of attributes that should be present for a certain product/variant x/o config
        /// </summary>
        protected override List<short> MandatoryAttributes
        {
            get
            {
                // The list is built once per process under the lock and is shared by all
                // instances. It is then returned outside the lock without being copied, so callers
                // must not change it.
                lock (MandatoryAttributesLock)
                {
                    if (mandatoryAttributesForTheType == null)
                    {
                        mandatoryAttributesForTheType = new List<short>(base.MandatoryAttributes);
                        mandatoryAttributesForTheType.AddRange(new short[] { 1503, 1150, 1549, 9597 });

                        //ERP-90113
                        //AttributeID_Filling bulk test relies on mandatory attributes and checks for duplicates, so better to throw exceptions here
                        //because wrong list is pointless anyway
                        if (mandatoryAttributesForTheType.Exists(item => !(mandatoryAttributesForTheType.FindIndex(pred => pred == item) == mandatoryAttributesForTheType.FindLastIndex(pred => pred == item))))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesForTheType list!");
                        }
                    }
                }

                return mandatoryAttributesForTheType;
            }
        }

        private static readonly object MandatoryAttributesWithSpecialValidationLock = new object();
        private static List<short> mandatoryAttributesWithSpecialValidationForTheType = null;
        /// <summary>
        /// List of attributes that should be present for a certain product/variant x/o config and require special method of validation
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
                        mandatoryAttributesWithSpecialValidationForTheType.AddRange(new short[] { 1525, 1549, 9597 });

                        //ERP-90113
                        //AttributeID_Filling bulk test relies on mandatory attributes and checks for duplicates, so better to throw exceptions here
                        //because wrong list is pointless anyway
                        if (mandatoryAttributesWithSpecialValidationForTheType.Exists(item => !(mandatoryAttributesWithSpecialValidationForTheType.FindIndex(pred => pred == item) == mandatoryAttributesWithSpecialValidationForTheType.FindLastIndex(pred => pred == item))))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesWithSpecialValidationForTheType list!");
                        }
                    }
                }

                return mandatoryAttributesWithSpecialValidationForTheType;
            }
        }

        private static readonly object AIDToElemNamesLock = new object();
        private static Dictionary<short, string> aidToElemNamesForTheType = null;
        /// <summary>
        /// Keeps the element names from MagiQPD xml server corresponding with the certain AMIDs.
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
                        // The base entries are copied into this type's own dictionary, so the
                        // additions below do not touch the base class's dictionary. Adding a key
                        // that already exists throws ArgumentException.
                        this.InitAIDToElemNames();
                    }
                }

                return aidToElemNamesForTheType;
            }
        }

        /// <summary>
        /// Initializes AIDs to element names dictionary for Product type.
        /// </summary>
        private void InitAIDToElemNames()
        {
            //// ERP-81800
            //// Make a copy of AIDToElemNames from the base class.
            //// Otherwise, invoking of aidToElemNamesForTheType.Add(1289,"units") for the class succeeds for the first
            //// time, then fails with "item with the same key already exists" since the base class starts to share its
            //// dictionary with the derived classes.
            //// In this particular case, manufacturer 1503 is added for all objects = {product, variant, pricelist}
            ////
            //// Sometimes the grandparent class of e.g. Pricelist is Product(!) if Pricelist have been initialized before
            //// any Product class objects, then implicitly loading and initializing of Product class will fail also for
            //// the static variable aidToElemNamesForTheType.

            foreach (var atten in base.AIDToElemNames)
            {
                aidToElemNamesForTheType.Add(atten.Key, atten.Value);
            }

            aidToElemNamesForTheType.Add(1503, "manufacturer");
            aidToElemNamesForTheType.Add(1555, "abbreviation");
            aidToElemNamesForTheType.Add(1150, "sizing_mode");
            aidToElemNamesForTheType.Add(20024, "variants");
            aidToElemNamesForTheType.Add(20023, "variant");
        }

        /// <summary>
        /// Fills the product with data which is single for whole product with all variants.
        /// </summary>
        /// <param name="productInfo">Current product description.</param>
        /// <returns>Success status.</returns>
        public override bool Fill(XElement productInfo)
        {
            if (productInfo == null)
            {
                return false;
            }

            // Removes the description from xml that is same as product code.
            var status = (MandatoryAttributes.Contains(9552) == false) | this.CleanDescriptionBasedOnProductCode();
            status &= base.Fill(productInfo);

            foreach (var attrId in new short[] { 1150 })
            {
                // For each attribute, failure counts only if it is mandatory, and | still runs the
                // setter either way.
                status &= (MandatoryAttributes.Contains(attrId) == false) | this.SetAttribute(productInfo, typeof(XElement), attrId);
            }

            status &= this.FillManufacturerAndAbbreviation(productInfo);

            //// Qmodel is not mandatory for PDH and MCR models
            status &= ((MandatoryAttributes.Contains(1525) == false && MandatoryAttributes.Contains(1549) == false) | this.FillQmodelID(productInfo));

            return status;
        }

        /// <summary>
        /// Fills the manufacturer and abbreviation.
        /// </summary>
        /// <param name="parentElem">Parent element.</param>
        /// <returns>Success status.</returns>
        private bool FillManufacturerAndAbbreviation(XElement parentElem)
        {
            bool status;

            try
            {
                var manfEl = this.GetXElement(parentElem, 1503);
                if (manfEl != null)
                {
                    status = (MandatoryAttributes.Contains(1503) == false) | this.SetOrAddAttribute(1503, manfEl.Value);

                    var abbrAttr = this.GetXAttribute(manfEl, 1555);
                    if (abbrAttr != null)
                    {
                        status &= (MandatoryAttributes.Contains(1555) == false) | this.SetOrAddAttribute(1555, abbrAttr.Value);
                    }
                    else
                    {
                        var abbrValue = manfEl.Value;
                        if (!string.IsNullOrEmpty(abbrValue))
                        {
                            // Without an explicit abbreviation, the first three characters of the
                            // manufacturer are used. For example, "Abcdef" gives "Abc".
                            if (abbrValue.Length > 3)
                            {
                                abbrValue = abbrValue.Substring(0, 3);
                            }

                            status &= (MandatoryAttributes.Contains(1555) == false) | this.SetOrAddAttribute(1555, abbrValue);
                        }
                        else
                        {
                            // An empty manufacturer fails the fill even when neither attribute is
                            // mandatory.
                            status = false;
                        }
                    }
                }
                else
                {
                    status = false;
                }
            }
            catch (Exception)
            {
                status = false;
            }

            return status;
        }

        /// <summary>
        /// Fills the air device dimension data. For this type of products we find all variants of product and create the minimal but covering XXX-dimension data
        /// </summary>
        /// <param name="parentElem">Parent element.</param>
        /// <returns>Success status.</returns>
        protected override bool FillAirDeviceDimensionData(XElement parentElem)
        {
            bool status = base.FillAirDeviceDimensionData(parentElem);

            if (status == false)
            {
                //// Try to fill ad data from individual variant info for multi-variant ASDs
                try
                {
                    RenroTo.Models.OverridedMagiQpd.AirDeviceDimData minmaxData = null;
                    bool minmaxDataSet = true;
                    var variantElements = this.GetXElement(parentElem, 20024);
                    foreach (var variantElement in this.GetXElements(variantElements, 20023))
                    {
                        var variantAdDimDataElem = this.GetXElement(variantElement, 1650);
                        if (variantAdDimDataElem != null)
                        {
                            // The first variant that has dimension data seeds the range, with d1
                            // and d2 cleared. Later variants widen the qv and dp bounds. A
                            // mismatched Fnc marks failure, but the merge keeps going, and the
                            // final SetOrAddAttribute result replaces that failure.
                            if (minmaxDataSet == true)
                            {
                                minmaxData = this.ParseAirDeviceDimData(variantAdDimDataElem);
                                minmaxData.d1 = 0;
                                minmaxData.d2 = 0;
                                minmaxDataSet = false;
                            }
                            else
                            {
                                var currentAdDimData = this.ParseAirDeviceDimData(variantAdDimDataElem);

                                if (minmaxData.Fnc != currentAdDimData.Fnc)
                                {
                                    status = false;
                                }

                                if (currentAdDimData.qvmin < minmaxData.qvmin)
                                {
                                    minmaxData.qvmin = currentAdDimData.qvmin;
                                }

                                if (currentAdDimData.qvmax > minmaxData.qvmax)
                                {
                                    minmaxData.qvmax = currentAdDimData.qvmax;
                                }

                                if (currentAdDimData.dpmin < minmaxData.dpmin)
                                {
                                    minmaxData.dpmin = currentAdDimData.dpmin;
                                }

                                if (currentAdDimData.dpmax > minmaxData.dpmax)
                                {
                                    minmaxData.dpmax = currentAdDimData.dpmax;
                                }
                            }
                        }
                    }

                    if (minmaxData != null)
                    {
                        // Zero minimums are raised to 1e-05 so that stored lower bounds are never
                        // zero.
                        if (minmaxData.qvmin == 0.0f)
                        {
                            minmaxData.qvmin = 1e-05f;
                        }

                        if (minmaxData.dpmin == 0.0f)
                        {
                            minmaxData.dpmin = 1e-05f;
                        }

                        status = this.SetOrAddAttribute<object>(1650, eaid.GetMCName(1650), minmaxData, eaid.GetMCName(1650));
                    }
                }
                catch (Exception)
                {
                    status = false;
                }
            }

            return status;
        }

        /// <summary>
        /// Removes the descriptions that is same as product code.
        /// </summary>
        public bool CleanDescriptionBasedOnProductCode()
        {
            bool status = true;
            try
            {
                List<short> aidList = new List<short>();
                aidList.Add(1505);
                aidList.Add(1562);

                List<string> productCodeList = new List<string>();
                foreach (short aid in aidList)
                {
                    ProductAttribute prodAttr;
                    // Product codes come from attributes 1505 and 1562. Only non-empty values are
                    // collected.
                    if (this.TryGetAttribute(eaid.GetMCName(aid), out prodAttr))
                    {
                        string attrStr = prodAttr.GetValue<string>();
                        if (!string.IsNullOrEmpty(attrStr))
                        {
                            productCodeList.Add(attrStr);
                        }
                    }
                }

                if (productCodeList.Count > 0)
                {
                    List<short> attrIDList = new List<short>();
                    attrIDList.Add(9552);
                    attrIDList.Add(9595);

                    foreach (short code in attrIDList)
                    {
                        ProductAttribute prodAttr;
                        if (this.TryGetAttribute(eaid.GetMCName(code), out prodAttr))
                        {
                            string attrStr = prodAttr.GetValue<string>();
                            if (!string.IsNullOrEmpty(attrStr) && productCodeList.Contains(attrStr))
                            {
                                prodAttr.SetValue<string>(null);
                            }
                        }

                        // The attribute IDs 9552 and 9595 also act as the LanguageCodeShort keys
                        // of localized descriptions. So a matching description is cleared along
                        // with the matching attribute.
                        var description = this.LocalizedDescriptions.FirstOrDefault(ld => ld.LanguageCodeShort == code);
                        if (description != null && !string.IsNullOrEmpty(description.Description) && productCodeList.Contains(description.Description))
                        {
                            description.Description = null;
                        }
                    }
                }
            }
            catch (Exception)
            {
                status = false;
            }

            return status;
        }

        /// <summary>
        /// If the products does not specify a description the default is created from the product/manufacturer/generue description.
        /// </summary>
        /// 
        protected override bool BackupFillDescription()
        {
            bool status = true;
            try
            {
                Dictionary<short, string> attrList = new Dictionary<short, string>();
                attrList.Add(9552, "en-GB");
                attrList.Add(9595, "en-US");
 
                foreach (var pair in attrList)
                {
                    // A missing English description falls back to the code from attribute 1562, or
                    // to the one from attribute 1505 when 1562 is not set. If neither exists, the
                    // fill fails.
                    var description = this.LocalizedDescriptions.Find(p => p.LanguageCodeShort == pair.Key);
                    if (description == null || string.IsNullOrEmpty(description.Description))
                    {
                        ProductAttribute prodAttr;
                        this.TryGetAttribute(eaid.GetMCName(1562), out prodAttr);
                        if (prodAttr == null || !prodAttr.IsValueSet)
                        {
                            this.TryGetAttribute(eaid.GetMCName(1505), out prodAttr);
                        }

                        if (prodAttr != null)
                        {
                            if (description == null)
                            {
                                string language = null;
                                language = System.Globalization.CultureInfo.GetCultureInfo(pair.Value).EnglishName;
                                if (!string.IsNullOrEmpty(language))
                                {
                                    description = new LocalizedDescription() { Description = prodAttr.GetValue<string>(), Language = language, LanguageCodeShort = pair.Key };
                                    LocalizedDescriptions.Add(description);
                                }
                            }
                            else if (string.IsNullOrEmpty(description.Description))
                            {
                                description.Description = prodAttr.GetValue<string>();
                            }
                        }
                        else
                        {
                            status = false;
                        }
                    }
                }

            }
            catch (Exception)
            {
                status = false;
            }

            return status;
        }

        /// <summary>
        /// Validates all specific product database infos.
        /// </summary>
        /// <param name="validateVariants">if set to <c>true</c> [validate variants].</param>
        /// <returns>
        ///   <c>true</c> if [validate product and variants]; otherwise, <c>false</c>.
        /// </returns>
        public bool Validate(bool validateVariants)
        {
            bool result = this.Validate();
            // Variant validation stops at the first failure and is skipped when the product itself
            // is invalid. The checks below still run and can only lower the result.
            if (validateVariants && result)
            {
                foreach (Variant variant in this.Variants)
                {
                    result &= variant.Validate();
                    if (!result)
                    {
                        break;
                    }
                }
            }

            //// Core data validation
            //// Validate productDescription presence
            if (MandatoryAttributes.Contains(9597))
            {
                // When 9597 is mandatory, the description required is the one keyed 9552.
                var desc = this.LocalizedDescriptions.FirstOrDefault(d => d.LanguageCodeShort == 9552);
                result &= (desc != null) && !string.IsNullOrEmpty(desc.Description);
            }

            if (MandatoryAttributes.Contains(1525) || MandatoryAttributes.Contains(1549))
            {
                if (this.MandatoryAttributesWithSpecialValidation.Contains(1525) || this.MandatoryAttributesWithSpecialValidation.Contains(1549))
                {
                    bool qid = this.ValidateQmodelID();
                    // A failed product Qmodel ID is accepted only if every variant passes its own
                    // Qmodel ID check.
                    if (!qid && this.Variants != null && Variants.Count > 0)
                    {
                        bool variantQid = true;
                        foreach (var variant in this.Variants)
                        {
                            variantQid &= variant.ValidateQmodelID();
                            if (!variantQid)
                            {
                                break;
                            }
                        }

                        qid |= variantQid;
                    }

                    result &= qid;
                }
            }

            return result;
        }

        public override bool Validate()
        {
            bool result = base.Validate();

            return result;
        }
    }
}

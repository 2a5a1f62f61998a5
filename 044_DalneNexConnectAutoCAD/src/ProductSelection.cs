/*
 * Connects the shared product-selection workflow to AutoCAD. Initialization picks the settings
 * button whose class name matches the feature, and optionally checks that BelviLix is loaded.
 * Insert, hood and ventilation-ceiling operations are handed to ProductCreator, HoodService and
 * VentilationCeilingService together with the current settings. Selection methods resolve each
 * picked object to its main part and read the manufacturer name and a product key or JSON from
 * that part's XRecords. They reject objects from other manufacturers. Before requests,
 * UpdateConnectionInfo fills the active button's connection settings with language, market area
 * and version. Most members dereference Settings.ActiveButton, so Initialize has to run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using BelviLix.Plugins.CAD.Utils;
using BelviLix.Plugins.MCCAD;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Enums;
using DalneNex.Connect.Common.Product;
using RenriRix.Data;
using RenriRix.Handlers;
using System.Windows.Media.Media3D;
using DalneNex.Connect.AutoCAD.Utils;
using DalneNex.Connect.Common.Models;
using RenriRix.Data.Cloud;
using Newtonsoft.Json;
using MagiQpdSrv;
using ProductData = RenriRix.Data.ProductData;
using Newtonsoft.Json.Linq;
using PluginCommon = BelviLix.Plugins;
using COMMagiComUtils = BelviLix.Plugins.MagiCOM.MagiComUtils;
using System.Text.RegularExpressions;
using System.IO;

namespace DalneNex.Connect.AutoCAD
{
    public class ProductSelection : ProductSelectionBase
    {
        /// <summary>
        /// Feature class name; used to find the matching button in InitializeWithoutBelviLixCheck.
        /// </summary>
        private string className;

        public ProductSelection(ApplicationSettings settings, Common.Data.ConnectFeatureInfo feature)
            : base(settings, feature)
        {
            className = feature.ClassName;
        }

        /// <summary>
        /// Gets or sets <see cref="ApplicationSettings"/>
        /// </summary>
        public new ApplicationSettings Settings
        {
            // The cast requires the base settings to be this ApplicationSettings type; any other
            // type throws InvalidCastException.
            get { return (ApplicationSettings)base.Settings; }
            set { base.Settings = value; }
        }

        /// <summary>
        /// Null when there are no settings or no active button.
        /// </summary>
        protected override DalneNexConnectionInfo ConnectionInfo
            => Settings?.ActiveButton?.ConnInfo;

        /// <summary>
        /// Initialize 
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override bool Initialize(params object[] parameters)
        {
            // Initialize without BelviLix-check
            bool result = InitializeWithoutBelviLixCheck(parameters);

            // When plain use is not supported, a failed BelviLix check makes initialization fail
            // and shows an error.
            if (!Settings.PlainUseSupported)
            {
                // Check BelviLix is loaded before showing Magi940 & Custom window
                result &= MCUtils.IsBelviLixLoaded(true);
                // Because the results are combined with &=, the BelviLix check runs even after a
                // failed base initialization. This message also appears when only the base
                // initialization failed.
                if (!result)
                {
                    ErrorUtils.ShowErrorMessage(Resources.BelviLixNotLoaded, ConnectErrorCode.BELVILIX_NOT_LOADED);
                }
            }

            // Init dataset from BelviLix - to know whether to show sales area filter,
            HandleDatasetInfoInit();

            // Dataset info initialization has already run whatever this result is.
            return result;
        }

        /// <summary>
        /// Initialize without BelviLix check
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public bool InitializeWithoutBelviLixCheck(params object[] parameters)
        {
            // FirstOrDefault gives null when no button has this class name. Members that later use
            // ActiveButton would then throw NullReferenceException. The button is set before base
            // initialization, so ConnectionInfo already returns this button's info while that
            // runs.
            Settings.ActiveButton = Settings.AutoCADSettings.Buttons
                .ToList()
                .FirstOrDefault(c => c.ClassName == className);

            bool result = base.Initialize(parameters);

            return result;
        }


        #region Selection and database actions

        /// <summary>
        /// Select ducts and get their data
        /// </summary>
        /// <returns></returns>
        public DuctValues SelectDucts()
        {
            var inputData = new InputData();
            // Pressing ESC cancels the selection, and the cancel comes back as all-zero
            // DuctValues.
            return inputData.GetAirFlowsAndPressuresFromDucts("Select ducts for air handling unit and accept with ENTER key or continue without data with ESC key");
        }

        /// <summary>
        /// Select <see cref="RenriRix.Data.ProductData.OID"/> from selected AutoCAD object
        /// </summary>
        /// <param name="prompt">Prompt message</param>
        /// <param name="single">Select single or multiple objects</param>
        /// <returns>Product oid's as <see cref="List{String}"/></returns>
        public List<string> SelectProducts(string prompt, bool single)
        {
            List<string> oids = new List<string>();
            SelectObjectsRetVal val = SelectObjectsRetVal.OK;
            AcadHandlesList selectedObjectHandles = ACADUtils.SelectObjects(prompt, out val, single);

            // A cancel gives the same empty list as a selection with no products.
            if (val == SelectObjectsRetVal.Cancel)
                return oids;

            foreach (string objectHandle in selectedObjectHandles)
            {
                // Each picked object is resolved to its main part; First throws if none is
                // returned.
                string parentHandle = COMMagiComUtils.GetMagiComUtilsInstance()
                    .FindMainParts(new List<string>() { objectHandle })
                    .First();

                // Product manufacturer
                string mfgrName = (string)XDataUtils.GetXrecord(parentHandle, Settings.AppName, Settings.XRecordKeyManufacturerName);

                // If product is not from Manufacturer in this AutoCAD plugin, do not load search-results from BelviLix database, run original method
                if (!Settings.ManufacturerName.Equals(mfgrName))
                {
                    // The first object from another manufacturer stops the scan, and the keys
                    // gathered for earlier objects are returned.
                    return oids;
                }

                // The product key is stored under XRecordKey; objects without that record add
                // nothing.
                object product = XDataUtils.GetXrecord(parentHandle, Settings.AppName, Settings.XRecordKey);

                if (product != null)
                {
                    oids.Add((string)product);
                }
            }

            return oids;
        }

        /// <summary>
        /// Browse products
        /// </summary>
        /// <returns></returns>
        public bool BrowseProducts()
        {
            // The error is only shown; browsing continues even if BelviLix is not loaded.
            if (!Settings.PlainUseSupported && !MCUtils.IsBelviLixLoaded(20173206, true))
            {
                // The message is only shown, and browsing continues below.
                ErrorUtils.ShowErrorMessage(Resources.BelviLixNotLoaded, ConnectErrorCode.BELVILIX_NOT_LOADED);
            }

            // Uses the UI language name and the active button's connection settings.
            return base.BrowseProducts(MCUtils.GetLanguage().Name, Settings.ActiveButton.ConnSettings);
        }

        /// <summary>
        /// Browse custom environment
        /// </summary>
        /// <param name="invokerHandler">Handler for custom function invokes</param>
        /// <param name="checkBelviLixLoaded">Whether to check that BelviLix is loaded</param>
        /// <returns></returns>
        public bool BrowseCustom(CustomFunctionInvokeHandler invokerHandler = null, bool checkBelviLixLoaded = false)
        {
            // Runs only when the caller asks for it, and a failed check does not stop browsing.
            if (checkBelviLixLoaded && !MCUtils.IsBelviLixLoaded(20173206, showError: true))
            {
                ErrorUtils.ShowErrorMessage(Resources.BelviLixNotLoaded, ConnectErrorCode.BELVILIX_NOT_LOADED);
            }

            return base.BrowseCustom(MCUtils.GetLanguage().Name, Settings.ActiveButton.ConnSettings, invokerHandler);
        }

        /// <summary>
        /// Set custom landing page and should use connection settings or not
        /// </summary>
        /// <param name="url"></param>
        /// <param name="useConnectionSettings"></param>
        public void SetCustomLandingPage(string url, bool useConnectionSettings)
        {
            Settings.ActiveButton.ConnInfo.LandingPageUrl = url;
            // Custom mode is the inverse of the flag: passing true for useConnectionSettings sets
            // IsCustom to false.
            Settings.ActiveButton.ConnSettings.IsCustom = !useConnectionSettings;
        }

        /// <summary>
        /// Insert product
        /// </summary>
        /// <param name="productData"><see cref="ProductData"/> to insert</param>
        /// <returns></returns>
        protected override bool InsertProduct(ProductData productData)
        {
            // The single-product creator is built with the settings and the data, so Insert needs
            // no arguments.
            ProductCreator creator = new(Settings, productData);

            return creator.Insert();
        }

        /// <summary>
        /// Insert one product of a multi insert, as a single insert does
        /// </summary>
        /// <param name="productData"><see cref="ProductData"/> to insert</param>
        /// <returns></returns>
        protected override bool InsertProductIncremental(ProductData productData)
        {
            // Each item of a multi insert goes through the same path as a single insert.
            return InsertProduct(productData);
        }

        protected override bool InsertProduct(ProductDataSet productDataSet)
        {
            // For a product set the creator is built empty and receives the settings and set at
            // Insert.
            ProductCreator creator = new();
            return creator.Insert(Settings, productDataSet);
        }

        protected override void InsertHood(KitchenHood hood, bool isImport = false)
        {
            Product.HoodService service = new();
            // The hood is passed by reference, so the service can change the instance the caller
            // holds.
            service.InsertHood(Settings, ref hood, isImport, false);
        }

        protected override void UpdateHood(KitchenHood oldHood, KitchenHood newHood)
        {
            Product.HoodService service = new();
            service.UpdateHood(Settings, oldHood, newHood);
        }

        protected override void ReplaceHood(KitchenHood oldHood, KitchenHood newHood)
        {
            Product.HoodService service = new();
            service.ReplaceHood(Settings, oldHood, newHood);
        }

        protected override bool InsertVentilationCeilingProductGroup(VentCeilingProductGroup productGroup)
        {
            Product.VentilationCeilingService service = new();
            return service.InsertProductGroup(Settings, productGroup);
        }

        protected override bool ImportVentCeilingProductToDrawing(List<VentilationCeilingProduct> products)
        {
            Product.VentilationCeilingService service = new();
            return service.ImportProducts(Settings, products);
        }

        protected override List<T> GetSelectedProductsData<T>(string prompt, bool singleOnly = false)
        {
            // Same selection as the private overload, with the selected handles thrown away.
            return GetSelectedProductsData<T>(prompt, out _, singleOnly);
        }

        protected override KitchenHood GetSelectedHoodData(string prompt)
        {
            // Single selection; the handles are kept so the hood's main part can be found below.
            List<KitchenHood> map = GetSelectedProductsData<KitchenHood>(prompt, out AcadHandlesList selectedObjects, true);

            // Null means the user cancelled the selection.
            if (map == null)
            {
                // Do nothing, selection cancelled
                return null;
            }

            // The main part of the first selected object is checked again for the manufacturer,
            // and its hood JSON is read.
            string parentHandle = COMMagiComUtils.GetMagiComUtilsInstance().FindMainParts(new List<string>() { selectedObjects.First() }).First();

            string mfgrName = (string)XDataUtils.GetXrecord(parentHandle, Settings.AppName, Settings.XRecordKeyManufacturerName);

            if (!Settings.ManufacturerName.Equals(mfgrName))
            {
                throw new Exception("Selected object is not " + Settings.ManufacturerName + " hood.");
            }

            string hoodJson = (string)XDataUtils.GetXrecord(parentHandle, Settings.AppName, Settings.XRecordKey);
            KitchenHood hood = JsonConvert.DeserializeObject<KitchenHood>(hoodJson);
            // The returned hood carries the handle of its main part in the drawing.
            hood.ObjectHandle = parentHandle;

            return hood;
        }

        protected override List<VentilationCeilingProduct> GetSelectedVentilationCeilingProducts(string prompt)
        {
            List<VentilationCeilingProduct> products = GetSelectedProductsData<VentilationCeilingProduct>(prompt, out _, false);

            if (products == null)
            {
                // Selection cancelled
                return null;
            }

            foreach(VentilationCeilingProduct product in products)
            {
                // The airflow is read from the drawing part's set-airflow attribute rather than
                // taken from the JSON. It uses the ObjectHandle found in the product's JSON,
                // because the selection helper does not assign one.
                product.Airflow = COMMagiComUtils.GetMagiComUtilsInstance().GetPartAttribute<double>(product.ObjectHandle, "/part/qv_set/ls");
            }

            return products;
        }

        protected override DeviceGroupArea GetKitchenDeviceGroupArea(Common.Views.DeviceGroupMeasure.DeviceGroupType groupType = Common.Views.DeviceGroupMeasure.DeviceGroupType.VENTCEILING)
        {
            Product.HoodService service = new();
            // Only OUTDOORHOOD measures an area; every other type, including the default
            // VENTCEILING, is measured as a hood.
            if(groupType == Common.Views.DeviceGroupMeasure.DeviceGroupType.OUTDOORHOOD)
            {
                return service.MeasureKitchenDeviceGroupArea(false, "Measure the length of the area:", "Measure the width of the area:");
            }
            else
            {
                return service.MeasureKitchenDeviceGroupArea(false, "Measure the hood length:", "Measure the hood width:");
            }
        }

        private List<T> GetSelectedProductsData<T>(string prompt, out AcadHandlesList selectedObjects, bool singleOnly = false) where T : SelectionToolProduct
        {
            // Assigned at the start so the out parameter has a value even when the method returns
            // early.
            selectedObjects = new AcadHandlesList();
            SelectObjectsRetVal val = SelectObjectsRetVal.NoEntries;

            int i = 0;
            bool cond = true;
            List<T> productData = new List<T>();

            //Loop to continue product selection until some supported product(s) are selected
            while (cond && i < 1000)
            {
                selectedObjects = ACADUtils.SelectObjects(prompt, out val, singleOnly);

                if (val == SelectObjectsRetVal.NoEntries)
                {
                    // No objects selected
                    ErrorUtils.ShowErrorMessage("Invalid selection");
                    i++;
                    continue;
                }
                else if (val == SelectObjectsRetVal.Cancel)
                {
                    // Null tells a cancel apart from a failed selection, which gives an empty
                    // list.
                    return null;
                }

                // Keyed by main-part handle, so several picked objects belonging to one product
                // give one entry.
                Dictionary<string, string> products = new();
                foreach (string objectHandle in selectedObjects)
                {
                    // Skip MTEXT objects.
                    if (!ACADUtils.IsMTEXTObject(objectHandle))
                    {
                        var parentHandles = COMMagiComUtils.GetMagiComUtilsInstance().FindMainParts(new List<string>() { objectHandle }).ToList();

                        string parentHandle = parentHandles.First();

                        // An empty main-part handle means the object is not a product; the
                        // exception leaves the method, because the try block below does not cover
                        // it.
                        if (parentHandle != string.Empty)
                        {
                            string mfgrName = (string)XDataUtils.GetXrecord(parentHandle, Settings.AppName, Settings.XRecordKeyManufacturerName);
                            // A missing manufacturer record does not equal the configured name, so
                            // it also throws.
                            if (!Settings.ManufacturerName.Equals(mfgrName))
                            {
                                throw new Exception("Selected object is not " + Settings.ManufacturerName + " product.");
                            }

                            // The product key is read from the main part, which grouping also
                            // uses.
                            string productKey = (string)XDataUtils.GetXrecord(parentHandle, Settings.AppName, Settings.XRecordKey);

                            //Add product if we haven't added its parent before. Distinct products that belongs to the same group.
                            if (productKey != null && !products.ContainsKey(parentHandle))
                            {
                                products.Add(parentHandle, productKey);
                            }
                        }
                        else
                        {
                            throw new Exception("Selected object is not " + Settings.ManufacturerName + " product.");
                        }
                    }
                }

                try
                {
                    // Iterate through products by their parent ACADHandles.
                    foreach (var part in products)
                    {
                        // Each product JSON is deserialized. Position, direction and normal are
                        // then taken in world coordinates from the drawing's main part, so the
                        // drawing values replace whatever the JSON held.
                        T selectedProduct = JsonConvert.DeserializeObject<T>(part.Value);

                        // GET product instance's WCS point, direction & normal
                        selectedProduct.Position = COMMagiComUtils.GetMagiComUtilsInstance().GetPartAttribute<Point3D>(part.Key, "/part/position/wcs");
                        selectedProduct.Direction = COMMagiComUtils.GetMagiComUtilsInstance().GetPartAttribute<Vector3D>(part.Key, "/part/direction/wcs");
                        selectedProduct.Normal = COMMagiComUtils.GetMagiComUtilsInstance().GetPartAttribute<Vector3D>(part.Key, "/part/normal/wcs");

                        productData.Add(selectedProduct);
                    }
                }
                catch (Exception)
                {
                    // One failing product stops the rest. Products already added stay, and if any
                    // were added they are returned.
                    ErrorUtils.ShowErrorMessage("Getting product data failed.");
                }

                // With no usable product the user is warned and asked again.
                if (productData.Count == 0)
                {
                    // If zero supported product are seleted, show warning and restart
                    ErrorUtils.ShowErrorMessage("Invalid product selection.");
                }
                else
                {
                    // At least one product was read, so the selection is accepted.
                    cond = false;
                    break;
                }
                i++;
            }

            return productData;
        }

        protected override void FinalizeProductDataDataStream(ProductData productData)
        {
            // Assumes the data is ProductDataCloud; its part class ID gives the discipline used to
            // choose finalization.
            disciplineId discipline = CProductSearch.disciplineOfPartClass((partClassId)(int)((ProductDataCloud)productData).PartClassID);

            // MC and MCE disciplines are finalized with size data instead of family data.
            if (MCUtils.MCEdisciplines.Contains(discipline))
            {
                // For MC and MCE, also get features of the sizes, Only one family. (MC has built-in control for this.)
                Settings.ActiveButton.ConnSettings.CreateFamilyDatabase = false;
                Settings.ActiveButton.ConnSettings.CreateSizeDatabase = true;

                ProductDataHandler.FinalizeData(Settings.ActiveButton.ConnSettings, productData);
            }

            // Whatever the discipline, the shared connection settings end with family creation on
            // and size creation off.
            Settings.ActiveButton.ConnSettings.CreateFamilyDatabase = true;
            Settings.ActiveButton.ConnSettings.CreateSizeDatabase = false;
        }



        /// <inheritdoc/>
        protected override void UpdateConnectionInfo()
        {
            ConnectionSettings settings = Settings.ActiveButton.ConnSettings;

            // The operation fields are cleared on every update, so an operation set by
            // SetOperationData does not carry over to the next request.
            settings.Language = MCUtils.GetBelviLixLanguage();
            settings.OperationName = null;
            settings.OperationData = null;

            // Market area and version are only filled in when BelviLix is loaded; otherwise earlier
            // values remain.
            if (MCUtils.IsBelviLixLoaded(20173206, showError: false))
            {
                string productTypeText = string.Empty;
                string belvilixMarketArea = string.Empty;
                // When HPV is loaded it gives the first market area and the product type "MC".
                if (COMMagiComUtils.GetMagiComUtilsInstance().IsBelviLixForHpvLoaded())
                {
                    belvilixMarketArea = COMMagiComUtils.GetMagiComUtilsInstance().GetMarketAreaForHPV();
                    productTypeText = "MC";
                }

                if (COMMagiComUtils.GetMagiComUtilsInstance().IsBelviLixForMceLoaded())
                {
                    // "MCE" is used only when HPV did not already set the type. A non-empty MCE
                    // market area replaces the HPV one; with HPV area "A" and an empty MCE area,
                    // "A" remains.
                    if (string.IsNullOrEmpty(productTypeText))
                    {
                        productTypeText = "MCE";
                    }

                    string areaForMCE = COMMagiComUtils.GetMagiComUtilsInstance().GetMarketAreaFoMCE();
                    if (!string.IsNullOrEmpty(areaForMCE))
                    {
                        belvilixMarketArea = areaForMCE;
                    }
                }

                // With no market area from either source, "ALL" is used.
                settings.MarketArea = (string.IsNullOrEmpty(belvilixMarketArea)) ? "ALL" : belvilixMarketArea;


                string belvilixVersionString = COMMagiComUtils.GetMagiComUtilsInstance().GetExcludeVersion();

                if (!string.IsNullOrWhiteSpace(belvilixVersionString))
                {
                    // Only the first run of digits counts: "v24.1" gives 24, and AppVersion
                    // becomes "MC24", or just "24" when no product type was set. A string with no
                    // digits makes int.Parse throw FormatException.
                    int productVersion = int.Parse(Regex.Match(belvilixVersionString, "[0-9]+").Value);
                    settings.AppVersion = $"{productTypeText}{productVersion}";
                }
            }
        }
        /// <summary>
        /// Sets operation as being field, and data to be post-processed
        /// </summary>
        protected override void SetOperationData(string operationName, object operationData)
        {
            // Stored on the active button's connection settings until the next
            // UpdateConnectionInfo clears it.
            ConnectionSettings connectionSettings = Settings.ActiveButton.ConnSettings;

            connectionSettings.OperationName = operationName;
            connectionSettings.OperationData = operationData;
        }

        /// <summary>
        /// Passes null when there are no settings or no active button.
        /// </summary>
        protected override bool TryGetAndSetDatasetInfoToConnectionInfo() => TryGetAndSetDatasetInfoToConnectionInfo(this.Settings?.ActiveButton?.ConnInfo);

        public bool TryGetAndSetDatasetInfoToConnectionInfo(DalneNexConnectionInfo info)
        {
            try
            {
                // Ensure environment HAS at least version 20.2.4.200.
                bool hasRequiredBelviLixVersion = HasBelviLixAccessSupportingGetDatasetStream();
                // Older BelviLix versions cannot supply the dataset stream, so this is logged as a
                // warning and reported as false.
                if (!hasRequiredBelviLixVersion)
                {
                    ErrorUtils.LogError(
                        "Required BelviLix API version not available for getting Dataset stream.",
                        null,
                        ConnectErrorLevel.Warning,
                        ConnectErrorCode.NO_BELVILIX_API);
                    return false;
                }

                // Reached only when the required BelviLix version is present.
                return GetAndSetDatasetInfoToConnectionInfoIfValid(info);
            }
            catch (Exception exception)
            {
                // Any exception while reading the dataset is logged as a warning and reported as
                // false, never thrown.
                ErrorUtils.LogError(
                    Resources.ErrorGetBelviLixDatasetFailed,
                    exception,
                    ConnectErrorLevel.Warning,
                    ConnectErrorCode.DATASET_NOT_FOUND);
                return false;
            }
        }

        protected bool HasBelviLixAccessSupportingGetDatasetStream()
        {
            // Uses the same IsBelviLixLoaded check as the browse methods, with a different
            // required-version number.
            return MCUtils.IsBelviLixLoaded(20214200, true);
        }

        protected override MemoryStream GetBelviLixDatasetStream()
        {
            return COMMagiComUtils.GetMagiComUtilsInstance().GetDatasetStream();
        }

        #endregion

		#region Helpers
		public string GetUILanguage()
        {
            // The same BelviLix language that UpdateConnectionInfo writes to the connection
            // settings.
            return MCUtils.GetBelviLixLanguage();
        }

		#endregion
	}
}

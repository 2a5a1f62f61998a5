using Welvidor.WPFAPI.Utils;
using BelviLix.AutoDesign.Common.Utils;
using BelviLix.Plugins.MagiDefines;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BelviLix.Plugins;
using Microsoft.Win32;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.Enums;
using DalneNex.Connect.Common.Models;
using DalneNex.Connect.Common.Views;
using static DalneNex.Connect.Common.Views.DeviceGroupMeasure;
using RenriRix;
using RenriRix.Data;
using RenriRix.Data.Items;
using RenriRix.Enums;
using RenriRix.Extensions;
using RenriRix.Handlers;
using RenriRix.Utils;
using Newtonsoft.Json;
using RenriRix.Data.Cloud;
using RenriRix.Events;
using DalneNex.Connect.Common.ViewModels;
using ActivityCode = RenriRix.Data.Items.ActivityCode;
using System.Threading;
using System.Windows.Threading;
using DalneNex.Connect.Common.Utils;
using System.Linq.Expressions;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Documents;

namespace DalneNex.Connect.Common.Product
{
    public abstract class ProductSelectionBase
    {
        /// <summary>
        /// True while an asynchronous browse is running
        /// </summary>
        public bool IsBrowsing;

        /// <summary>
        /// list of belvilix systems (Ex: Supply, Extract, Other)
        /// </summary>
        public List<BelviLixProjectSystem> BelviLixSystems { get; set; }
        
        public string JsonData { get; set; }

        public object OperationData
        {
            get { return ConnectionInfo.OperationData; }
            set { ConnectionInfo.OperationData = value; }
        }

        /// <summary>
        /// Some information about the connection
        /// </summary>
        protected abstract DalneNexConnectionInfo ConnectionInfo { get; }

        /// <summary>
        /// Flags (and some added info) regarding overall feature setups
        /// </summary>
        protected ConnectFeatureInfo FeatureInfo { get; set; }

        /// <summary>
        /// Current running instance of Browse Result after valid browse.
        /// </summary>
        public BrowseResult BrowseResult { get; set; }

        /// <summary>
        /// Current cloud operation info
        /// </summary>
        public OperationSwitchInfo SwitchInfo => BrowseResult?.SwitchInfo;

        /// <summary>
        /// Product data set result from last (save launch) browse
        /// </summary>
        public ProductDataSet ProductDataSet => BrowseResult?.ProductDataSet;

        /// <summary>
        /// Optional custom data received from the cloud.
        /// Using the arrived custom data cast using BrowseResult:Casts
        /// </summary>
        public object CustomData => BrowseResult?.CustomResponse;

        /// <summary>
        /// Method to perform operations after the multi-product insertion is up
        /// and ready but before inserting/sending them
        /// </summary>
        public delegate void HandleDataBeforeInsert(string customData);

        /// <summary>
        /// Provide Cancellation Token for Multi insertion within the MultiInsertHandler
        /// </summary>
        protected CancellationToken CurrentMultiInsertCancellationToken { get; set; }

        protected ProductSelectionBase(CommonSettings settings, ConnectFeatureInfo feature)
        {
            Settings = settings;
            FeatureInfo = feature;
        }

        /// <summary>
        /// Common settings for the product selection
        /// </summary>
        public CommonSettings Settings { get; set; }

        /// <summary>
        /// Initialize the the Browsing
        /// </summary>
        /// <param name="parameters"></param>
        public virtual bool Initialize(params object[] parameters)
        {
            JsonData = string.Empty;
            BrowseResult = null;

            try
            {
                UpdateConnectionInfo();
                return true;
            }
            catch (Exception ex)
            {
                ErrorUtils.HandleError(ex, ConnectErrorLevel.ERROR, ConnectErrorCode.ErrorCommandProductSelectionFailed, true);
                return false;
            }
        }

        /// <summary>
        /// Set the operation specific data (in plugin session) to the connection information
        /// </summary>
        /// <param name="operationName"></param>
        /// <param name="operationData"></param>
        protected abstract void SetOperationData(string operationName, object operationData);

        [Obsolete("Do not use! NO NEW Add-methods!! Always split into Browse and Insert!!")]
        public void AddHoodProduct(DalneNexConnectionInfo connectionInfo, string belviLixLanguage,
            string jsonData, List<BelviLixProjectSystem> systems)

        {
            using (new CultureSettings(belviLixLanguage))
            {
                BrowseResult = BrowserManager.Instance.Browse(connectionInfo, jsonData);

                var productDataSet = BrowseResult?.ProductDataSet;
                if (productDataSet != null)
                {
                    KitchenHood hood = new KitchenHood(productDataSet, systems, Settings.ManufacturerName);
                    HoodInsertView hoodView = new HoodInsertView(hood, Settings.Platform);
                    if (hoodView.ShowHoodView(out hood))
                    {
                        InsertHood(hood);
                    }
                }
            }
        }

        /// <summary>
        /// Browse the products
        /// </summary>
        /// <param name="language">BelviLix language to insert properly to props</param>
        /// <param name="connectionInfo">Connection information to use for the new browse</param>
        /// <param name="realDialog">True if presented with true KAR UI, otherwise unwanted invisibility behavior</param>
        /// <returns>True if valid data was returned</returns>
        public bool BrowseProducts(string language, DalneNexConnectionInfo connectionInfo, bool realDialog = true)
        {
            using (new CultureSettings(language))
            {
                BrowseResult = BrowserManager.Instance.Browse(connectionInfo, JsonData, realDialog: realDialog);

                return BrowseResult != null && BrowseResult.HasProductDatas;
            }
        }

        /// <summary>
        /// Browse the products (as asynchronous task)
        /// </summary>
        /// <param name="language">BelviLix language to insert properly to props</param>
        /// <param name="connectionInfo">Connection information to use for the new browse</param>
        /// <returns>True if valid data was returned</returns>
        public async Task<bool> BrowseProductsAsync(string language, DalneNexConnectionInfo connectionInfo)
        {
            using (new CultureSettings(language))
            {
                try
                {
                    // The finally block resets IsBrowsing even when BrowseAsync throws, so the
                    // flag cannot stay set after a failed browse.
                    IsBrowsing = true;
                    BrowseResult = await BrowserManager.Instance.BrowseAsync(connectionInfo, JsonData);
                    return BrowseResult != null && BrowseResult.HasProductDatas;
                }
                finally
                {
                    IsBrowsing = false;
                }
            }
        }

        /// <summary>
        /// Browse the custom information
        /// </summary>
        /// <param name="language">BelviLix language to insert properly to props</param>
        /// <param name="connectionInfo">Connection information to use for the new browse</param>
        /// <param name="invokerHandler">If you have implemented CustomFunctionInvokeHandler, add that also</param>
        /// <param name="realDialog">True if presented with true KAR UI, otherwise unwanted invisibility behavior</param>
        /// <returns>True if a valid custom response was received</returns>
        public bool BrowseCustom(string language, DalneNexConnectionInfo connectionInfo, CustomFunctionInvokeHandler invokerHandler = null, bool realDialog = true)
        {
            // Marks the shared connection info as a custom browse. The flag stays set on that
            // object after this call returns.
            connectionInfo.IsCustom = true;

            using (new CultureSettings(language))
            {
                BrowseResult = BrowserManager.Instance.Browse(connectionInfo, JsonData, invokerHandler, realDialog);

                return (BrowseResult?.HasCustomResponse ?? false);
            }
        }

        /// <summary>
        /// Export selected product to file
        /// </summary>
        public void ExportProduct<T>(string prompt, string fileExtension) where T : SelectionToolProduct
        {
            List<T> products = GetSelectedProductsData<T>(prompt);

            if (products != null && products.Count > 0)
            {
                // Only the first selected product's manufacturer is checked, and one mismatch
                // rejects the whole export.
                if (products[0].ManufacturerName != Settings.ManufacturerName)
                {
                    MessageBox.Show("Selected object is invalid.", Settings.AppName);
                    return;
                }

                string defaultFileName = "Export";
                if (products.Count == 1)
                {
                    // Characters that are invalid in file names are removed from the product code
                    // before it is used as the file name.
                    defaultFileName = string.Concat(products[0].SelectionToolProductDatas.ProductDataList[0].ProductCode.Split(Path.GetInvalidFileNameChars()));
                }

                // Date parts are not zero-padded, so for example 1 March 2024 at 9:05 and 13
                // January 2024 at 0:05 both produce 2024130905... patterns of differing lengths,
                // and different times can produce the same suffix.
                defaultFileName += $"_{DateTime.Now.Year}{DateTime.Now.Month}{DateTime.Now.Day}{DateTime.Now.Hour}{DateTime.Now.Minute}";

                var saveFileDialog = new SaveFileDialog
                {
                    FileName = defaultFileName + "." + fileExtension,
                    Filter = $"Selection tool export (*.{fileExtension})|*.{fileExtension}|All files (*.*)|*.*",
                    DefaultExt = fileExtension
                };

                var result = saveFileDialog.ShowDialog();
                if (result != null && (bool)result)
                {
                    string toExport = JsonConvert.SerializeObject(products, Formatting.Indented);

                    using (StreamWriter exportFile = new StreamWriter(saveFileDialog.FileName))
                    {
                        exportFile.Write(toExport);
                    }
                }
            }
            else
            {
                MessageBox.Show("No object was selected or the selected object is invalid.", Settings.AppName);
            }
        }

        /// <summary>
        /// Import hood from a file
        /// </summary>
        /// <param name="systems">belvilix systems to hood</param>
        public virtual void ImportHood(List<BelviLixProjectSystem> systems)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "Hood export file (*.mchood)|*.mchood|All files (*.*)|*.*"
            };

            var result = openFileDialog.ShowDialog();
            if (result != null && (bool) result)
            {
                if (Path.GetExtension(openFileDialog.FileName) == ".mchood")
                {
                    using (StreamReader importFile = new StreamReader(openFileDialog.FileName))
                    {
                        List<KitchenHood> importedHood = null;
                        try
                        {
                            importedHood = JsonConvert
                                .DeserializeObject<List<KitchenHood>>(importFile.ReadToEnd());

                            // Init(true) runs before Systems is assigned, so the hood has not been
                            // given the current project systems when Init runs.
                            importedHood.ForEach(hood =>
                            {
                                hood.Init(true);
                                hood.Systems = systems;
                            });
                        }
                        catch (Exception e)
                        {
                            ErrorUtils.ShowErrorMessage($"The imported hood file could not be read: {e.Message}");
                        }

                        // If the file could not be read, importedHood is null and this falls
                        // through to the "does not contain" message after the read error has
                        // already been shown. Only the first hood's manufacturer is checked.
                        if (importedHood?[0].ManufacturerName == Settings.ManufacturerName)
                        {
                            importedHood?.ForEach(hood =>
                            {
                                List<KeyValuePair<string, string>> levels = GetLevels();

                                HoodInsertView hoodView = new HoodInsertView(hood, Settings.Platform, true, levels);
                                if (hoodView.ShowHoodView(out hood))
                                {
                                    InsertHood(hood, true);
                                }
                            });
                        }
                        else
                        {
                            ErrorUtils.ShowErrorMessage($"Selected file does not contain {Settings.ManufacturerName} hoods.");
                        }
                    }
                }
                else
                {
                    ErrorUtils.ShowErrorMessage("Only .mchood files can be imported.");
                }
            }
        }

        /// <summary>
        /// Select the ventilation ceiling import file
        /// </summary>
        /// <returns>Ventilation ceiling exported products</returns>
        public virtual List<VentilationCeilingProduct> SelectVentilationCeilingImportFile()
        {
            List<VentilationCeilingProduct> importedProducts = null;

            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "Ventilation ceiling export file (*.mcceiling)|*.mcceiling|All files (*.*)|*.*"
            };

            var result = openFileDialog.ShowDialog();

            // A file without the .mcceiling extension is ignored without any message, and the
            // method returns null.
            if (result != null && (bool)result && Path.GetExtension(openFileDialog.FileName) == ".mcceiling")
            {
                using (StreamReader importFile = new StreamReader(openFileDialog.FileName))
                {
                    try
                    {
                        importedProducts = JsonConvert.DeserializeObject<List<VentilationCeilingProduct>>(importFile.ReadToEnd());
                    }
                    catch (Exception e)
                    {
                        ErrorUtils.ShowErrorMessage($"The ventilation ceiling file could not be read: {e.Message}");
                    }
                }
            }

            return importedProducts;
        }

        /// <summary>
        /// Import the ventilation ceiling products
        /// </summary>
        /// <param name="products">Products to import</param>
        /// <param name="systems">Belvilix systems</param>
        /// <returns>True if the ventilation ceiling products are imported successfully</returns>
        public virtual bool ImportVentilationCeilingProducts(List<VentilationCeilingProduct> products, List<BelviLixProjectSystem> systems)
        {
            // Returns false without showing the dialog when there is nothing to import, and also
            // when the dialog is cancelled.
            if (products == null || products.Count == 0)
            {
                return false;
            }

            List<KeyValuePair<string, string>> levels = GetLevels();
            VentilationCeilingImportView view = new VentilationCeilingImportView(new VentilationCeilingImportViewModel(products, systems), Settings.Platform, levels);
            // ShowDialog returns a nullable bool, so only an explicit true counts as confirmation.
            bool? ok = view.ShowDialog();

            if (ok == true)
            {
                return ImportVentCeilingProductToDrawing(products);
            }

            return false;
        }

        /// <summary>
        /// Get the selected product data to handle
        /// </summary>
        /// <param name="productData">Selected product data</param>
        [Obsolete("Is this function obsolete?")]
        private void HandleSelectionToolProductData(ProductData productData)
        {
            if (productData != null)
            {
                FinalizeProductDataDataStream(productData);
                InsertProduct(productData);
            }
        }

        /// <summary>
        /// Finalize product data with metadata stream
        /// </summary>
        /// <param name="productData">Selected product data</param>
        protected abstract void FinalizeProductDataDataStream(ProductData productData);

        /// <summary>
        /// Insert a selection tool product to the drawing
        /// </summary>
        /// <param name="productData">Product data</param>
        protected abstract bool InsertProduct(ProductData productData);

        /// <summary>
        /// Insert a selection tool product to the drawing
        /// </summary>
        /// <param name="productDataSet">Product dataset</param>
        protected abstract bool InsertProduct(ProductDataSet productDataSet);

        protected abstract void InsertHood(KitchenHood kitchenHood, bool isImport = false);

        protected abstract bool InsertVentilationCeilingProductGroup(VentCeilingProductGroup productGroup);

        /// <summary>
        /// Update the belvilix connection info
        /// </summary>
        protected abstract void UpdateConnectionInfo();

        /// <summary>
        /// Update the selected hood 
        /// </summary>
        /// <param name="oldHood">Selected hood</param>
        /// <param name="newHood">Edited hood</param>
        protected abstract void UpdateHood(KitchenHood oldHood, KitchenHood newHood);

        /// <summary>
        /// Replace the selected hood
        /// </summary>
        /// <param name="oldHood">Selected hood</param>
        /// <param name="newHood">Edited hood</param>
        protected abstract void ReplaceHood(KitchenHood oldHood, KitchenHood newHood);

        /// <summary>
        /// Try to get the dataset information and set it to the connection info
        /// </summary>
        /// <returns>True if the dataset information was set</returns>
        protected abstract bool TryGetAndSetDatasetInfoToConnectionInfo();

        /// <summary>
        /// Get the BelviLix dataset as a data stream
        /// </summary>
        /// <returns>Dataset stream</returns>
        protected abstract MemoryStream GetBelviLixDatasetStream();

        /// <summary>
        /// Get the levels
        /// </summary>
        /// <returns>Get the levels</returns>
        protected virtual List<KeyValuePair<string, string>> GetLevels()
        {
            return null;
        }

        /// <summary>
        /// Get the product data of the selected products
        /// </summary>
        /// <param name="prompt">prompt to ask from the user</param>
        /// <param name="singleOnly">True to allow selection of one product only</param>
        /// <returns>List of selected product information</returns>
        protected virtual List<T> GetSelectedProductsData<T>(string prompt, bool singleOnly = false)
            where T : SelectionToolProduct
        {
            return new List<T>();
        }

        /// <summary>
        /// Get the selected hood data
        /// </summary>
        /// <param name="prompt">prompt to ask from the user</param>
        /// <returns>Selected hood information</returns>
        protected virtual KitchenHood GetSelectedHoodData(string prompt)
        {
            return new KitchenHood();
        }

        /// <summary>
        /// Get the data of the Kitchen device group area.
        /// </summary>
        /// <returns></returns>
        protected virtual DeviceGroupArea GetKitchenDeviceGroupArea(DeviceGroupType groupType = DeviceGroupType.KitchenHoodGroup)
        {
            return new DeviceGroupArea();
        }

        /// <summary>
        /// Insert selection tool products to the drawing
        /// </summary>
        /// <returns>True if the products were inserted successfully, otherwise false</returns>
        public virtual bool InsertProducts()
        {
            // Throws here rather than returning false, so callers must browse successfully before
            // inserting.
            if (BrowseResult == null)
            {
                throw new NullReferenceException("BrowseResult is null.");
            }

            // The products were already placed while the browse was running, so this only reports
            // whether that whole browse completed successfully.
            if (BrowseResult.InsertDuringBrowsing)
            {
                return BrowseResult.IsCompleteSuccess();
            }

            if (BrowseResult.IsMultiInsert)
            {
                return HandleMultiInsertInsert(ConnectionInfo, BrowseResult);
            }

            return InsertProducts(BrowseResult.ProductDataSet);
        }

        /// <summary>
        /// Handle hood insert
        /// </summary>
        /// <param name="systems">Belvilix systems</param>
        /// <returns>True if hood inserted</returns>
        public virtual bool InsertHoodProduct(List<BelviLixProjectSystem> systems)
        {
            KitchenHood hood = new KitchenHood(BrowseResult?.ProductDataSet, systems, Settings.ManufacturerName);
            var hoodView = new HoodInsertView(hood, Settings.Platform);

            if (hoodView.ShowHoodView(out hood))
            {
                InsertHood(hood);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handle  ventilation ceiling products insert
        /// </summary>
        /// <param name="systems">Belvilix systems</param>
        /// <returns>True if ceiling product inserted</returns>
        public virtual bool InsertVentilationCeilingProducts(List<BelviLixProjectSystem> systems)
        {
            VentCeilingProductGroup productGroup =
                new VentCeilingProductGroup(BrowseResult.ProductDataSet, Settings.ManufacturerName);

            VentilationCeilingProductsView view =
                new VentilationCeilingProductsView(new VentilationCeilingProductsViewModel(productGroup, systems));

            if (view.ShowDialog() == true)
            {
                return InsertVentilationCeilingProductGroup(productGroup);
            }

            return false;
        }

        /// <summary>
        /// Insert selection tool products to the drawing.
        /// </summary>
        /// <param name="productDataSet"></param>
        /// <returns></returns>
        protected virtual bool InsertProducts(ProductDataSet productDataSet)
        {
            bool success = true;
            if (productDataSet?.ProductDataList != null)
            {
                if (productDataSet.IsProductPackage)
                {
                    success &= InsertProduct(productDataSet);
                }
                else
                {
                    foreach (var productData in productDataSet.ProductDataList)
                    {
                        // InsertAttempted is set before the call, so a product whose insert throws
                        // is left marked as attempted, not as failed.
                        productData.InsertState = InsertState.InsertAttempted;
                        bool insertOk = InsertProduct(productData);
                        productData.InsertState = insertOk ? InsertState.InsertedSuccessfully : InsertState.InsertFailed;
                        success &= insertOk;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Insert single product
        /// </summary>
        /// <param name="productData">Product data to insert</param>
        /// <returns>True if product inserted successfully</returns>
        protected virtual bool InsertProductIncremental(ProductData productData)
        {
            throw new NotImplementedException(
                "InsertProductIncremental defined in ProductSelectionBase is not overriden in platform specific code.");
        }

        /// <summary>
        /// Several subscribers can receive the same args. Locking on args and checking Handled
        /// inside the lock lets exactly one of them run the insert, even when events arrive on
        /// different threads.
        /// </summary>
        private void OnInsertRequestedHandler(object sender, InsertRequestedEventArgs args)
        {
            if (args != null)
            {
                // Only the first window needs to react to setup the handler
                // This is done through argument handled flag.
                lock (args)
                {
                    if (args.Handled)
                    {
                        return;
                    }

                    args.Handled = true;

                    //Ensure this is executed on UI thread
                    //If this results to a deadlock, we have a problem because BelviLix callers are often blocked when calling the API,
                    //and Revit then cannot open an UI window in UI thread, since BelviLix has blocked the thread.
                    //This is only possible deadlock in this case (two UI threads call BelviLix and neither one of them can progress).
                    //However, our BelviLix connect implementation should be waiting for UI thread idle before insertions.
                    //And the whole Multi Insert (and launch) should not be done so close to idle...
                    //<< Be aware that if you make changes here that might be possible...
                    UiDispatcherHandler.DoActionOnUiDispatcher(() => { InsertProductForMultiInsert(args.ProductData); });
                }
            }
        }

        //This is the handler for MultiInsert insert request
        private void InsertProductForMultiInsert(ProductData productData)
        {
            try
            {
                productData.InsertState = InsertState.InsertAttempted;
                bool insertOk = InsertProductIncremental(productData);
                // When the insert succeeds but some variant is not yet completed, the state stays
                // InsertAttempted rather than InsertedSuccessfully. The product counts as done
                // only after all its VariantIDs report IsCompleted.
                if (insertOk)
                {
                    //If variants, then you are not successful until ALL of them are inserted successfully
                    if (productData.VariantIDs == null || !productData.VariantIDs.Values.ToList()
                        .Exists(val => (val.IsCompleted() == false)))
                    {
                        productData.InsertState = InsertState.InsertedSuccessfully;
                    }
                }
                else
                {
                    productData.InsertState = InsertState.InsertFailed;
                }
            }
            catch (Exception ex)
            {
                //Log the error, but we do not halt further insertions
                ErrorUtils.LogMessage(ex.ToString(), ConnectErrorLevel.ERROR);
                productData.InsertState = InsertState.InsertFailed;
            }
        }

        /// <summary>
        /// Subscribes before handing over to the handler, so insert requests raised during
        /// HandleMultiInsertInsert reach OnInsertRequestedHandler. Each call adds another
        /// subscription and none is removed here, so repeated multi inserts keep earlier instances
        /// subscribed; the Handled flag limits the work to one subscriber per request.
        /// </summary>
        private bool HandleMultiInsertInsert(DalneNexConnectionInfo connectionInfo, BrowseResult browseResult)
        {
            bool outcome = false;
            MultiInsertHandler.Instance.InsertRequested += OnInsertRequestedHandler;
            // Uses the ConnectionInfo and BrowseResult properties, not the parameters, so the
            // arguments passed in have no effect on what gets inserted.
            outcome = MultiInsertHandler.Instance.HandleMultiInsertInsert(ConnectionInfo, BrowseResult);
            return outcome;
        }


        /// <summary>
        /// Get all the selected hood data
        /// </summary>
        public DalneNex.Connect.Common.Models.KitchenHood PreEditHood(string prompt)
        {
            KitchenHood hood = GetSelectedHoodData(prompt);

            if (hood == null)
            {
                return null;
            }

            var devices = hood.Devices;
            double extractValue = 0;
            double supplyValue = 0;

            foreach (var device in devices)
            {
                switch (device.DeviceType)
                {
                    case HoodDeviceType.Extract:
                        extractValue += device.Airflow;
                        break;
                    case HoodDeviceType.Supply:
                        supplyValue += device.Airflow;
                        break;
                }
            }

            HoodEditData data = new HoodEditData
            {
                ProductCode = hood.ProductCode,
                QmodelParams = hood.QmodelParams,
                ExtractAirflow = extractValue,
                SupplyAirflow = supplyValue,
                InstallationType = (int)hood.InstallationType,
                StoredEditData = hood.StoredEditData
            };

            SetOperationData("Edit", data);

            return hood;
        }

        //Function for second api call of edit, product update does not use this method!
        public void PostEditHood(KitchenHood oldHood, List<BelviLixProjectSystem> systems)
        {
            var newHood = new DalneNex.Connect.Common.Models.KitchenHood(BrowseResult?.ProductDataSet, systems, Settings.ManufacturerName);

            if (oldHood.Compare(newHood))
            {
                UpdateHood(oldHood, newHood);
            }
            else
            {
                ReplaceHood(oldHood, newHood);
            }
        }

        /// <summary>
        /// Get the kitchen device group area
        /// </summary>
        /// <returns>True if the calculation is done, otherwise false</returns>
        public bool MeasureDeviceGroupArea(DeviceGroupType groupType = DeviceGroupType.KitchenHoodGroup)
        {
            bool done = false;
            bool calcDone = true;
            DeviceGroupArea area = null;

            while (done == false)
            {
                area = GetKitchenDeviceGroupArea(groupType);
                DeviceGroupMeasure measureView = new DeviceGroupMeasure(area, groupType);
                var action = measureView.ShowView();

                switch (action)
                {

                    case DeviceGroupAction.Accepted:
                        if (groupType == DeviceGroupType.KitchenHoodGroup)
                            SetOperationData("DeviceGroupArea", area);
                        calcDone = true;
                        done = true;
                        break;
                    case DeviceGroupAction.Cancelled:
                        done = true;
                        calcDone = false;
                        break;
                    case DeviceGroupAction.MeasureAgain:
                        continue;
                }
            }

            if (!calcDone)
            {
                return false;
            }

            // area comes from the last dialog shown, which was accepted.
            VentilationCeilingInputData data = new VentilationCeilingInputData
            {
                AreaLength = area.Length,
                AreaWidth = area.Width
            };

            if (area.SelectProducts)
            {
                // The base GetSelectedVentilationCeilingProducts returns null, so a platform that
                // sets SelectProducts has to override it or this loop throws.
                List<VentilationCeilingProduct> products =
                    GetSelectedVentilationCeilingProducts("Select ventilation ceiling products:");

                // Airflows are summed per product type, for example two extract devices at 100 and
                // 150 give an ExtractDevicesAirflow of 250. Product types outside these three
                // cases are left out of the totals.
                foreach (VentilationCeilingProduct product in products)
                {
                    switch (product.ProductType)
                    {
                        case CeilingProductType.ExtractDevice:
                            data.ExtractDevicesAirflow += product.Airflow;
                            break;

                        case CeilingProductType.SupplyDevice:
                            data.SupplyDevicesAirflow += product.Airflow;
                            break;

                        case CeilingProductType.Ozonator:
                            data.OzonatorsAirflow += product.Airflow;
                            break;
                    }
                }
            }

            if (groupType == DeviceGroupType.VentilationCeilingGroup)
                SetOperationData("CeilingProductsInput", data);

            return calcDone;
        }

        /// <summary>
        /// Get the ventilation ceiling products.
        /// </summary>
        /// <param name="prompt">Prompt to the user</param>
        /// <returns></returns>
        protected virtual List<VentilationCeilingProduct> GetSelectedVentilationCeilingProducts(string prompt)
        {
            return null;
        }


        /// <summary>
        /// Insert ventilation ceiling products to the drawing.
        /// </summary>
        /// <returns></returns>
        protected virtual bool ImportVentCeilingProductToDrawing(List<VentilationCeilingProduct> products)
        {
            return false;
        }

        /// <summary>
        /// Set the product set info to connection info..
        /// </summary>
        protected void HandleDatasetInfoInit()
        {
            if (FeatureInfo.ShouldGetDatasetStream && TryGetAndSetDatasetInfoToConnectionInfo())
            {
                if (FeatureInfo.ShouldInitDatasetMetaImmediatelyAfterReceivingStream)
                {
                    ErrorUtils.LogMessage("Dataset meta data read from the stream.", ConnectErrorLevel.INFO);
                    if (ConnectionInfo.HasDatasetInfoAvailable == false)
                        return;

                    ConnectionInfo.DatasetInfo.InitializeDatasetEntries();
                }
            }
        }

        /// <summary>
        /// Try to get the BelviLix Dataset in the form of a specialized data stream.
        /// </summary>
        /// <returns>True if an information stream was set to |info|</returns>
        protected bool GetAndSetDatasetInfoToConnectionInfoIfValid(DalneNexConnectionInfo info)
        {
            if (info == null) return false;

            var stream = GetBelviLixDatasetStream();
            var datasetInfo = new BelviLixDatasetInfo { DatasetStream = stream };

            var success = datasetInfo.HasDatasetInfoAvailable;
            if (success)
            {
                info.DatasetInfo = datasetInfo;
                ErrorUtils.LogMessage($"BelviLix Dataset stream (length={stream.Length}) received from API.", ConnectErrorLevel.INFO, ConnectErrorCode.InfoGetBelviLixDatasetSuccessful);
            }

            return success;
        }

    }
}

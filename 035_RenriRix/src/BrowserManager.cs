using System;
using System.Threading.Tasks;
using EO.WebBrowser;
using RenriRix.Data;
using RenriRix.Data.Cloud;
using RenriRix.Enums;
using RenriRix.Extensions;
using RenriRix.Handlers;

namespace RenriRix
{
    /// <summary>
    /// Owner of the product-selection browser: opens the product page for a connection, lets
    /// <see cref="FunctionInvokeHandler"/> handle the page's calls and gives back what the page selected.
    /// </summary>
    public class BrowserManager
    {
        private static readonly object instanceLock = new object();
        private static BrowserManager instance;

        private WebView view;
        private readonly FunctionInvokeHandler functionInvokeHandler = new FunctionInvokeHandler();

        /// <summary> True while a browser view is open. </summary>
        public static bool HasInstance => instance?.view != null;

        public static BrowserManager Instance
        {
            get
            {
                lock (instanceLock)
                {
                    return instance ??= new BrowserManager();
                }
            }
        }

        /// <summary> The feature of the open page. </summary>
        public string CurrentFeatureKey { get; private set; }

        public bool IsVisible => view != null && !view.IsClosed;

        /// <summary> The info-bar messages shown in the open page. </summary>
        public System.Collections.Generic.List<(string Message, ErrorLevel Level)> ShownMessages { get; } = new();

        /// <summary>
        /// Shows a message in the open browser window's info bar; false when no window can show it.
        /// </summary>
        public bool ShowMessage(string message, ErrorLevel level)
        {
            if (!IsVisible)
                return false;
            ShownMessages.Add((message, level));
            return true;
        }

        public void CloseOrHideBrowserDialog() => view?.Close();

        /// <summary>
        /// Opens the product page of the connection and returns what the page gave when it closed (null when the
        /// browse failed).
        /// </summary>
        /// <param name="info">Connection information; completed here</param>
        /// <param name="jsonData">Data the page can ask for (operation data), when the connection has none</param>
        /// <param name="invokerHandler">The host's own handling of page calls</param>
        /// <param name="realDialog">False to browse without showing the window</param>
        public BrowseResult Browse(DalneNexConnectionInfo info, string jsonData, CustomFunctionInvokeHandler invokerHandler = null, bool realDialog = true)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));
            try
            {
                if (EssentialObjectsHandler.EOEngine == null)
                    EssentialObjectsHandler.RuntimeInitialization();

                ConnectionInfoHandler.CompleteDalneNexConnectionInfo(info);
                if (info.OperationData == null && !string.IsNullOrEmpty(jsonData))
                    info.OperationData = jsonData;

                functionInvokeHandler.ResetValues();
                functionInvokeHandler.Info = info;
                functionInvokeHandler.CustomFunctionInvokerHandler = invokerHandler;
                CurrentFeatureKey = info.FeatureKey;
                ShownMessages.Clear();

                using (view = new WebView(EssentialObjectsHandler.EOEngine))
                {
                    functionInvokeHandler.CloseWindowHandler = type =>
                    {
                        if (type != ClosingActionType.KEEPOPEN)
                            view.Close();
                    };
                    functionInvokeHandler.NavigateToViewHandler = appView =>
                    {
                        // The multi-insert view takes over the products: the page's part is done.
                        if (appView == AppView.MultiInsert)
                            view.Close();
                    };
                    view.JSExtInvoke += functionInvokeHandler.OnFunctionInvoke;
                    view.LoadUrl(ConnectionInfoHandler.GetTargetUrl(info));
                }

                return CreateBrowseResult(info);
            }
            catch (Exceptions.MCCException ex)
            {
                ErrorHandler.HandleError(ex, true);
                return null;
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(Factories.MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorDefault, ex, "Browse failed."), true);
                return null;
            }
            finally
            {
                view = null;
            }
        }

        public Task<BrowseResult> BrowseAsync(DalneNexConnectionInfo info, string jsonData, CustomFunctionInvokeHandler invokerHandler = null) =>
            Task.Run(() => Browse(info, jsonData, invokerHandler));

        /// <summary>
        /// The result of the last page call; selected products have their files downloaded and finalized unless they go
        /// through the multi insert, which downloads each of them itself.
        /// </summary>
        private BrowseResult CreateBrowseResult(DalneNexConnectionInfo info)
        {
            var handler = functionInvokeHandler;
            var result = new BrowseResult { Function = handler.Function, IsMultiInsert = handler.IsMultiInsert };

            switch (handler.Data)
            {
                case BrowseResult continuous:
                    continuous.InsertDuringBrowsing = true;
                    return continuous;
                case ProductDataSet set:
                    result.ProductDataSet = set;
                    break;
                case ProductData data:
                    result.ProductDataSet = new ProductDataSet { ProductDataList = { data } };
                    break;
                case OperationSwitchInfo switchInfo:
                    result.SwitchInfo = switchInfo;
                    result.Type = BrowseResultType.Switched;
                    return result;
                case null:
                    result.Type = BrowseResultType.Cancelled;
                    return result;
                default:
                    result.CustomResponse = handler.Data;
                    result.Type = BrowseResultType.CustomResponse;
                    return result;
            }

            result.Type = result.HasProductDatas ? BrowseResultType.ProductSelected : BrowseResultType.Cancelled;
            // The cloud's metadata fills what the page left out (failures are logged, the products stay usable).
            ProductDataHandler.TryFillDataFields(result.ProductDataSet);
            if (result.HasProductDatas && !result.IsMultiInsert)
            {
                foreach (var data in result.ProductDataSet.ProductDataList)
                {
                    try
                    {
                        data.InsertState = InsertState.Downloading;
                        ProductDataHandler.HandleProductDataStreams(data, info, null);
                        data.InsertState = InsertState.Finalized;
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.HandleError(ex, true);
                        data.MarkAsFailed(ex.Message);
                    }
                }
            }
            return result;
        }
    }
}

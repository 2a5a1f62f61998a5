using System;
using EO.WebBrowser;
using RenriRix.Config;
using RenriRix.Data;
using RenriRix.Data.Cloud;
using RenriRix.Enums;
using RenriRix.Events;
using RenriRix.Exceptions;
using RenriRix.Extensions;
using RenriRix.Factories;
using RenriRix.Utils;
using Newtonsoft.Json;

namespace RenriRix.Handlers
{
    /// <summary>
    /// Handler class for registering browser functions coming from inside the browser views.
    /// </summary>
    class FunctionInvokeHandler
    {
        /// <summary>
        /// Never assigned here, so it keeps its default of 0 and any multi-insert with at least one
        /// product goes to the multi-insert view.
        /// </summary>
        private static int ShowMultiInsertViewLimit;

        /// <summary>
        /// Gets or sets the last call from Cloud Controller.
        /// </summary>
        public FunctionCall Function { get; set; }
        /// <summary>
        /// Delegate for handling custom functions without using normal method.
        /// </summary>
        public CustomFunctionInvokeHandler CustomFunctionInvokerHandler { get; set; }
        /// <summary>
        /// Whether the handler can handle custom invokes.
        /// </summary>
        public bool HasCustomFunctionInvokerHandler => CustomFunctionInvokerHandler != null;
        /// <summary>
        /// Gets or sets the returned data after the function call.
        /// </summary>
        public object Data { get; set; }
        /// <summary>
        /// Holds the previous ProductDataset invoked from Cloud Controller.<br></br>
        /// Used for reinserting values to a Cloud Controller RenriRix and to assist <see cref="InsertWithoutClosingHandler"/> usage.<br></br>
        /// Getter and setter for the latest is wrapped in the generic Data property of this class.
        /// </summary>
        private BrowseResult PrevBrowseResult { get; set; }
        /// <summary>
        /// The RenriRix connection credentials and metadata.
        /// </summary>
        public DalneNexConnectionInfo Info { get; set; }
        /// <summary>
        /// Whether this use case is multi-insert or not.
        /// </summary>
        public bool IsMultiInsert { get; set; }
        /// <summary>
        /// Both delegates are optional; when unset, close and navigate requests are silently
        /// dropped.
        /// </summary>
        public CloseWindowDelegate CloseWindowHandler { get; set; }
        public NavigateToViewDelegate NavigateToViewHandler { get; set; }

        /// <summary>
        /// Resets the internal auto variables to their default values.
        /// </summary>
        public void ResetValues()
        {
            // Function falls back to Cancel, so a reset handler reads as a cancelled call.
            Info = null;
            Data = null;
            PrevBrowseResult = null;
            Function = FunctionCall.Cancel;
            IsMultiInsert = false;
            CustomFunctionInvokerHandler = null;
        }

        /// <summary>
        /// Event method for handling view-associated function calls.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void OnFunctionInvoke(object sender, JSExtInvokeArgs args)
        {
            bool success = true;
            try
            {
                ErrorHandler.LogError($"Attempting to invoke function '{args?.FunctionName}'.", ErrorLevel.INFO);

                // Function is the last call received, so the host reads it after the window
                // closes; the Get* cases put it back to Cancel so a pure query does not look like
                // a completed action.
                Function = EnumUtils.TryGetFunction(args?.FunctionName);
                Data = null;

                // Arguments[0] is read only when present, so a call without arguments passes null
                // to the custom handler.
                var customFunctionInvokeResult = CustomFunctionInvokerHandler?.Invoke(args?.FunctionName, args?.Arguments?.Length >= 1 ? args.Arguments[0] as string : null);

                // A non-null result from the custom handler takes over the call completely and
                // skips the built-in switch below.
                if (customFunctionInvokeResult != null)
                {
                    Data = customFunctionInvokeResult.ResultData;
                    args.ReturnValue = customFunctionInvokeResult.ReturnValue;

                    if (customFunctionInvokeResult.CloseDialog)
                    {
                        InvokeCloseWindow(ClosingActionType.CLOSE);
                    }
                    return;
                }

                string dataStr;
                switch (Function)
                {
                    case FunctionCall.Cancel:
                        InvokeCloseWindow(ClosingActionType.CLOSE);
                        break;
                    case FunctionCall.Switch:
                        // An empty or non-string first argument leaves Data null, yet the window
                        // is still asked to stay open.
                        if (args?.Arguments.Length >= 1 && args.Arguments[0] != null)
                        {
                            dataStr = args.Arguments[0] as string;
                            Data = string.IsNullOrEmpty(dataStr) ? null : 
                                    JsonConvert.DeserializeObject<OperationSwitchInfo>(SetUndefinedValuesToNull(dataStr));
                        }
                        InvokeCloseWindow(ClosingActionType.KEEPOPEN);
                        break;
                    case FunctionCall.InsertProduct:
                        HandleInsertProduct(args);
                        break;
                    case FunctionCall.InsertProductSet:
                    case FunctionCall.SelectionToolInsertSet:
                        ErrorHandler.LogError(ResourceCode.InfoInsertProduct);
                        if (args?.Arguments.Length >= 1 && args.Arguments[0] != null)
                        {
                            dataStr = args.Arguments[0] as string;
                            Data = string.IsNullOrEmpty(dataStr) ? null : 
                                    JsonConvert.DeserializeObject<ProductDataSet>(SetUndefinedValuesToNull(dataStr));
                        }
                        InvokeCloseWindow(ClosingActionType.CLOSE);
                        break;
                    case FunctionCall.InsertMultipleProducts:
                        ErrorHandler.LogError(ResourceCode.InfoInsertProduct);
                        if (args?.Arguments.Length >= 1 && args.Arguments[0] != null)
                        {
                            dataStr = args.Arguments[0] as string;
                            Data = string.IsNullOrEmpty(dataStr) ? null :
                                    JsonConvert.DeserializeObject<ProductDataSet>(SetUndefinedValuesToNull(dataStr));
                        }
                        
                        var productDataSetMulti = Data as ProductDataSet;
                        // Null data or a product count not above the limit falls through to a
                        // normal close.
                        if (productDataSetMulti?.ProductDataCount() > ShowMultiInsertViewLimit)
                        {
                            IsMultiInsert = true;
                            ConfigManager.Feature.ActiveFeature.Mode = FeatureMode.MultiInsert;
                            if (productDataSetMulti.ProductDataList.Exists(pd => pd.KeepOpen))
                            {
                                ErrorHandler.LogError("Changing the 'KeepOpen' flag values to false.", ErrorLevel.INFO);
                            }
                            // Each item takes the set-level token and schema only where it has
                            // none of its own.
                            foreach (var item in productDataSetMulti.ProductDataList)
                            {
                                item.DalneNexTokenSchema = item.DalneNexTokenSchema ?? productDataSetMulti.DalneNexTokenSchema;
                                item.DalneNexToken = item.DalneNexToken ?? productDataSetMulti.DalneNexToken;

                                //The KeepOpen flag is not intended for the multi-insert scenario
                                item.KeepOpen = false;
                            }
                            // The window stays open here and goes on to the multi-insert view
                            // instead of closing.
                            InvokeCloseWindow(ClosingActionType.KEEPOPEN);
                            InvokeNavigateToView(AppView.MultiInsert);
                        }
                        else
                        {
                            InvokeCloseWindow(ClosingActionType.CLOSE);
                        } 
                        break;
                    case FunctionCall.SelectionToolInsert:
                        ErrorHandler.LogError(ResourceCode.InfoInsertProduct);
                        if (args?.Arguments.Length >= 1 && args.Arguments[0] != null)
                        {
                            dataStr = args.Arguments[0] as string;
                            Data = string.IsNullOrEmpty(dataStr) ? null : JsonConvert.DeserializeObject<ProductData>(SetUndefinedValuesToNull(dataStr));
                        }
                        InvokeCloseWindow(ClosingActionType.CLOSE);
                        break;
                    case FunctionCall.FluidPropertiesInsert:
                        ErrorHandler.LogError(ResourceCode.InfoInsertProduct);
                        if (args?.Arguments.Length >= 1 && args.Arguments[0] != null)
                        {
                            dataStr = args.Arguments[0] as string;
                            Data = string.IsNullOrEmpty(dataStr) ? null : 
                                    JsonConvert.DeserializeObject<FluidProperties>(SetUndefinedValuesToNull(dataStr));
                        }
                        InvokeCloseWindow(ClosingActionType.CLOSE);
                        break;
                    case FunctionCall.GetOperationData:
                        Function = FunctionCall.Cancel;
                        if (Info?.OperationData != null)
                        {
                            // A string is passed through as-is so it is not double-encoded as a
                            // JSON string literal.
                            args.ReturnValue = Info.OperationData is string ? Info.OperationData : JsonConvert.SerializeObject(Info.OperationData);
                        }
                        break;
                    case FunctionCall.GetDatasetInfo:
                        Function = FunctionCall.Cancel;
                        if (Info != null && Info.HasDatasetInfoAvailable)
                        {
                            // Entries are initialised first so the page receives an empty
                            // collection instead of null.
                            if (Info.DatasetInfo.DatasetEntries == null)
                            {
                                Info.DatasetInfo.InitializeDatasetEntries();
                            }
                            args.ReturnValue = Info.DatasetInfo != null ? JsonConvert.SerializeObject(Info.DatasetInfo) : null;
                        }
                        break;
                    case FunctionCall.GetAuthenticationInfo:
                        Function = FunctionCall.Cancel;
                        if (Info != null && Info.HasAuthenticationInformation)
                        {
                            args.ReturnValue = Info.AuthenticationInformation != null ? JsonConvert.SerializeObject(Info.AuthenticationInformation) : null;
                        }
                        break;
                    case FunctionCall.StoreAuthenticationInfo:
                        HandleStoreAuthenticationInfo(args);
                        break;
                    case FunctionCall.CustomInvoke:
                        ErrorHandler.LogError(ResourceCode.InfoCustomInvoke);
                        if (args?.Arguments.Length >= 1 && args.Arguments[0] != null)
                        {
                            dataStr = args.Arguments[0] as string;
                            Data = dataStr;
                        }

                        InvokeCloseWindow(ClosingActionType.CLOSE);
                        break;
                    // An unrecognised name raises an error, so the finally block hands false back
                    // to the page.
                    case FunctionCall.Unknown:
                    default:
                        throw MCCExceptionFactory.CreateMCCException(ResourceCode.WarningUnknownFunction, $"Unknown function '{args?.FunctionName}'");
                }
            }
            catch (MCCException ex)
            {
                success = false;
                ErrorHandler.HandleError(ex, true);
            }
            catch(Exception ex)
            {
                success = false;
                ErrorHandler.HandleError(MCCExceptionFactory.CreateMCCException(ResourceCode.WarningFunctionHandlingFailed, ex, null), true);
            }
            finally
            {
                if(args != null)
                {
                    // Only fills in a return value when no case set one, so serialized results are
                    // never overwritten by the success flag.
                    args.ReturnValue ??= success;
                }

                ErrorHandler.LogError($"Function '{Function}' invoke {(success ? "was successful" : "failed")}.", ErrorLevel.INFO);
            }
        }

        /// <summary>
        /// Sends a close or keep-open request to the owning window.
        /// </summary>
        private void InvokeCloseWindow(ClosingActionType type)
        {
            CloseWindowHandler?.Invoke(type);
        }

        private void InvokeNavigateToView(AppView view)
        {
            NavigateToViewHandler?.Invoke(view);
        }

        /// <summary>
        /// Hook for preparing the serialized JSON from the Cloud Controller Custom Insert method before deserialization.
        /// </summary>
        /// <param name="jsonStr">THe serialized JSON to parse</param>
        /// <returns>Same string as 'jsonStr' input</returns>
        private string SetUndefinedValuesToNull(string jsonStr)
        {
            return jsonStr;
        }

        /// <summary>
        /// Routes a single product insert: a continuous insert while KeepOpen is still set after
        /// validation, otherwise a normal insert that closes the window.
        /// </summary>
        private void HandleInsertProduct(JSExtInvokeArgs args)
        {
            ErrorHandler.LogError(ResourceCode.InfoInsertProduct);

            ProductData data = null;
            // Data was cleared at the start of OnFunctionInvoke, so this brings back the browse
            // result of the last continuous insert.
            Data ??= PrevBrowseResult;
            if (args.Arguments.Length >= 1 && args.Arguments[0] != null)
            {
                var dataStr = args.Arguments[0] as string;
                data = string.IsNullOrEmpty(dataStr) ? null :
                        JsonConvert.DeserializeObject<ProductData>(SetUndefinedValuesToNull(dataStr));
            }

            ToggleKeepOpenOffIfInvalidUseCase(data);
            if (data != null && data.KeepOpen)
            {
                HandleInsertWithoutClosing(args, data);
            }
            else
            {
                // This indicates an insert without anycontinuous insert activity.
                if (Data is BrowseResult prevBrowseResult)
                {
                    HandlePreviousInsertWithoutClosingMetrics(prevBrowseResult);
                }

                Data = data;
                InvokeCloseWindow(ClosingActionType.CLOSE);
            }
        }

        /// <summary>
        /// Stores Cloud Controller <see cref="RenriRix.Data.Cloud.DalneNexAuthenticationInfo"/> by request from Cloud Controller.
        /// </summary>
        /// <param name="args"></param>
        private void HandleStoreAuthenticationInfo(JSExtInvokeArgs args)
        {
            //Cloud did a request to store authentication info!
            ErrorHandler.LogError(ResourceCode.InfoStoreAuthenticationInvoked);
            if (args.Arguments.Length >= 1 && args.Arguments[0] != null)
            {
                var dataStr = args.Arguments[0] as string;
                // The return value is discarded; the page is told true unless this throws.
                _ = ConfigManager.Authentication.TrySetAuthenticationInformation(dataStr);
            }
        }

        /// <summary>
        /// Either check on its own turns KeepOpen off; both may log the change.
        /// </summary>
        private void ToggleKeepOpenOffIfInvalidUseCase(ProductData data)
        {
            if (data != null && data.KeepOpen)
            {
                //No database connection is detected (probably EBOM-PDM)
                if (!ConfigManager.Runtime.IsConnect)
                {
                    ToggleKeepOpenOffAndLogChange(data);
                }

                //BelviLix User is not detected! Continuous insert is only supported for BelviLix users by default!
                if (!ConfigManager.Runtime.IsBelviLixUser && !ConfigManager.SupportInsertWithoutClosingInPlainRevit)
                {
                    ToggleKeepOpenOffAndLogChange(data);
                }
            }
        }

        private void ToggleKeepOpenOffAndLogChange(ProductData data)
        {
            data.KeepOpen = false;
            ErrorHandler.LogError("Changed the KeepOpen-flag to false.", ErrorLevel.INFO);
        }

        /// <summary>
        /// Inserts while keeping the window open, chaining the previous browse result so each
        /// insert continues the same session.
        /// </summary>
        private void HandleInsertWithoutClosing(JSExtInvokeArgs args, ProductData data)
        {
            ConfigManager.Feature.ActiveFeature.Mode = FeatureMode.KeepOpen;

            // Check whether Data holds the BrowseResult from a previous insert
            InsertResult result;
            if (Data is BrowseResult dataAsBrowseResult) // Delivering EOBrowseResult object from the previous function call
            {
                result = InsertWithoutClosingHandler.InsertProduct(Info, data, dataAsBrowseResult, out var insertedResult);
                PrevBrowseResult = insertedResult;
            }
            else // First insert requiring continue insert, no previous data.
            {
                result = InsertWithoutClosingHandler.InsertProduct(Info, data, null, out var insertedResult);
                PrevBrowseResult = insertedResult;
            }

            // The new browse result is kept in Data so the next call can chain onto it, and the
            // window is never closed on this path.
            Data = PrevBrowseResult;
            if (result != null)
            {
                // An empty friendly message suppresses the info bar even on failure, so the
                // fallback below applies only to a missing developer message.
                if (!result.Success && !string.IsNullOrEmpty(result.FriendlyMessage))
                {
                    // Handle potential error with a Snackbar message alongside the log. 
                    var friendlyMsg = result.FriendlyMessage ?? ResourceHandler.GetTextResource(ResourceCode.ErrorInsertToDatasetFailed);
                    var devMsg = result.DeveloperMessage ?? ResourceHandler.GetTextResourceLog(ResourceCode.ErrorInsertToDatasetFailed);
                    var errorLevel = result.WasCancelledByUser ? ErrorLevel.INFO : ErrorLevel.WARN; //Do not log cancels as errors!
                    ErrorHandler.HandleError(ResourceCode.ErrorInsertToDatasetFailed.GetErrorCode(), friendlyMsg, devMsg, errorLevel, false, MessageViewMethod.ForceInfoBar);
                }

                // Sent whether the insert succeeded or failed, so the page can react either way.
                args.ReturnValue = JsonConvert.SerializeObject(result); //Return the serialized insert result regardless. This enables Cloud Controller UI hooks...
            }
        }

        /// <summary>
        /// Ends a continuous insert session: sends its metric as succeeded and puts the feature
        /// mode back to Normal.
        /// </summary>
        private void HandlePreviousInsertWithoutClosingMetrics(BrowseResult result)
        {
            // NOTE: This method should be called only when a "Continuous Insert" activity is completed, to preserve the insert data from the previous continuous insert. 
            TelemetryHandler.SendFeatureMetric(NewFeatureMetricArgsFactory.CreateBase(result, isSucceeded: true)); // NOTE: Will not execute if Config.Feature.ActiveFeature.IsValidForMetrics initially evaluates to false (i.e. at the start of "this" feature use-case).
            ConfigManager.Feature.ActiveFeature.Mode = FeatureMode.Normal;
        }
    }
}

/*
 * Exercises the controller's parts directly rather than through a browse. FunctionInvokeHandler is
 * fed JSExtInvokeArgs, as a page's eoapi.extInvoke would reach it, and the tests inspect Function,
 * Data, the return value and the close and navigation actions it requests. Other tests read the
 * configuration CloudFixture served and send an issue report when no mail program is on PATH. The
 * rest drive the settings view models so their choices reach ConfigManager and the user data
 * folder. ConfigManager's static state is shared across the "cloud" collection, so the proxy test
 * puts back what it changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EO.Base;
using EO.WebBrowser;
using Newtonsoft.Json.Linq;
using RenriRix.Config;
using RenriRix.Data;
using RenriRix.Enums;
using RenriRix.Handlers;
using RenriRix.ViewModels;
using Xunit;

namespace RenriRix.Tests
{
    /// <summary>
    /// The controller's jobs - page calls, configuration, reports and the settings pages.
    /// </summary>
    [Collection("cloud")]
    public class ControllerTests
    {
        private readonly CloudFixture cloud;

        public ControllerTests(CloudFixture cloud)
        {
            this.cloud = cloud;
            cloud.EnsureConfig();
        }

        /// <summary>
        /// Captures the close and navigate callbacks in lists, so a test can assert the exact
        /// sequence of ClosingActionType values and views requested without opening a window.
        /// </summary>
        private static (FunctionInvokeHandler Handler, List<ClosingActionType> Closings, List<AppView> Views) NewHandler(DalneNexConnectionInfo info = null)
        {
            var handler = new FunctionInvokeHandler();
            handler.ResetValues();
            handler.Info = info ?? new DalneNexConnectionInfo();
            var closings = new List<ClosingActionType>();
            var views = new List<AppView>();
            handler.CloseWindowHandler = closings.Add;
            handler.NavigateToViewHandler = views.Add;
            return (handler, closings, views);
        }

        [Fact]
        public void OnFunctionInvoke_PageCalls_SelectCloseOrAnswer()
        {
            var (handler, closings, _) = NewHandler(new DalneNexConnectionInfo { OperationData = new { flow = 0.2 } });

            // The single argument is a JSON string that the handler is expected to parse into a
            // ProductData, answering the page with true.
            var insert = new JSExtInvokeArgs("SelectionToolInsert", new object[] { "{\"ProductID\":\"P100\",\"VariantID\":\"P100-S1\"}" });
            handler.OnFunctionInvoke(null, insert);
            Assert.Equal(FunctionCall.SelectionToolInsert, handler.Function);
            Assert.Equal("P100-S1", Assert.IsType<ProductData>(handler.Data).VariantID);
            Assert.Equal(true, insert.ReturnValue);

            var query = new JSExtInvokeArgs("getoperationdata", new object[] { null });
            handler.OnFunctionInvoke(null, query);
            // The query answers only through ReturnValue.
            Assert.Equal("{\"flow\":0.2}", query.ReturnValue);
            // a query is no action: the call reads as cancelled and the window stays
            Assert.Equal(FunctionCall.Cancel, handler.Function);

            handler.OnFunctionInvoke(null, new JSExtInvokeArgs("Cancel", new object[] { null }));
            // Cancel clears the ProductData left by the earlier insert.
            Assert.Null(handler.Data);
            // Three calls give two CLOSE entries, one from the insert and one from Cancel, because
            // the query closes nothing.
            Assert.Equal(new[] { ClosingActionType.CLOSE, ClosingActionType.CLOSE }, closings);
        }

        [Fact]
        public void OnFunctionInvoke_UnknownFunctionAnswersFalse_InsertWithoutProductCloses()
        {
            var (handler, closings, _) = NewHandler();
            var unknown = new JSExtInvokeArgs("NoSuchFunction", new object[] { "x" });
            handler.OnFunctionInvoke(null, unknown);
            // An unknown name answers false and, as the next assertion shows, requests no close.
            Assert.Equal(false, unknown.ReturnValue);

            Assert.Empty(closings);

            // an insert without its product closes the page with no data
            handler.OnFunctionInvoke(null, new JSExtInvokeArgs("InsertProduct", new object[0]));
            // InsertProduct with an empty argument array leaves Data null but still closes once.
            Assert.Null(handler.Data);
            Assert.Equal(new[] { ClosingActionType.CLOSE }, closings);
        }

        [Fact]
        public void OnFunctionInvoke_ManyProducts_GoToMultiInsertWithSetToken()
        {
            ConfigManager.Feature.ActiveFeature = new FeatureData { Key = "Search" };
            var (handler, closings, views) = NewHandler();
            // The set carries token T0 and only product B has its own, T1, so the expected tokens
            // T0, T1 show that a product without a token takes the set's; A's KeepOpen true is
            // expected to be reset to false.
            var set = new JObject
            {
                ["DalneNexToken"] = "T0",
                ["ProductDataList"] = new JArray(new JObject { ["ProductID"] = "A", ["KeepOpen"] = true }, new JObject { ["ProductID"] = "B", ["DalneNexToken"] = "T1" })
            };

            handler.OnFunctionInvoke(null, new JSExtInvokeArgs("InsertMultipleProducts", new object[] { set.ToString() }));

            Assert.True(handler.IsMultiInsert);
            Assert.Equal(FeatureMode.MultiInsert, ConfigManager.Feature.ActiveFeature.Mode);
            var list = Assert.IsType<ProductDataSet>(handler.Data).ProductDataList;
            Assert.Equal(new[] { "T0", "T1" }, list.Select(p => p.DalneNexToken));
            Assert.All(list, p => Assert.False(p.KeepOpen));
            // The window is expected to stay open with a single KEEPOPEN and switch to the
            // MultiInsert view instead of closing.
            Assert.Equal(new[] { ClosingActionType.KEEPOPEN }, closings);
            Assert.Equal(new[] { AppView.MultiInsert }, views);
        }

        [Fact]
        public void OnFunctionInvoke_CustomHandlerTakesOverTheCall()
        {
            var (handler, closings, _) = NewHandler();
            // The custom handler returns null for every other name; for CustomInvoke its
            // ResultData becomes Data, its ReturnValue goes back to the page, and CloseDialog
            // gives one CLOSE.
            handler.CustomFunctionInvokerHandler = (name, data) => name == "CustomInvoke"
                ? new CustomFunctionInvokeResult { ResultData = "mine:" + data, ReturnValue = "ok", CloseDialog = true }
                : null;
            var args = new JSExtInvokeArgs("CustomInvoke", new object[] { "42" });

            handler.OnFunctionInvoke(null, args);

            Assert.Equal("mine:42", handler.Data);
            Assert.Equal("ok", args.ReturnValue);
            Assert.Equal(new[] { ClosingActionType.CLOSE }, closings);
        }

        [Fact]
        public void Config_LoadedOnlineFromConfigUrl_ThenOfflineFromSavedCopy()
        {
            Assert.Equal(ConfigLoadStatus.Online, ConfigManager.ConfigLoadStatus);
            Assert.Equal(cloud.Server.BaseAddress, ConfigManager.Endpoint.GetUrl(DalneNexUrl.QpdApi));
            Assert.Equal("support@example.invalid", ConfigManager.Report.SupportEmailAddress);
            // EnsureConfig has already initialized the runtime, so a second InitializeRuntime is
            // expected to throw.
            Assert.Throws<ApplicationException>(() => ConfigManager.InitializeRuntime(null));

            // A separate ConfigLoadManager loads offline; UseConfigFallbackValues false and the
            // resolved search URL show it found the copy saved by the online load.
            var offline = new ConfigLoadManager();
            offline.SetupConfigOffline();
            Assert.Equal(ConfigLoadStatus.Offline, offline.ConfigLoadStatus);
            Assert.False(offline.UseConfigFallbackValues);
            Assert.Equal(cloud.Server.BaseAddress + "pages/search.html", offline.Config.Urls["DalneNexSearch"]);
        }

        [Fact]
        public void SendReportViaEmail_NoMailClient_CopiesReportToClipboard()
        {
            var prompts = new List<string>();
            AppContext.SetData("StandIn.Prompt", (Func<string, string>)(p => { prompts.Add(p); return "yes"; }));
            string path = Environment.GetEnvironmentVariable("PATH");
            // PATH names a folder that is never created, so no mail program can be found and the
            // report is expected to go to the clipboard.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(cloud.Folder, "no-programs"));
            try
            {
                // CreateReport asks Windows for the user's login name (WindowsIdentity): off Windows the report is made here.
                var report = OperatingSystem.IsWindows() ? ReportHandler.CreateReport(ReportType.Issue) : new RenriRix.Data.Report.Report
                    {
                        UserName = "Test User",
                        Meta = { Type = ReportType.Issue, TimestampLocal = DateTime.Now, TimestampUtc = DateTime.UtcNow, TrackingCode = "T-1" },
                        Data = { Logs = ErrorHandler.SessionLogs }
                    };
                // SendReportViaEmail is expected to return true even though no mail program was
                // found.
                Assert.True(ReportHandler.SendReportViaEmail(report));
            }
            finally
            {
                // PATH and the prompt callback are restored in finally so later tests see the
                // process as before.
                Environment.SetEnvironmentVariable("PATH", path);
                AppContext.SetData("StandIn.Prompt", null);
            }
            Assert.Single(prompts);
            string text = System.Windows.Clipboard.GetText();
            // The clipboard text is expected to begin with a To line holding the configured
            // support address, then a Subject line.
            Assert.StartsWith("To: support@example.invalid\nSubject: ", text);
        }

        [Fact]
        public void SettingsPages_MarketAreaAndUserProxyAreSaved()
        {
            // Activator passes one null argument to the one-parameter constructor; MarketAreas and
            // the selections are static, so they outlive this instance.
            var general = (GeneralSettingsViewModel)Activator.CreateInstance(typeof(GeneralSettingsViewModel), new object[] { null });
            Assert.Equal(new[] { "All", "Finland" }, GeneralSettingsViewModel.MarketAreas);
            GeneralSettingsViewModel.SelectedMarketArea = "Finland";
            general.MarketAreaSelectionChangedCommand.Execute(null);
            GeneralSettingsViewModel.SelectedUpdateOptions = Resources.UpdateOptionsEveryMonth;
            general.UpdateSelectionChangedCommand.Execute(null);
            Assert.Equal("FIN", ConfigManager.General.MarketArea.Id);
            Assert.Equal(UpdateChoiceEnum.Monthly, ConfigManager.General.UpdateChoice);
            Assert.Contains("\"MarketAreaId\": \"FIN\"", File.ReadAllText(Path.Combine(ConfigManager.Path.AppDataPath, "general.json")));

            var proxy = (ProxySettingsViewModel)Activator.CreateInstance(typeof(ProxySettingsViewModel), new object[] { null });
            proxy.ProxyUseEnabled = true;
            proxy.Url = "http://proxy.example.invalid:3128";
            // Port is expected to be parsed from the URL just set.
            Assert.Equal(3128, proxy.Port);
            proxy.SaveProxySettingsCommand.Execute(null);
            ProxyInfo active = ConfigManager.Proxy.ActiveProxyInfo;
            Assert.Equal(ProxySource.User, ConfigManager.Proxy.ProxySource);
            Assert.Equal(("proxy.example.invalid", 3128, ProxyType.Http), (active.HostName, active.Port, active.Type));
            Assert.Equal(new Uri("http://proxy.example.invalid:3128/"), ConfigManager.Proxy.ActiveWebProxy.Address);
            // The proxy is reset to none so later tests in the collection run without it.
            ConfigManager.Proxy.SetProxySettings(ProxySource.None, null, false);
        }
    }
}

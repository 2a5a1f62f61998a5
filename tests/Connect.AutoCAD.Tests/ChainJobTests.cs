using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Windows;
using BelviLix.Plugins.MagiCOM;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using Newtonsoft.Json.Linq;
using ProductCloud;
using RenriRix;
using RenriRix.ViewModels;

namespace Connect.AutoCAD.Tests;

/// <summary>
/// The plug-in as AutoCAD starts it: the stand-in host loads the loader (011), which starts the main app (037), which
/// loads the modules (044 layer, 016 and the rest). The configuration comes from the product cloud replacement and
/// enables the base module's features; the drawing holds an open BelviLix project.
/// </summary>
public sealed class ChainFixture : IDisposable
{
    public static readonly MagiCOM Com = new MagiCOM();
    private readonly ProductCloudServer server;

    public string Folder { get; } = Path.Combine(Path.GetTempPath(), "connect-chain-tests-" + Guid.NewGuid().ToString("N"));

    /// <summary> The requests the product cloud replacement received. </summary>
    public List<string> Requests => server.Requests;

    /// <summary>
    /// The search page selects one product of the cloud (reference GUID): its metadata and a product database with the
    /// family and one size; the page's script hands it to the plug-in (InsertProduct).
    /// </summary>
    public void SearchSelects(string reference, string code, uint classId, string familyId, string sizeId, int partClassId, int height)
    {
        var dir = Path.Combine(Folder, "products", reference);
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "product.json"), new JObject { ["ProductCode"] = code, ["ManufacturerName"] = "BelviLix" }.ToString());
        var file = new Qbase.CQbaseFile();
        file.createFile();
        foreach (var id in new[] { familyId, sizeId })
        {
            file.createRec(classId, id);
            file.saveRec();
        }
        MemoryStream stream = null;
        file.writeStreamBuffer(ref stream);
        file.closeDatabase();
        File.WriteAllBytes(Path.Combine(dir, "family.qpd"), stream.ToArray());
        var product = new JObject
        {
            ["ProductID"] = familyId, ["VariantID"] = sizeId, ["ProductReference"] = reference, ["ClassID"] = classId, ["PartClassID"] = partClassId, ["UseBelviLixDialogs"] = false,
            ["AdditionalData"] = new JObject { ["UserCode"] = "R1", ["Position"] = new JObject { ["Height"] = height } }
        };
        File.WriteAllText(Path.Combine(Folder, "pages", "search.html"),
            $"<html><body><script>\neoapi.extInvoke(\"InsertProduct\", {new JArray(product.ToString(Newtonsoft.Json.Formatting.None)).ToString(Newtonsoft.Json.Formatting.None)});\n</script></body></html>\n");
    }

    /// <summary> The controller's log as traced (DALNENEX_TRACE). </summary>
    public List<string> Log { get; } = new List<string>();

    /// <summary> The loader in its build folder (011's output, built with the same configuration as the tests). </summary>
    private static string LoaderPath
    {
        get
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            var configuration = dir.Parent.Name;
            while (!File.Exists(Path.Combine(dir.FullName, "BuildingServices.slnx")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, "011_DalneNexConnect", "bin", configuration, "net10.0-windows", "DalneNex.Connect.dll");
        }
    }

    public ChainFixture()
    {
        Directory.CreateDirectory(Path.Combine(Folder, "pages"));
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(Folder, "userdata")).FullName);
        Environment.SetEnvironmentVariable("STANDIN_REGISTRY_FILE", Path.Combine(Folder, "registry.xml"));
        Environment.SetEnvironmentVariable("DALNENEX_TRACE", "1");
        var features = string.Join(",\n", new[] { "Logo", "Reload", "Search", "About", "Help", "Contact", "Settings" }
            .Select(f => $@"{{ ""Key"": ""DalneNex{f}"", ""ModuleKey"": ""DalneNex"", ""IsEnabled"": true, ""IsVisible"": true, ""IsEnabledByDefault"": true, ""ManufacturerName"": ""BelviLix"" }}")
            .Append(@"{ ""Key"": ""TalleLorHelp"", ""ModuleKey"": ""TalleLor"", ""IsEnabled"": true, ""IsVisible"": true, ""ManufacturerName"": ""TalleLor"" }"));
        File.WriteAllText(Path.Combine(Folder, "config.json"), @"{
  ""Settings"": { ""DefaultLanguage"": ""en-GB"" },
  ""Urls"": { ""QpdApi"": ""{base}"", ""DalneNexSearch"": ""{base}pages/search.html"", ""DalneNexHelp"": ""{base}pages/help.html"" },
  ""FeaturesList"": [" + features + @"]
}");
        File.WriteAllText(Path.Combine(Folder, "pages", "search.html"), "<html><body>search</body></html>\n");
        File.WriteAllText(Path.Combine(Folder, "pages", "help.html"), "<html><body>help</body></html>\n");
        server = new ProductCloudServer(Folder) { Log = null };
        Environment.SetEnvironmentVariable("DALNENEX_CONFIG_URL", server.ConfigUrl);
        Trace.Listeners.Add(new LogListener(Log));

        AutoCADStandIn.Host.Start();
        ComponentManager.CreateRibbon();
        Com.SetPartAtt("0", "/project/file", "test.mcp");
        Com.SetPartAtt("0", "/project/belvilix/version", "20240101");
        AutoCADStandIn.Host.LoadPlugin(LoaderPath);
        AutoCADStandIn.Host.Idle();
    }

    public void Dispose()
    {
        AutoCADStandIn.Host.TerminateAll();
        server.Dispose();
    }

    private sealed class LogListener : TraceListener
    {
        private readonly List<string> log;
        public LogListener(List<string> log) => this.log = log;
        public override void Write(string message) => WriteLine(message);
        public override void WriteLine(string message) { lock (log) log.Add(message); }
    }
}

[CollectionDefinition("Chain")]
public class ChainCollection : ICollectionFixture<ChainFixture>
{
}

[Collection("Chain")]
public class ChainJobTests
{
    private readonly ChainFixture chain;

    public ChainJobTests(ChainFixture chain) => this.chain = chain;

    private static RibbonTab ConnectTab => ComponentManager.Ribbon.Tabs.Single(t => t.Title == "BelviLix Connect");

    /// <summary> The panels of the 13 modules, in the order the app loads them. </summary>
    private static readonly string[] ModulePanels = { "BelviLix Connect", "Generic", "TalleLor", "Dalnebex", "Evsario", "Bratano", "ETS NORD",
        "Brinebex", "Zalvevel", "Zenrilix", "Caldalix", "Bratevel", "ManufacturerTemplate" };

    private static List<RibbonItem> Items(RibbonTab tab) =>
        tab.Panels.SelectMany(p => p.Source.Items).SelectMany(i => i is RibbonRowPanel row ? row.Items.AsEnumerable() : new[] { i }).ToList();

    // The loader starts the app; the "BelviLix Connect" tab holds every loaded module's panel and buttons.
    [Fact]
    public void Loading_BuildsTheConnectTabWithEveryModulesPanels()
    {
        Assert.DoesNotContain(AutoCADStandIn.Host.Transcript, l => l.Contains("Initialize failed"));
        var tab = ConnectTab;
        Assert.Equal(ModulePanels, tab.Panels.Select(p => p.Source.Title));
        var visible = Items(tab).Where(i => i.IsVisible && i is RibbonButton).Select(i => (string)((RibbonButton)i).CommandParameter).ToList();
        Assert.Contains("MCCSearchProducts", visible);
        Assert.Contains("MCCAbout", visible);
        Assert.Contains("MCCSettings", visible);
    }

    // MCCAppReloadCUI rebuilds every module's UI (no button twice), also a tab the ribbon lost; a feature's steps
    // run through the feature hub.
    [Fact]
    public void ReloadCui_RebuildsOnce_AndFeatureStepsRunThroughTheHub()
    {
        var before = Items(ConnectTab).Count(i => i.IsVisible);
        Assert.True(AutoCADStandIn.Host.Run("MCCAppReloadCUI"));
        Assert.Equal(before, Items(ConnectTab).Count(i => i.IsVisible));
        ComponentManager.Ribbon.Tabs.Remove(ConnectTab);
        Assert.True(AutoCADStandIn.Host.Run("MCCAppReloadCUI"));
        Assert.Equal(ModulePanels, ConnectTab.Panels.Select(p => p.Source.Title));

        lock (chain.Log) chain.Log.Clear();
        Assert.True(AutoCADStandIn.Host.Run("MCCAppLogo"));
        List<string> steps;
        lock (chain.Log) steps = chain.Log.Where(l => l.Contains("FEATURE: 'DalneNexLogo'")).ToList();
        Assert.Collection(steps,
            s => Assert.Contains("START PREOPERATION", s),
            s => Assert.Contains("START OPERATION", s),
            s => Assert.Contains("START POSTOPERATION", s),
            s => Assert.Contains("END", s));
    }

    // Stacked features become rows once a reload applies them: a split button and a button share a row (the split
    // button's copy holds its buttons), a second reload hides the first rows, and a stack with one visible member keeps
    // that button on the panel.
    [Fact]
    public void Reload_BuildsTheConfiguredStacksIntoRows()
    {
        var config = Path.Combine(chain.Folder, "config.json");
        var original = File.ReadAllText(config);
        try
        {
            File.WriteAllText(config, original
                .Replace(@"""Key"": ""DalneNexAbout"",", @"""Key"": ""DalneNexAbout"", ""FeatureGroupKey"": ""DalneNexInfo"", ""FeatureStackKey"": ""Basic"",")
                .Replace(@"""Key"": ""DalneNexHelp"",", @"""Key"": ""DalneNexHelp"", ""FeatureGroupKey"": ""DalneNexInfo"", ""FeatureStackKey"": ""Basic"",")
                .Replace(@"""Key"": ""DalneNexSearch"",", @"""Key"": ""DalneNexSearch"", ""FeatureStackKey"": ""Basic"",")
                .Replace(@"""Key"": ""DalneNexContact"",", @"""Key"": ""DalneNexContact"", ""FeatureStackKey"": ""More"",")
                .Replace(@"""Key"": ""DalneNexSettings"", ""ModuleKey"": ""DalneNex"", ""IsEnabled"": true, ""IsVisible"": true",
                    @"""Key"": ""DalneNexSettings"", ""FeatureStackKey"": ""More"", ""ModuleKey"": ""DalneNex"", ""IsEnabled"": true, ""IsVisible"": false"));
            Assert.True(AutoCADStandIn.Host.Run("MCCReload"));
            Assert.True(AutoCADStandIn.Host.Run("MCCReload"));

            var items = ConnectTab.Panels[0].Source.Items;
            var row = Assert.Single(items.OfType<RibbonRowPanel>(), r => r.IsVisible);
            Assert.Equal(new[] { "MCCAbout", "MCCHelp" },
                Assert.Single(row.Items.OfType<RibbonSplitButton>()).Items.Select(i => (string)((RibbonButton)i).CommandParameter));
            Assert.True(items.OfType<RibbonButton>().Single(b => (string)b.CommandParameter == "MCCContact").IsVisible);
        }
        finally
        {
            File.WriteAllText(config, original);
            AutoCADStandIn.Host.Run("MCCReload");
        }
    }

    // A page's Switch to the TalleLor page's key runs the TalleLor module's feature, which opens the page in the
    // browser window (followed to the window); the page lists its own feature (visible), whose button shows the page.
    [Fact]
    public void TalleLorPage_IsReachedByAPageSwitch()
    {
        ConnectFeatureBase help = null;
        ConnectFeatureBase.OnFeatureCreated += f => help ??= f.Info?.Key == "TalleLorHelp" ? (ConnectFeatureBase)f : null;
        var to = new JObject { ["FeatureKey"] = "TalleLorHelp", ["ModuleKey"] = "TalleLor" }.ToString(Newtonsoft.Json.Formatting.None);
        File.WriteAllText(Path.Combine(chain.Folder, "pages", "search.html"),
            $"<html><body><script>\neoapi.extInvoke(\"Switch\", {new JArray(to).ToString(Newtonsoft.Json.Formatting.None)});\n</script></body></html>\n");
        var log = RunCommand("MCCSearchProducts");
        Assert.Contains(log, l => l.Contains("FEATURE: 'TalleLorHelp' STEP: START OPERATION"));

        // the page's own button, as the page's click runs it: the page again, no switch
        lock (chain.Log) chain.Log.Clear();
        typeof(ConnectFeatureBase).GetMethod("InvokeFeature", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(help, new object[] { new object[] { ConfigManager.Feature.GetFeature<ConnectFeatureInfo>("TalleLorHelp") } });
        lock (chain.Log) log = chain.Log.ToList();
        Assert.Single(log, l => l.Contains("FEATURE: 'TalleLorHelp' STEP: START OPERATION"));
        Assert.Contains(log, l => l.Contains("Help.ShowPage"));
    }

    private List<string> RunCommand(string command)
    {
        lock (chain.Log) chain.Log.Clear();
        AutoCADStandIn.Host.Transcript.Clear();
        Assert.True(AutoCADStandIn.Host.Run(command));
        lock (chain.Log) return AutoCADStandIn.Host.Transcript.Concat(chain.Log).ToList();
    }

    // The base module's commands run through the hub to their end; windows are followed up to the window.
    [Fact]
    public void BaseModuleCommands_RunToTheirEnd()
    {
        var about = RunCommand("MCCAbout");
        Assert.Contains(about, l => l.StartsWith("[MessageBox Asterisk]") && l.Contains("BelviLix Connect for AutoCAD"));
        Assert.Contains(about, l => l.Contains("FEATURE: 'DalneNexAbout' STEP: END"));

        var reload = RunCommand("MCCReload");
        Assert.Contains(reload, l => l.Contains("Configuration loaded (Online)"));
        Assert.Contains(reload, l => l.Contains("FEATURE: 'DalneNexReload' STEP: END"));

        // the help page of the configuration is fetched into the browser
        int requests = chain.Requests.Count;
        RunCommand("MCCHelp");
        Assert.Equal(new[] { "GET /pages/help.html 200" }, chain.Requests.Skip(requests));

        // the search page selects a radiator; it is placed at the picked point, at its height
        chain.SearchSelects("12121212-3434-5656-7878-909090909090", "RAD-22-600", 301, "R22", "R22-600", 301, 150);
        var before = ChainFixture.Com.GetParts("Radiator");
        AutoCADStandIn.Host.AddAnswers(new[] { "3000,500" });
        var search = RunCommand("MCCSearchProducts");
        var radiator = Assert.Single(ChainFixture.Com.GetParts("Radiator").Except(before));
        ChainFixture.Com.GetPartAtt(radiator, "/part/position/wcs", out var position);
        Assert.Equal("3000,500,150", position);
        Assert.Contains(search, l => l.Contains("FEATURE: 'DalneNexSearch' STEP: END"));

        // the settings list the manufacturers' panels (those with a GUID) before the browser window opens on them
        var settings = RunCommand("MCCSettings");
        Assert.Equal(new[] { ("BelviLix Connect", true), ("ETS NORD", false), ("Brinebex", false), ("Zenrilix", false) },
            GeneralSettingsViewModel.RibbonItems.Select(i => (i.ManufacturerName, i.IsVisible)));
        Assert.Contains(settings, l => l.Contains("FEATURE: 'DalneNexSettings' STEP: START OPERATION"));

        // the contact report names the Windows user: off Windows that is where the command stops
        var contact = RunCommand("MCCContact");
        Assert.Contains(contact, l => l.Contains("FEATURE: 'DalneNexContact' STEP: START OPERATION"));

        var logo = RunCommand("MCCAppLogo");
        Assert.Contains(logo, l => l.Contains("FEATURE: 'DalneNexLogo' STEP: END"));
    }

    // A search page that stays open inserts a radiator at once (with the cloud's metadata), then its Switch hands
    // the run to the feature it names (here the about box).
    [Fact]
    public void SearchPageStaysOpen_InsertsWithCloudData_ThenSwitches()
    {
        chain.SearchSelects("13131313-2424-3535-4646-575757575757", "RAD-33-900", 301, "R33", "R33-900", 301, 200);
        var product = new JObject
        {
            ["ProductID"] = "R33", ["VariantID"] = "R33-900", ["ProductReference"] = "13131313-2424-3535-4646-575757575757", ["ClassID"] = 301, ["PartClassID"] = 301,
            ["UseBelviLixDialogs"] = false, ["KeepOpen"] = true, ["AdditionalData"] = new JObject { ["UserCode"] = "R2", ["Position"] = new JObject { ["Height"] = 200 } }
        };
        var switchInfo = new JObject { ["FeatureKey"] = "DalneNexAbout", ["ModuleKey"] = "DalneNex" };
        File.WriteAllText(Path.Combine(chain.Folder, "pages", "search.html"), "<html><body><script>\n" +
            string.Concat(new[] { ("InsertProduct", product), ("Switch", switchInfo) }.Select(call =>
                $"eoapi.extInvoke(\"{call.Item1}\", {new JArray(call.Item2.ToString(Newtonsoft.Json.Formatting.None)).ToString(Newtonsoft.Json.Formatting.None)});\n")) +
            "</script></body></html>\n");
        var before = ChainFixture.Com.GetParts("Radiator");
        AutoCADStandIn.Host.AddAnswers(new[] { "6000,500" });

        var search = RunCommand("MCCSearchProducts");

        var radiator = Assert.Single(ChainFixture.Com.GetParts("Radiator").Except(before));
        ChainFixture.Com.GetPartAtt(radiator, "/part/product/manufacturer", out var manufacturer);
        Assert.Equal("BelviLix", manufacturer);
        Assert.Contains(search, l => l.StartsWith("[MessageBox Asterisk]") && l.Contains("BelviLix Connect for AutoCAD"));
        Assert.Contains(search, l => l.Contains("FEATURE: 'DalneNexAbout' STEP: END"));
    }
}

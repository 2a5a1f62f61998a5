/*
 * Runs module commands end to end through AutoCADStandIn.Host and checks what they leave in the
 * part database. Each test calls StartProject, which resets the host and writes a small project
 * onto part "0" through the shared Com instance. It then loads one module with its feature keys
 * and registers catalogue products and page payloads with CloudSetup. Finally it queues the prompt
 * answers in prompt order and runs a command by name. Results are found by comparing the part list
 * with one taken just before the run. Every test shares the static host and Com state, so the
 * tests must not run in parallel.
 */
global using Xunit;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BelviLix.Plugins.MagiCOM;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.Enums;
using DalneNex.Connect.Common.Interfaces;

namespace Connect.Modules.Tests;

/// <summary>
/// Marked [ModuleInitializer], Init runs once when the test assembly is loaded, before any test or
/// helper touches the host or a module type.
/// </summary>
internal static class StandInSetup
{
    /// <summary>
    /// System.Drawing and WPF come from the stand-ins here, as in the AutoCAD stand-in host.
    /// </summary>
    [ModuleInitializer]
    internal static void Init() => AutoCADStandIn.Runtime.Install();
}

/// <summary>
/// DisableParallelization keeps this collection from running alongside any other. ModuleJobTests
/// joins it because every test writes to the same static host and MagiCOM state.
/// </summary>
[CollectionDefinition("AutoCAD", DisableParallelization = true)]
public class AutoCADCollection
{
}

/// <summary>
/// The modules' jobs as the host runs them: the module is loaded and initialized as 037 does (settings, then the
/// feature list that enables its commands), the drawing holds the add-on's project and parts, the command runs with
/// its prompts answered from a script.
/// </summary>
[Collection("AutoCAD")]
public class ModuleJobTests
{
    /// <summary>
    /// Every test and helper shares this one instance, so parts made by earlier tests can still be
    /// present. That is why each test diffs against a "before" list instead of counting parts
    /// outright.
    /// </summary>
    private static readonly MagiCOM Com = new MagiCOM();

    /// <summary>
    /// Must run before LoadModule and before any part is added. It resets the host first and then
    /// fills the project attributes that the commands look up.
    /// </summary>
    private static void StartProject()
    {
        AutoCADStandIn.Host.Start();
        // Clearing the answers and the transcript stops a test that ended early from answering
        // this test's prompts or matching its transcript checks.
        AutoCADStandIn.Host.ClearAnswers();
        AutoCADStandIn.Host.Transcript.Clear();
        Com.SetPartAtt("0", "/project/file", "test.mcp");
        Com.SetPartAtt("0", "/project/belvilix/version", "20240101");
        // Adds two systems, HS1 at index 0 and HR1 at index 1. Tests that need a supply-air system
        // write it at index 2 after this call.
        Com.SetPartAtt("0", "/project/systems/system[0]/id", "HS1");
        Com.SetPartAtt("0", "/project/systems/system[0]/name", "Heating supply");
        Com.SetPartAtt("0", "/project/systems/system[0]/type", "HeatingSupply");
        Com.SetPartAtt("0", "/project/systems/system[1]/id", "HR1");
        Com.SetPartAtt("0", "/project/systems/system[1]/name", "Heating return");
        Com.SetPartAtt("0", "/project/systems/system[1]/type", "HeatingReturn");
        // Series CU is listed first and offers sizes 15 and 22. Series GL offers only 110, and its
        // material Glass is what the unit insertion is expected to refuse.
        Com.SetPartAtt("0", "/project/piping/pipeserie[0]/id", "CU");
        Com.SetPartAtt("0", "/project/piping/pipeserie[0]/name", "Copper");
        Com.SetPartAtt("0", "/project/piping/pipeserie[0]/material", "Copper");
        Com.SetPartAtt("0", "/project/piping/pipeserie[0]/size[0]/name", "15");
        Com.SetPartAtt("0", "/project/piping/pipeserie[0]/size[0]/dout", "15");
        Com.SetPartAtt("0", "/project/piping/pipeserie[0]/size[1]/name", "22");
        Com.SetPartAtt("0", "/project/piping/pipeserie[0]/size[1]/dout", "22");
        Com.SetPartAtt("0", "/project/piping/pipeserie[1]/id", "GL");
        Com.SetPartAtt("0", "/project/piping/pipeserie[1]/name", "Glass");
        Com.SetPartAtt("0", "/project/piping/pipeserie[1]/material", "Glass");
        Com.SetPartAtt("0", "/project/piping/pipeserie[1]/size[0]/name", "110");
        Com.SetPartAtt("0", "/project/piping/pipeserie[1]/size[0]/dout", "110");
    }

    /// <summary>
    /// Loads the module as 037 does and enables all its features (as the service's feature list does).
    /// </summary>
    private static void LoadModule(DalneNex.Connect.AutoCAD.MCCAppBase module, params string[] featureKeys)
    {
        // The module must report success from InitializeOnStartup(false). Only then does it get
        // the feature list, first to build its UI and then to update its features.
        Assert.True(module.InitializeOnStartup(false));
        // Each key becomes an enabled, visible feature owned by module.Key. Only the keys passed
        // here reach the module.
        var features = featureKeys.Select(key => new ConnectFeatureInfo { Key = key, ModuleKey = module.Key, IsEnabled = true, IsVisible = true }).ToList();
        module.InitializeModuleUIOnStartup(features);
        module.TryUpdateModuleFeaturesAndUI(features);
    }

    /// <summary>
    /// Adds a pipe with the given series and size and returns its handle, which tests pass back as
    /// a selection answer. The ifcguid "G" + handle keeps each pipe's GUID unique, and the two
    /// connection positions are "x,y,z" strings.
    /// </summary>
    private static string Pipe(string serie, string size, string from, string to)
    {
        var handle = Com.AddPart(MagiComUtils.PipeClass);
        Com.SetPartAtt(handle, "/part/name", "Pipe");
        Com.SetPartAtt(handle, "/part/diameter", size + " mm");
        Com.SetPartAtt(handle, "/part/serie/id", serie);
        Com.SetPartAtt(handle, "/part/ifcguid", "G" + handle);
        Com.SetPartAtt(handle, "/part/connection[0]/position/wcs", from);
        Com.SetPartAtt(handle, "/part/connection[1]/position/wcs", to);
        return handle;
    }

    /// <summary>
    /// GetPartAtt returns 0 on success. On any other code this yields null, so a position
    /// comparison fails instead of matching whatever the out value holds.
    /// </summary>
    private static string Start(string pipe) => Com.GetPartAtt(pipe, "/part/connection[0]/position/wcs", out var p) == 0 ? p : null;

    private static string End(string pipe) => Com.GetPartAtt(pipe, "/part/connection[1]/position/wcs", out var p) == 0 ? p : null;

    [Fact]
    public void InsertExternalLouvre_PlacesTheProductAndTagsItsMainPart()
    {
        StartProject();
        // System SA1 is added because the page payload's VentilationData names SystemData Id
        // "SA1".
        Com.SetPartAtt("0", "/project/systems/system[2]/id", "SA1");
        Com.SetPartAtt("0", "/project/systems/system[2]/name", "Supply air");
        Com.SetPartAtt("0", "/project/systems/system[2]/type", "Supply");
        LoadModule(new DalneNex.Connect.AutoCAD.FenmeRen.MCCApp(), "FenmeRenMCSTInsertGrille", "FenmeRenMCSTInsertRoofCowl", "FenmeRenMCSTInsertWallCover");
        const string reference = "aaaaaaaa-bbbb-cccc-dddd-eeeeeeeeeeee";
        // Registers the product under its reference with manufacturer, class 207, product id and
        // variant id, which the InsertProduct payload repeats.
        CloudSetup.Product(reference, "LOUVRE-400", "Zenrilix", 207, "L400", "L400-S1");
        CloudSetup.SearchPage("InsertProduct", new Newtonsoft.Json.Linq.JObject
        {
            ["ProductID"] = "L400", ["VariantID"] = "L400-S1", ["ProductReference"] = reference, ["ClassID"] = 207, ["PartClassID"] = 207,
            ["CustomData"] = "{\"Accessories\":[{\"Variable\":\"UserVar1\",\"Product\":\"BP-400\"}]}",
            ["AdditionalData"] = new Newtonsoft.Json.Linq.JObject
            {
                ["UserCode"] = "EL1", ["Position"] = new Newtonsoft.Json.Linq.JObject { ["Height"] = 2500 },
                ["VentilationData"] = new Newtonsoft.Json.Linq.JObject { ["AirFlow"] = 100, ["SystemData"] = new Newtonsoft.Json.Linq.JObject { ["Id"] = "SA1" } }
            }
        });
        var before = Com.GetParts();

        // the insertion point of the louvre
        AutoCADStandIn.Host.AddAnswers(new[] { "1000,2000" });
        // The single queued answer is taken by the insertion-point prompt.
        Assert.True(AutoCADStandIn.Host.Run("MCCZenrilixInsertExternalLouvre"));

        // Assert.Single proves the command added exactly one part, whatever earlier tests left in
        // the database.
        var louvre = Assert.Single(Com.GetParts().Except(before));
        var app = DalneNex.Connect.AutoCAD.FenmeRen.MCCApp.AllSettings;
        Assert.Equal("Zenrilix", BelviLix.Plugins.CAD.Utils.XDataUtils.GetXrecord(louvre, app.AppName, app.XRecordKeyManufacturerName));
        Com.GetPartAtt(louvre, "/part/uservar[0]", out var accessory);
        Assert.Equal("BP-400", accessory);
    }

    // The roof hood inserts as the louvre does; a roof hood or wall hood that the page hands over without its user code is
    // not added to the project, and its run ends failed.
    [Fact]
    public void InsertRoofAndWallHood_EndTheRunFailedWhenTheInsertionFails()
    {
        StartProject();
        Com.SetPartAtt("0", "/project/systems/system[2]/id", "SA1");
        Com.SetPartAtt("0", "/project/systems/system[2]/name", "Supply air");
        Com.SetPartAtt("0", "/project/systems/system[2]/type", "Supply");
        LoadModule(new DalneNex.Connect.AutoCAD.FenmeRen.MCCApp(), "FenmeRenMCSTInsertGrille", "FenmeRenMCSTInsertRoofCowl", "FenmeRenMCSTInsertWallCover");
        const string reference = "bbbbbbbb-cccc-dddd-eeee-ffffffffffff";
        CloudSetup.Product(reference, "HOOD-400", "Zenrilix", 207, "H400", "H400-S1");
        // Builds the same hood payload with only the user code varied. Hood(null) gives the case
        // that must fail.
        Newtonsoft.Json.Linq.JObject Hood(string userCode) => new Newtonsoft.Json.Linq.JObject
        {
            ["ProductID"] = "H400", ["VariantID"] = "H400-S1", ["ProductReference"] = reference, ["ClassID"] = 207, ["PartClassID"] = 207,
            ["AdditionalData"] = new Newtonsoft.Json.Linq.JObject
            {
                ["UserCode"] = userCode, ["Position"] = new Newtonsoft.Json.Linq.JObject { ["Height"] = 3000 },
                ["VentilationData"] = new Newtonsoft.Json.Linq.JObject { ["AirFlow"] = 100, ["SystemData"] = new Newtonsoft.Json.Linq.JObject { ["Id"] = "SA1" } }
            }
        };
        // the steps driven as the feature hub drives them, with the status each run ends in
        var ends = new List<FeatureStatus>();
        // Copies the feature hub's step loop. An End event records its status. A successful event
        // for PreOperation or Operation starts that same step on the sender, and a successful
        // event for any other step starts the post operation. Events with any other status are
        // ignored.
        System.Action<IConnectFeature> created = feature => ((ConnectFeatureBase)feature).OnFeatureInvoked += (sender, args) =>
        {
            if (args.Step == FeatureStep.End)
                ends.Add(args.Status);
            else if (args.Status == FeatureStatus.Success)
                _ = args.Step == FeatureStep.PreOperation ? sender.TryStartPreOperation(args.Parameters)
                    : args.Step == FeatureStep.Operation ? sender.TryStartOperation(args.Parameters) : sender.TryStartPostOperation(args.Parameters);
        };
        // OnFeatureCreated is a static event, so the handler is attached to every feature created
        // until it is removed after the three runs.
        ConnectFeatureBase.OnFeatureCreated += created;
        var before = Com.GetParts();

        // the insertion point of the roof hood; the two without a user code ask for none
        CloudSetup.SearchPage("InsertProduct", Hood("RH1"));
        AutoCADStandIn.Host.AddAnswers(new[] { "1000,2000" });
        // Run returns true even when the feature ends Fail, so each outcome is read from the
        // recorded end statuses instead.
        Assert.True(AutoCADStandIn.Host.Run("MCCZenrilixInsertRoofHood"));
        CloudSetup.SearchPage("InsertProduct", Hood(null));
        Assert.True(AutoCADStandIn.Host.Run("MCCZenrilixInsertRoofHood"));
        // The wall hood is run against the same page payload without a user code, so it asks for
        // no point either.
        Assert.True(AutoCADStandIn.Host.Run("MCCZenrilixInsertWallHood"));
        ConnectFeatureBase.OnFeatureCreated -= created;

        // Of the three runs, only the first hood (user code RH1) adds a part.
        Assert.Single(Com.GetParts().Except(before));
        // The statuses arrive in run order: the RH1 roof hood, the roof hood without a code, then
        // the wall hood.
        Assert.Equal(new[] { FeatureStatus.Success, FeatureStatus.Fail, FeatureStatus.Fail }, ends);
    }

    [Fact]
    public void CeilingProducts_InsertThenExport()
    {
        StartProject();
        Com.SetPartAtt("0", "/project/systems/system[2]/id", "SA1");
        Com.SetPartAtt("0", "/project/systems/system[2]/name", "Supply air");
        Com.SetPartAtt("0", "/project/systems/system[2]/type", "Supply");
        // Loads the module with all nine of its feature keys, although this test runs only the
        // insert and export commands.
        LoadModule(new DalneNex.Connect.AutoCAD.SymeRel.MCCApp(), "SymeRelMCSTInsertHood", "SymeRelMCSTEditHood", "SymeRelMCSTExportHood", "SymeRelMCSTImportHood",
            "SymeRelMCSTMeasureAndInsert", "MCCSymeRelCeilingProduct", "MCCSymeRelMeasureCeilingProduct", "MCCSymeRelExportCeiling", "MCCSymeRelImportCeiling");
        const string reference = "abababab-cdcd-efef-0101-232323232323";
        CloudSetup.Product(reference, "CEIL-1200", "ETS Nord", 208, "C1200", "C1200-S");
        CloudSetup.SearchPage("InsertProduct", new Newtonsoft.Json.Linq.JObject
        {
            ["ProductID"] = "C1200", ["VariantID"] = "C1200-S", ["ProductReference"] = reference, ["ClassID"] = 208, ["PartClassID"] = 208,
            ["AdditionalData"] = new Newtonsoft.Json.Linq.JObject { ["UserCode"] = "VC1", ["Position"] = new Newtonsoft.Json.Linq.JObject { ["Height"] = 2700 } }
        });
        var before = Com.GetParts();

        // the ceiling products dialog (OK), then the insertion point of the group
        AutoCADStandIn.Host.AddAnswers(new[] { "true", "1000,1000" });
        Assert.True(AutoCADStandIn.Host.Run("MCCSymeRelCeilingProduct"));
        // Materialized so that the same handles feed the export prompt.
        var inserted = Com.GetParts().Except(before).ToList();
        Assert.NotEmpty(inserted);

        // The "N" format gives 32 hex digits with no hyphens, so each run writes a file name of
        // its own in the temp folder.
        var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "connect-modules-" + System.Guid.NewGuid().ToString("N") + ".mcceiling");
        // export: the products to export, then the file (*.mcceiling)
        AutoCADStandIn.Host.AddAnswers(new[] { string.Join(" ", inserted), file });
        Assert.True(AutoCADStandIn.Host.Run("MCCSymeRelExportCeiling"));
        var exported = Newtonsoft.Json.Linq.JArray.Parse(System.IO.File.ReadAllText(file));
        // However many parts the group inserted, the export holds a single product entry for it.
        var product = Assert.Single(exported);
        Assert.Equal("VC1", (string)product["UserCode"]);
        Assert.Contains("C1200", product.ToString());
        System.IO.File.Delete(file);
    }

    [Fact]
    public void InsertRadiators_ThenInsertPipes_DrawsSupplyAndReturnPipesAlongEachRadiator()
    {
        StartProject();
        LoadModule(new DalneNex.Connect.AutoCAD.Bratevel.MCCApp(), "BratevelInsert", "BratevelInsertPipes");
        const string reference1 = "12121212-3434-5656-7878-909090909090", reference2 = "21212121-4343-6565-8787-090909090909";
        // The model text gives Length A, Depth B and Height H. B (100 here, 150 for the second
        // radiator) sets how far the level pipes run past the radiator.
        CloudSetup.Product(reference1, "RAD-22-600", "Bratevel", 301, "R22", "R22-600", "parameter Length A 600\nparameter Depth B 100\nparameter Height H 500\n");
        CloudSetup.Product(reference2, "RAD-33-1000", "Bratevel", 301, "R33", "R33-1000", "parameter Length A 1000\nparameter Depth B 150\nparameter Height H 600\n");
        // the page's multi insert of two radiators
        CloudSetup.SearchPage("InsertMultipleProducts", new Newtonsoft.Json.Linq.JObject
        {
            ["ProductDataList"] = new Newtonsoft.Json.Linq.JArray(
                new Newtonsoft.Json.Linq.JObject
                {
                    ["ProductID"] = "R22", ["VariantID"] = "R22-600", ["ProductReference"] = reference1, ["ClassID"] = 301, ["PartClassID"] = 301,
                    ["AdditionalData"] = new Newtonsoft.Json.Linq.JObject { ["UserCode"] = "R1", ["Position"] = new Newtonsoft.Json.Linq.JObject { ["Height"] = 150 } }
                },
                new Newtonsoft.Json.Linq.JObject
                {
                    ["ProductID"] = "R33", ["VariantID"] = "R33-1000", ["ProductReference"] = reference2, ["ClassID"] = 301, ["PartClassID"] = 301,
                    ["AdditionalData"] = new Newtonsoft.Json.Linq.JObject { ["UserCode"] = "R2", ["Position"] = new Newtonsoft.Json.Linq.JObject { ["Height"] = 150 } }
                })
        });
        var before = Com.GetParts();

        // no heating pipe picked (Enter), then the insertion point of each radiator
        AutoCADStandIn.Host.AddAnswers(new[] { "", "3000,500", "6000,500" });
        Assert.True(AutoCADStandIn.Host.Run("MCCALINS"));

        var radiators = Com.GetParts("Radiator").Except(before).ToList();
        // The z of 150 comes from Position.Height in each payload, so "3000,500" becomes
        // "3000,500,150".
        Assert.Equal(new[] { "3000,500,150", "6000,500,150" }, radiators.Select(r => Com.GetPartAtt(r, "/part/position/wcs", out var p) == 0 ? p : null));
        // Finds each radiator's connection set by its /part/parent. Single requires exactly one
        // set per radiator.
        var sets = radiators.Select(r => Com.GetParts("RadiatorConnectionSet").Single(h => Com.GetPartAtt(h, "/part/parent", out var parent) == 0 && parent == r)).ToList();
        // the second radiator's return port points sideways (the supply port down): its return gets a 220 stub and a drop
        Com.SetPartAtt(sets[1], "/part/connection[1]/direction/wcs", "1,0,0");

        // radiators to pipe, then the pipe dialog (defaults: first series, connection set size, 150 / 80)
        AutoCADStandIn.Host.AddAnswers(new[] { string.Join(" ", radiators), "true" });
        Assert.True(AutoCADStandIn.Host.Run("MCCALINSP"));

        // the pipes drawn by the command (supply part id 20, return 21): 4 at the first radiator, 5 at the second
        var pipes = Com.GetParts(MagiComUtils.PipeClass).Where(p => Com.GetPartAtt(p, "/part/partid", out _) == 0).ToList();
        Assert.Equal(9, pipes.Count);
        var returnPipes = pipes.Where(p => Com.GetPartAtt(p, "/part/partid", out var id) == 0 && id == "21").ToList();
        Assert.Equal(5, returnPipes.Count);
        // All five return pipes must sit on HR1, the return system written by StartProject.
        Assert.All(returnPipes, p => { Com.GetPartAtt(p, "/part/system/id", out var s); Assert.Equal("HR1", s); });
        // supply level 150 + 80 / 2, return level 150 - 80 / 2; the level pipes run along the radiator, 400 before it
        // and 400 past its depth (B of its model)
        Assert.Contains(pipes, p => Start(p) == "3000,500,150" && End(p) == "3000,500,190");
        // For the first radiator at x 3000 with B 100, the level pipe runs from 3000 − 400 = 2600
        // to 3000 + 100 + 400 = 3500.
        Assert.Contains(pipes, p => Start(p) == "2600,500,190" && End(p) == "3500,500,190");
        // For the second radiator B is 150, so the return level pipe runs from 6000 − 400 = 5600
        // to 6000 + 150 + 400 = 6550 at z 110.
        Assert.Contains(returnPipes, p => Start(p) == "5600,500,110" && End(p) == "6550,500,110");
        // Because the return port now points along x, a 220 stub leaves it at z 150. The next pipe
        // drops from 150 to 110 at x 6220.
        Assert.Contains(returnPipes, p => Start(p) == "6000,500,150" && End(p) == "6220,500,150");
        Assert.Contains(returnPipes, p => Start(p) == "6220,500,150" && End(p) == "6220,500,110");
    }

    [Fact]
    public void InsertUnit_OneVoidPerPipe_ThenEditAndView()
    {
        StartProject();
        LoadModule(new DalneNex.Connect.AutoCAD.Brinebex.MCCApp(), "BrinebexInsertUnit", "BrinebexEditUnit", "BrinebexViewUnit");
        // Both pipes run along x at z 1000. At 98 apart they still count as the nominal 100
        // spacing, as the comment below states.
        var p1 = Pipe("CU", "22", "-500,0,1000", "500,0,1000");
        var p2 = Pipe("CU", "22", "-500,98,1000", "500,98,1000");
        var before = Com.GetParts(MagiComUtils.ProvisionForVoidClass);
        // CustomInvoke receives the unit as a compact JSON string. Thickness here is the unit's
        // thickness, which differs from the wall's 200.
        CloudSetup.SearchPage("CustomInvoke", new Newtonsoft.Json.Linq.JObject
        {
            ["Hull"] = "S2-22", ["Code"] = "Brinebex S2-22", ["Serie"] = "s", ["Thickness"] = 240, ["Comment"] = "Kitchen"
        }.ToString(Newtonsoft.Json.Formatting.None));

        // wall by two points (200 thick), then the two pipes (98 apart: the nominal 100)
        AutoCADStandIn.Host.AddAnswers(new[] { "0,0,0", "200,0,0", p1 + " " + p2 });
        Assert.True(AutoCADStandIn.Host.Run("MCCBrinebexInsertUnit"));

        var voids = Com.GetParts(MagiComUtils.ProvisionForVoidClass).Except(before).ToList();
        // One void is created for each selected pipe.
        Assert.Equal(2, voids.Count);
        // a 22 mm pipe gets a 50 mm hole; the 240 unit is centred on the 200 wall
        Assert.All(voids, v => { Com.GetPartAtt(v, "/part/size", out var size); Assert.Equal("50", size); });
        Com.GetPartAtt(voids[0], "/part/position/wcs", out var position);
        // The 240 unit centred on the 200 wall starts at (200 − 240) / 2 = −20 along x.
        Assert.Equal("-20,0,1000", position);
        Com.GetPartAtt(voids[0], "/part/void/note", out var note);
        Assert.Equal("Brinebex S2-22" + System.Environment.NewLine + "Kitchen", note);
        // The unit JSON is split across uservar[0] to uservar[9]. Slots that fail to read add "",
        // so the joined text still parses.
        var data = string.Concat(Enumerable.Range(0, 10).Select(i => Com.GetPartAtt(voids[0], $"/part/uservar[{i}]", out var d) == 0 ? d : ""));
        var unit = Newtonsoft.Json.Linq.JObject.Parse(data);
        Assert.Equal("S2-22", (string)unit["Hull"]);
        // The data holds one entry per pipe, and both pipes are CU 22.
        Assert.Equal(new[] { "s22", "s22" }, unit["Parts"].Select(t => (string)t));
        // each void knows its wall and its own pipe (read back by the edit command)
        var app = DalneNex.Connect.AutoCAD.Brinebex.MCCApp.AllSettings;
        var stored = Newtonsoft.Json.Linq.JObject.Parse(BelviLix.Plugins.CAD.Utils.XDataUtils.GetXrecord(voids[1], app.AppName, app.XRecordKey));
        // The second void's stored record lists p2 first, so each void is tied to the pipe it was
        // made for.
        Assert.Equal(p2, (string)stored["PipeHandles"][0]);

        // edit: no wall picked (Esc: the stored wall is used), the two voids, then a thicker unit in the catalogue
        CloudSetup.SearchPage("CustomInvoke", new Newtonsoft.Json.Linq.JObject
        {
            ["Hull"] = "S2-22L", ["Code"] = "Brinebex S2-22L", ["Serie"] = "s", ["Thickness"] = 300, ["Comment"] = "Kitchen"
        }.ToString(Newtonsoft.Json.Formatting.None));
        // "*cancel*" answers the wall prompt as Esc, so the wall stored on the voids is used. The
        // handle list then selects both voids.
        AutoCADStandIn.Host.AddAnswers(new[] { "*cancel*", voids[0] + " " + voids[1] });
        Assert.True(AutoCADStandIn.Host.Run("MCCBrinebexEditUnit"));
        Assert.All(voids, v => { Com.GetPartAtt(v, "/part/length", out var length); Assert.Equal("300", length); });
        Com.GetPartAtt(voids[0], "/part/position/wcs", out position);
        // The 300 unit on the same 200 wall shifts to (200 − 300) / 2 = −50, and each void's
        // length becomes 300.
        Assert.Equal("-50,0,1000", position);
        Com.GetPartAtt(voids[0], "/part/void/note", out note);
        Assert.Equal("Brinebex S2-22L" + System.Environment.NewLine + "Kitchen", note);

        // view: the first void reopens the catalogue on the unit; the second holds no unit data
        AutoCADStandIn.Host.AddAnswers(new[] { voids[0] });
        Assert.True(AutoCADStandIn.Host.Run("MCCBrinebexViewUnit"));
        // The transcript is not cleared between the two view runs. Because the prompt is absent
        // here, the message checked after the second run must come from that run.
        Assert.DoesNotContain(AutoCADStandIn.Host.Transcript, line => line.Contains("Select the first void of a Brinebex unit"));
        // The second void holds no unit data, so the command shows its message, which "ok"
        // dismisses.
        AutoCADStandIn.Host.AddAnswers(new[] { voids[1], "ok" });
        Assert.True(AutoCADStandIn.Host.Run("MCCBrinebexViewUnit"));
        Assert.Contains(AutoCADStandIn.Host.Transcript, line => line.Contains("Select the first void of a Brinebex unit"));
    }

    [Fact]
    public void InsertUnit_RefusesPipesOfAnUnsupportedMaterial()
    {
        StartProject();
        LoadModule(new DalneNex.Connect.AutoCAD.Brinebex.MCCApp(), "BrinebexInsertUnit", "BrinebexEditUnit", "BrinebexViewUnit");
        var p1 = Pipe("GL", "110", "-500,0,1000", "500,0,1000");
        var p2 = Pipe("GL", "110", "-500,100,1000", "500,100,1000");
        var before = Com.GetParts(MagiComUtils.ProvisionForVoidClass);

        // wall by two points (200 thick), then the two pipes
        AutoCADStandIn.Host.AddAnswers(new[] { "0,0,0", "200,0,0", p1 + " " + p2, "ok" });
        AutoCADStandIn.Host.Run("MCCBrinebexInsertUnit");

        // The message names the material from the GL series, Glass, which StartProject assigned.
        Assert.Contains(AutoCADStandIn.Host.Transcript, line => line.Contains("not available for pipes of this material: Glass"));
        Assert.Empty(Com.GetParts(MagiComUtils.ProvisionForVoidClass).Except(before));
    }
}

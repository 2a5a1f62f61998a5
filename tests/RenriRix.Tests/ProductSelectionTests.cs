/*
 * Plays the host side of ProductSelectionBase so its flows run against CloudFixture pages without
 * a CAD program. HostSelection overrides the base's hooks: it records each insert in a list, keeps
 * the drawing's selected products in memory and supplies a small dataset stream. The flows covered
 * are browse then insert, dataset info, hood export and ceiling import. BrowseProducts fills
 * ProductDataSet from the page's single host call, and InsertProducts then hands each product to
 * the host with its QPD. File prompts are answered by a callback stored in AppContext, which every
 * test removes again in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelviLix.Plugins;
using BelviLix.Plugins.MagiDefines;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.Enums;
using DalneNex.Connect.Common.Models;
using DalneNex.Connect.Common.Product;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenriRix.Data;
using RenriRix.Enums;
using Xunit;

namespace RenriRix.Tests
{
    /// <summary>
    /// The product selection flows the Connect modules use, played by a host (what 044's ProductSelection is for
    /// AutoCAD): browse -> product data -> insert; hood export/import files; ceiling import file.
    /// </summary>
    [Collection("cloud")]
    public class ProductSelectionTests
    {
        private sealed class Settings : CommonSettings
        {
            /// <summary>
            /// Initialize ignores its extra parameters and runs only the shared settings setup.
            /// </summary>
            public override void Initialize(bool checkForUpdates, params object[] parameters) => InitializeCommonSettings(checkForUpdates);
        }

        /// <summary> A host: inserts by recording, keeps the drawing's selected products in a list. </summary>
        private sealed class HostSelection : ProductSelectionBase
        {
            private readonly DalneNexConnectionInfo info;

            public HostSelection(DalneNexConnectionInfo info)
                : base(new Settings { ManufacturerName = "Acme", AppName = "Acme Connect", Platform = CommonSettings.CADPlatForm.AutoCAD }, new ConnectFeatureInfo { Key = "AcmeSearch" })
            {
                this.info = info;
            }

            public List<ProductData> Inserted { get; } = new List<ProductData>();
            public List<SelectionToolProduct> Drawing { get; } = new List<SelectionToolProduct>();
            /// <summary>
            /// Insert defaults to success; a test can swap in a rule that fails chosen products,
            /// while Inserted still records every attempt.
            /// </summary>
            public Func<ProductData, bool> Insert { get; set; } = _ => true;
            public (string Name, object Data) Operation { get; private set; }

            protected override DalneNexConnectionInfo ConnectionInfo => info;
            protected override void SetOperationData(string operationName, object operationData) => Operation = (operationName, operationData);
            protected override void FinalizeProductDataDataStream(ProductData productData) { }
            protected override bool InsertProduct(ProductData productData)
            {
                Inserted.Add(productData);
                return Insert(productData);
            }
            /// <summary>
            /// Enumerable.All stops at the first false, so a set passed here records products only
            /// up to and including the first failed one.
            /// </summary>
            protected override bool InsertProduct(ProductDataSet productDataSet) => productDataSet.ProductDataList.All(InsertProduct);
            protected override void InsertHood(KitchenHood kitchenHood, bool isImport = false) => Drawing.Add(kitchenHood);
            protected override bool InsertVentilationCeilingProductGroup(VentCeilingProductGroup productGroup) => true;
            protected override void UpdateConnectionInfo() { }
            protected override void UpdateHood(KitchenHood oldHood, KitchenHood newHood) { }
            protected override void ReplaceHood(KitchenHood oldHood, KitchenHood newHood) { }
            /// <summary>
            /// Passing the constructor's info means the dataset entries land on the object the test
            /// reads back.
            /// </summary>
            protected override bool TryGetAndSetDatasetInfoToConnectionInfo() => GetAndSetDatasetInfoToConnectionInfoIfValid(info);
            /// <summary>
            /// Each call returns a new stream of a fresh database holding the family record and
            /// P100-S1.
            /// </summary>
            protected override MemoryStream GetBelviLixDatasetStream() =>
                new MemoryStream(CloudFixture.MakeDatabase((CloudFixture.ProductClassId, "P100"), (CloudFixture.ProductClassId, "P100-S1")));
            /// <summary>
            /// The prompt and singleOnly are ignored; filtering by T means
            /// ExportProduct&lt;KitchenHood&gt; sees only the hoods in Drawing.
            /// </summary>
            protected override List<T> GetSelectedProductsData<T>(string prompt, bool singleOnly = false) => Drawing.OfType<T>().ToList();
            /// <summary>
            /// Exposes the protected HandleDatasetInfoInit so a test can start it without a browse.
            /// </summary>
            public void InitDataset() => HandleDatasetInfoInit();
        }

        private readonly CloudFixture cloud;

        public ProductSelectionTests(CloudFixture cloud)
        {
            this.cloud = cloud;
            cloud.EnsureConfig();
        }

        /// <summary>
        /// Builds a new payload per variant, with UserCode carried in AdditionalData.
        /// </summary>
        private static JObject Product(string variant) => new JObject
        {
            ["ProductID"] = "P100",
            ["VariantID"] = variant,
            ["ProductReference"] = CloudFixture.ProductRef,
            ["ClassID"] = CloudFixture.ProductClassId,
            ["AdditionalData"] = new JObject { ["UserCode"] = "TK01" }
        };

        [Fact]
        public void BrowseThenInsert_EveryProductGoesToTheHostWithItsData()
        {
            var set = new JObject { ["ProductDataList"] = new JArray(Product("P100-S1"), Product("P100-S2")) };
            string url = cloud.WritePage("set.html", CloudFixture.Call("InsertProductSet", set));
            var info = new DalneNexConnectionInfo { LandingPageUrl = url, Platform = "autocad_2026" };
            // Only P100-S1 inserts successfully, so InsertProducts must return false, yet both
            // variants are expected to reach the host, in order and with streams.
            var selection = new HostSelection(info) { Insert = p => p.VariantID == "P100-S1" };

            Assert.True(selection.Initialize());
            Assert.True(selection.BrowseProducts("en-GB", info));
            Assert.False(selection.InsertProducts());

            Assert.Equal(new[] { "P100-S1", "P100-S2" }, selection.Inserted.Select(p => p.VariantID));
            Assert.All(selection.Inserted, p => Assert.True(p.HasQpdStream));
            Assert.Equal(new[] { InsertState.InsertedSuccessfully, InsertState.InsertFailed }, selection.ProductDataSet.ProductDataList.Select(p => p.InsertState));
        }

        [Fact]
        public void InsertProducts_WithoutBrowse_Throws()
        {
            // Without a browse, ProductDataSet is never filled, and InsertProducts is expected to
            // throw NullReferenceException.
            Assert.Throws<NullReferenceException>(() => new HostSelection(new DalneNexConnectionInfo()).InsertProducts());
        }

        [Fact]
        public void DatasetInfo_FromTheHostsStream_IsGivenToThePage()
        {
            var info = new DalneNexConnectionInfo();
            var selection = new HostSelection(info);
            var feature = new ConnectFeatureInfo { ShouldGetDatasetStream = true, ShouldInitDatasetMetaImmediatelyAfterReceivingStream = true };
            // FeatureInfo is non-public, so reflection swaps in a feature that asks for the
            // dataset stream and for its metadata to be read straight away.
            typeof(ProductSelectionBase).GetProperty("FeatureInfo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(selection, feature);

            selection.InitDataset();

            // The IDs are sorted before comparing; they are expected to match the two records of
            // GetBelviLixDatasetStream.
            Assert.Equal(new[] { "P100", "P100-S1" }, info.DatasetInfo.DatasetEntries.Select(e => e.ProductId).OrderBy(id => id));
        }

        [Fact]
        public void HoodExport_WritesTheSelectedHoodsToTheChosenFile()
        {
            // Only S1 is an Extract system, so the hood is expected to list just "Extract 1" among
            // its extract systems.
            var systems = new List<BelviLixProjectSystem> { new BelviLixProjectSystem("S1", "Extract 1", EWA_SystemType.Extract), new BelviLixProjectSystem("S2", "Supply 1", EWA_SystemType.Supply) };
            var hoodSet = new ProductDataSet
            {
                ProductDataList =
                {
                    new ProductData { ProductCode = "HOOD-1", AdditionalData = new RenriRix.Data.Cloud.AdditionalProductData { Position = new RenriRix.Data.Cloud.PositionData { Height = 2100 } } },
                    new ProductData { ProductCode = "EX-1", DeviceType = "Extract", AdditionalData = new RenriRix.Data.Cloud.AdditionalProductData { VentilationData = new RenriRix.Data.Cloud.VentilationData { AirFlow = 150 } } },
                    new ProductData { ProductCode = "SU-1", DeviceType = "Supply", AdditionalData = new RenriRix.Data.Cloud.AdditionalProductData { VentilationData = new RenriRix.Data.Cloud.VentilationData { AirFlow = 90 } } }
                }
            };
            // The hood takes its installation height (2100) from the first entry's position and
            // its airflows from the devices by DeviceType: Extract 150 and Supply 90.
            var hood = new KitchenHood(hoodSet, systems, "Acme");
            Assert.Equal((150d, 90d, 2100), (hood.ExtractAirflow, hood.SupplyAirflow, hood.InstallationHeight));
            Assert.True(hood.IncludesSupplyDevice);
            Assert.Equal(new[] { "Extract 1" }, hood.ExtractSystems.Select(s => s.Name));

            var selection = new HostSelection(new DalneNexConnectionInfo());
            selection.Drawing.Add(hood);
            string file = Path.Combine(cloud.Folder, "hood.mchood");
            var prompts = new List<string>();
            // The prompt answers with the target path, so the export writes there; the chosen path
            // lies inside the fixture folder that is deleted on dispose.
            AppContext.SetData("StandIn.Prompt", (Func<string, string>)(p => { prompts.Add(p); return file; }));
            try
            {
                selection.ExportProduct<KitchenHood>("Select a hood", "mchood");
            }
            finally
            {
                AppContext.SetData("StandIn.Prompt", null);
            }

            // The file is read back as a JSON list of KitchenHood; a single hood equal to the
            // original, with device airflows 150 and 90 in order, is expected.
            var exported = JsonConvert.DeserializeObject<List<KitchenHood>>(File.ReadAllText(file));
            var back = Assert.Single(exported);
            Assert.Equal(("HOOD-1", "Acme"), (back.ProductCode, back.ManufacturerName));
            Assert.True(back.Compare(hood));
            Assert.Equal(new[] { 150d, 90d }, back.Devices.Select(d => d.Airflow));
        }

        [Fact]
        public void CeilingImportFile_ReadsTheProductsOfAnMcceilingFile()
        {
            // DeviceType "SupplyDevice" is expected to map to CeilingProductType.SupplyDevice, and
            // the airflow and UserCode to come from AdditionalData.
            var products = new List<VentilationCeilingProduct>
            {
                new VentilationCeilingProduct(new ProductData { ProductCode = "C1", DeviceType = "SupplyDevice", AdditionalData = new RenriRix.Data.Cloud.AdditionalProductData { UserCode = "TK02", VentilationData = new RenriRix.Data.Cloud.VentilationData { AirFlow = 40 } } }, "Acme")
            };
            string file = Path.Combine(cloud.Folder, "ceiling.mcceiling");
            File.WriteAllText(file, JsonConvert.SerializeObject(products));
            var selection = new HostSelection(new DalneNexConnectionInfo());

            // The prompt ignores its text and returns the file just written, so the import reads
            // exactly that list.
            AppContext.SetData("StandIn.Prompt", (Func<string, string>)(_ => file));
            List<VentilationCeilingProduct> imported;
            try
            {
                imported = selection.SelectVentilationCeilingImportFile();
            }
            finally
            {
                AppContext.SetData("StandIn.Prompt", null);
            }

            var product = Assert.Single(imported);
            // The first entry of SelectionToolProductDatas is expected to keep the source
            // ProductData's code, C1.
            Assert.Equal((CeilingProductType.SupplyDevice, 40d, "TK02", "C1"), (product.ProductType, product.Airflow, product.UserCode, product.SelectionToolProductDatas[0].ProductCode));
        }
    }
}

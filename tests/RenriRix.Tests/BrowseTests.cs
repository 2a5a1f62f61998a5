/*
 * Drives BrowserManager.Browse and DalneNexBrowserCtrl.BrowseProperties end to end against the
 * shared CloudFixture. Each test writes a product page whose script makes one or more host calls,
 * then points a DalneNexConnectionInfo at that page and browses. It then checks the returned
 * BrowseResult, its ProductData and the request lines the fixture's server logged. The "cloud"
 * collection gives every test the same server and configuration. ValveSize2 supplies the selection
 * payload for the family's second size, and tests that need modifications or a product set build
 * on a fresh copy of it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Qbase;
using RenriRix.Data;
using RenriRix.Enums;
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.QbaseHandlers;
using Xunit;

namespace RenriRix.Tests
{
    /// <summary>
    /// Joining the "cloud" collection makes xUnit share one CloudFixture with the other classes in
    /// it and run them one after another, so the environment variables and ConfigManager state they
    /// touch are never used in parallel.
    /// </summary>
    [Collection("cloud")]
    public class BrowseTests
    {
        private readonly CloudFixture cloud;

        public BrowseTests(CloudFixture cloud)
        {
            this.cloud = cloud;
            // EnsureConfig sets up runtime and configuration only on its first call for the run;
            // later calls return at once, so every constructor can call it.
            cloud.EnsureConfig();
        }

        /// <summary>
        /// The expression-bodied property builds a new JObject on each read, so adding
        /// "Modifications" to one copy leaves other tests' payloads and the second entry of a set
        /// untouched.
        /// </summary>
        private static JObject ValveSize2 => new JObject
        {
            ["ProductID"] = "P100",
            ["VariantID"] = "P100-S2",
            ["ProductReference"] = CloudFixture.ProductRef,
            ["VariantReference"] = CloudFixture.VariantRef,
            ["ClassID"] = CloudFixture.ProductClassId
        };

        [Fact]
        public void Browse_InsertProduct_DownloadsSizeDatabaseWithModificationsAndCloudMetadata()
        {
            // the selection tool changed the size's dimension A and its model parameters
            var product = ValveSize2;
            product["Modifications"] = new JArray(new JObject
            {
                ["OriginalID"] = "P100-S2",
                ["ProductAttributes"] = new JArray(new JObject { ["Name"] = "DimA", ["Value"] = "600" }, new JObject { ["Name"] = "QModelParams", ["Value"] = "A=600;B=100" })
            });
            // Call writes the JObject as compact JSON inside a one-element array, so the page runs
            // eoapi.extInvoke("InsertProduct", ["{...}"]).
            string url = cloud.WritePage("insert.html", CloudFixture.Call("InsertProduct", product));
            var info = new DalneNexConnectionInfo { LandingPageUrl = url, Application = "belvilix", Platform = "autocad_2026", CreateSizeDatabase = true };

            BrowseResult result = BrowserManager.Instance.Browse(info, null);

            Assert.Equal(BrowseResultType.ProductSelected, result.Type);
            ProductData data = Assert.Single(result.ProductDataSet.ProductDataList);
            // The user message is the assertion message, so a failed insert reports its reason.
            Assert.True(InsertState.Finalized == data.InsertState, data.InsertStateUserMessage);
            Assert.False(data.UseRfa);
            // metadata of the product and of the variant (api/products)
            Assert.Equal("VALVE-100", data.ProductCode);
            Assert.Equal("Acme", data.ManufacturerName);
            Assert.Equal("VALVE-100-S2", data.VariantCode);
            // the ZIP's QPD, reduced to the family record and the chosen size
            var file = new CQbaseFile();
            Assert.True(file.readStreamBuffer(data.QpdStream));
            // The IDs are sorted so the comparison does not depend on the order ReadAllIDs returns
            // them in.
            Assert.Equal(new[] { "P100", "P100-S2" }, new QbaseController(file).ReadAllIDs().Keys.OrderBy(k => k));
            // with the modifications written into the size's record, each in the type the record holds it in
            Assert.True(file.fetchEqualRec(CloudFixture.ProductClassId, "P100-S2"));
            object dimA = null, parameters = null;
            // getStruct runs after fetchEqualRec has selected P100-S2, so both values read are
            // that size's.
            Assert.True(file.getStruct(aid.DimA, ref dimA) && file.getStruct(aid.QModelParams, ref parameters));
            Assert.Equal(600d, ((RenroTo.Models.ProductAttribute)dimA).Value);
            Assert.Equal("A=600;B=100", ((RenroTo.Models.ProductAttribute)parameters).Value);
            // Joining the logged lines lets Contains find the attachment request by product
            // reference wherever it appears.
            Assert.Contains($"GET /api/connect/attachment/{CloudFixture.ProductRef}/", string.Join("\n", cloud.Server.Requests));
            // names the attribute tables do not know are refused (E5002), not stored over each other
            product["Modifications"][0]["ProductAttributes"] = new JArray(new JObject { ["Name"] = "Widthh", ["Value"] = "42" }, new JObject { ["Name"] = "Colour", ["Value"] = "red" });
            info.LandingPageUrl = cloud.WritePage("unknown.html", CloudFixture.Call("InsertProduct", product));
            data = Assert.Single(BrowserManager.Instance.Browse(info, null).ProductDataSet.ProductDataList);
            Assert.Equal(InsertState.DownloadFailed, data.InsertState);
            Assert.StartsWith("E5002", data.InsertStateUserMessage);
        }

        [Fact]
        public void Browse_ProductWithoutCloudFiles_IsMarkedDownloadFailed()
        {
            // No folder exists for this reference, so the product's download has nothing to fetch.
            var missing = new JObject { ["ProductID"] = "X1", ["ProductReference"] = "00000000-0000-0000-0000-00000000dead", ["ClassID"] = 1 };
            string url = cloud.WritePage("missing.html", CloudFixture.Call("SelectionToolInsert", missing));

            BrowseResult result = BrowserManager.Instance.Browse(new DalneNexConnectionInfo { LandingPageUrl = url }, null);

            ProductData data = Assert.Single(result.ProductDataSet.ProductDataList);
            Assert.Equal(InsertState.DownloadFailed, data.InsertState);
            // One failed product is enough for IsCompleteSuccess to be false.
            Assert.False(result.IsCompleteSuccess());
        }

        [Fact]
        public void Browse_MultipleProducts_AreDownloadedAndInsertedOneByOneByTheMultiInsert()
        {
            var set = new JObject { ["ProductDataList"] = new JArray(ValveSize2, ValveSize2) };
            string url = cloud.WritePage("multi.html", CloudFixture.Call("InsertMultipleProducts", set));
            var info = new DalneNexConnectionInfo { LandingPageUrl = url, Platform = "autocad_2026" };
            // the host's feature hub makes the browsing feature the active one
            ConfigManager.Feature.ActiveFeature = new FeatureData { Key = "Search" };

            BrowseResult result = BrowserManager.Instance.Browse(info, null);
            Assert.True(result.IsMultiInsert);
            Assert.All(result.ProductDataSet.ProductDataList, p => Assert.False(p.HasQpdStream));

            var requested = new List<ProductData>();
            // The handler marks the first requested product inserted and every later one failed,
            // so HandleMultiInsertInsert must still request both but report false.
            EventHandler<RenriRix.Events.InsertRequestedEventArgs> host = (_, args) =>
            {
                requested.Add(args.ProductData);
                args.ProductData.InsertState = requested.Count == 1 ? InsertState.InsertedSuccessfully : InsertState.InsertFailed;
            };
            RenriRix.Handlers.MultiInsertHandler.Instance.InsertRequested += host;
            bool allInserted;
            try
            {
                allInserted = RenriRix.Handlers.MultiInsertHandler.Instance.HandleMultiInsertInsert(info, result);
            }
            finally
            {
                // Unsubscribing in finally keeps this handler off the singleton's event for later
                // tests, even if the insert throws.
                RenriRix.Handlers.MultiInsertHandler.Instance.InsertRequested -= host;
            }

            Assert.False(allInserted);
            Assert.Equal(2, requested.Count);
            Assert.All(requested, p => Assert.True(p.HasQpdStream));
        }

        [Fact]
        public void BrowseProperties_OpensTheProductsPermalinkPage()
        {
            // The page only cancels; the test checks that the configured permalink page was served
            // with status 200, not what the page answered.
            cloud.WritePage("properties.html", CloudFixture.Call("Cancel"));
            var args = new RenriRix.Args.DalneNexProductPropertiesArgs { FamilyQpdId = "P100", VariantQpdId = "P100-S1", PartClassId = (MagiQpdSrv.partClassId)5, Language = "en-GB" };

            var result = DalneNexBrowserCtrl.Instance.BrowseProperties(args);

            Assert.True(result.Success);
            Assert.Contains("GET /pages/properties.html 200", cloud.Server.Requests);
        }

        [Fact]
        public void Browse_Cancel_ClosesWithoutResultData()
        {
            // Cancel runs first, and the insert call after it is expected to have no effect: the
            // result is Cancelled and carries no product data.
            string url = cloud.WritePage("cancel.html", CloudFixture.Call("Cancel"), CloudFixture.Call("InsertProduct", ValveSize2));

            BrowseResult result = BrowserManager.Instance.Browse(new DalneNexConnectionInfo { LandingPageUrl = url }, null);

            Assert.Equal(BrowseResultType.Cancelled, result.Type);
            Assert.False(result.HasProductDatas);
        }
    }
}

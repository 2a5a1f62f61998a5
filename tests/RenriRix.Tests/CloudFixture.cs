using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using ProductCloud;
using Qbase;
using RenriRix;
using RenroTo.Models;
using RenroTo.Models.OverridedMagiQpd;

namespace RenriRix.Tests
{
    /// <summary>
    /// One product cloud replacement for the test run, serving a folder made here: the configuration, the product
    /// pages the tests name and two products (a family with two sizes, and a variant). The controller's configuration
    /// URL points at it (env DALNENEX_CONFIG_URL) and its user data goes to a temp folder (XDG_DATA_HOME).
    /// </summary>
    public sealed class CloudFixture : IDisposable
    {
        public const string ProductRef = "11111111-2222-3333-4444-555555555555";
        public const string VariantRef = "66666666-7777-8888-9999-000000000000";
        public const uint ProductClassId = 5260880;

        public CloudFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "renririx-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Folder, "pages"));
            Directory.CreateDirectory(Path.Combine(Folder, "products", ProductRef));
            Directory.CreateDirectory(Path.Combine(Folder, "products", VariantRef));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(Folder, "userdata")).FullName);

            File.WriteAllText(Path.Combine(Folder, "config.json"), @"{
  ""Settings"": { ""SupportEmailAddress"": ""support@example.invalid"", ""DefaultLanguage"": ""en-GB"",
                 ""MarketAreas"": [ { ""Id"": ""ALL"", ""Name"": ""All"" }, { ""Id"": ""FIN"", ""Name"": ""Finland"" } ] },
  ""Urls"": { ""QpdApi"": ""{base}"", ""DalneNexSearch"": ""{base}pages/search.html"", ""DalneNexPermalink"": ""{base}pages/properties.html"" },
  ""FeaturesList"": [
    { ""Key"": ""TalleLorDuct"", ""FeatureName"": ""Ducts"", ""ModuleKey"": ""TalleLor"", ""IsVisible"": true, ""IsEnabled"": true, ""IconUrl"": ""{base}icons/duct.png"" },
    { ""Key"": ""TalleLorAir"", ""FeatureName"": ""Air terminals"", ""ModuleKey"": ""TalleLor"", ""IsVisible"": true, ""IsEnabled"": true },
    { ""Key"": ""OtherSearch"", ""FeatureName"": ""Search"", ""ModuleKey"": ""Welvidor"", ""IsVisible"": true, ""IsEnabled"": true, ""FeatureGroupKey"": ""Insert"" }
  ]
}");
            // the second size holds its dimension A (mm) as a number
            var family = new CQbaseFile();
            family.readStreamBuffer(new MemoryStream(MakeDatabase((ProductClassId, "P100"), (ProductClassId, "P100-S1"), (ProductClassId, "P100-S2"))));
            family.fetchEqualRec(ProductClassId, "P100-S2");
            var dimA = new ProductAttribute(aid.DimA, nameof(aid.DimA), typeof(double));
            dimA.SetValue(500d);
            family.setStruct(aid.DimA, dimA);
            family.saveRec();
            MemoryStream familyStream = null;
            family.writeStreamBuffer(ref familyStream);
            File.WriteAllBytes(Path.Combine(Folder, "products", ProductRef, "family.qpd"), familyStream.ToArray());
            File.WriteAllText(Path.Combine(Folder, "products", ProductRef, "product.json"),
                @"{ ""ProductCode"": ""VALVE-100"", ""ManufacturerName"": ""Acme"", ""ManufacturerAbbr"": ""ACM"", ""MarketAreas"": [""FIN""] }");
            File.WriteAllText(Path.Combine(Folder, "products", VariantRef, "product.json"),
                @"{ ""VariantCode"": ""VALVE-100-S2"", ""VersionID"": ""7"" }");

            Server = new ProductCloudServer(Folder) { Log = null };
            Environment.SetEnvironmentVariable("DALNENEX_CONFIG_URL", Server.ConfigUrl);
        }

        public string Folder { get; }
        public ProductCloudServer Server { get; }

        /// <summary> Writes a product page whose script makes the given host calls. </summary>
        public string WritePage(string name, params string[] scriptLines)
        {
            File.WriteAllText(Path.Combine(Folder, "pages", name),
                "<html><body><script>\n" + string.Join("\n", scriptLines) + "\n</script></body></html>\n");
            return Server.BaseAddress + "pages/" + name;
        }

        /// <summary> A page call line: eoapi.extInvoke("name", ["json"]); </summary>
        public static string Call(string function, JToken argument = null) =>
            $"eoapi.extInvoke(\"{function}\", {new JArray(argument == null ? new JToken[0] : new JToken[] { argument.Type == JTokenType.String ? argument : argument.ToString(Newtonsoft.Json.Formatting.None) }).ToString(Newtonsoft.Json.Formatting.None)});";

        /// <summary> A product database (in the engine stand-in's stream form) with the given records. </summary>
        public static byte[] MakeDatabase(params (uint ClassId, string Id)[] records)
        {
            var file = new CQbaseFile();
            file.createFile();
            foreach (var (classId, id) in records)
            {
                file.createRec(classId, id);
                file.saveRec();
            }
            MemoryStream stream = null;
            file.writeStreamBuffer(ref stream);
            file.closeDatabase();
            return stream.ToArray();
        }

        private static readonly object configLock = new object();
        private static bool configured;

        /// <summary> The controller's runtime and configuration, once for the run, from the replacement. </summary>
        public void EnsureConfig()
        {
            lock (configLock)
            {
                if (configured)
                    return;
                if (!ConfigManager.RuntimeInitialized)
                    ConfigManager.InitializeRuntime(null);
                ConfigManager.SetupConfig(new RenriRix.Data.Config.ConfigParameter());
                configured = true;
            }
        }

        public void Dispose()
        {
            Server.Dispose();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }

    [Xunit.CollectionDefinition("cloud")]
    public class CloudCollection : Xunit.ICollectionFixture<CloudFixture> { }
}

using System;
using System.IO;
using Newtonsoft.Json.Linq;
using ProductCloud;
using RenriRix;

namespace Connect.Modules.Tests;

/// <summary>
/// The product cloud replacement for the run: the controller's configuration (the landing page of each feature, by its
/// key, is the product page the test writes) and the pages; the configuration URL points at it (env DALNENEX_CONFIG_URL), user data goes to a temp
/// folder (XDG_DATA_HOME).
/// </summary>
internal static class CloudSetup
{
    private static readonly object Lock = new object();
    private static ProductCloudServer server;
    private static string folder;

    public static void Ensure()
    {
        lock (Lock)
        {
            if (server != null)
                return;
            folder = Path.Combine(Path.GetTempPath(), "connect-modules-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "pages"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(folder, "userdata")).FullName);
            File.WriteAllText(Path.Combine(folder, "config.json"), @"{
  ""Settings"": { ""DefaultLanguage"": ""en-GB"" },
  ""Urls"": { ""QpdApi"": ""{base}"", ""DalneNexSearch"": ""{base}pages/search.html"",
             ""FenmeRenMCSTInsertGrille"": ""{base}pages/search.html"", ""BratevelInsert"": ""{base}pages/search.html"",
             ""FenmeRenMCSTInsertRoofCowl"": ""{base}pages/search.html"", ""FenmeRenMCSTInsertWallCover"": ""{base}pages/search.html"",
             ""MCCSymeRelCeilingProduct"": ""{base}pages/search.html"",
             ""BrinebexInsertUnit"": ""{base}pages/search.html"", ""BrinebexEditUnit"": ""{base}pages/search.html"", ""BrinebexViewUnit"": ""{base}pages/search.html"" },
  ""FeaturesList"": []
}");
            server = new ProductCloudServer(folder) { Log = null };
            Environment.SetEnvironmentVariable("DALNENEX_CONFIG_URL", server.ConfigUrl);
            if (!ConfigManager.RuntimeInitialized)
                ConfigManager.InitializeRuntime(null);
            ConfigManager.SetupConfig(new RenriRix.Data.Config.ConfigParameter());
        }
    }

    /// <summary>
    /// A product of the cloud (reference GUID): its metadata and a product database with the family and one size, and
    /// the family's 3D model when given (its text: "parameter DESCRIPTION NAME VALUE" lines).
    /// </summary>
    public static void Product(string reference, string code, string manufacturer, uint classId, string familyId, string sizeId, string model = null)
    {
        Ensure();
        var dir = Path.Combine(folder, "products", reference);
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "product.json"), new JObject { ["ProductCode"] = code, ["ManufacturerName"] = manufacturer }.ToString());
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
        var bytes = stream.ToArray();
        if (model != null)
        {
            // the stream ends with the database's streams (their count, 0 here, then name and bytes of each): the model under the family id
            var text = System.Text.Encoding.UTF8.GetBytes(model);
            using var withModel = new MemoryStream();
            using var writer = new BinaryWriter(withModel);
            writer.Write(bytes, 0, bytes.Length - sizeof(int));
            writer.Write(1);
            writer.Write(familyId);
            writer.Write(text.Length);
            writer.Write(text);
            writer.Flush();
            bytes = withModel.ToArray();
        }
        File.WriteAllBytes(Path.Combine(dir, "family.qpd"), bytes);
    }

    /// <summary> The search page: its script makes the given host call (e.g. CustomInvoke with the chosen unit). </summary>
    public static void SearchPage(string function, JToken argument)
    {
        Ensure();
        var call = $"eoapi.extInvoke(\"{function}\", {new JArray(argument.Type == JTokenType.String ? argument : argument.ToString(Newtonsoft.Json.Formatting.None)).ToString(Newtonsoft.Json.Formatting.None)});";
        File.WriteAllText(Path.Combine(folder, "pages", "search.html"), "<html><body><script>\n" + call + "\n</script></body></html>\n");
    }
}

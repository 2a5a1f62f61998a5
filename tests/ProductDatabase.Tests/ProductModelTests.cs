/*
 * Exercises the product and variant models. ProductXml builds one exchange-format product with two
 * variants, with the class, sizing mode, manufacturer and extra product or variant elements open
 * to substitution. Load turns that XML into a model the way a reader does: a class-specific
 * template, Fill on the product, then a template and Fill for each variant. The tests check what
 * Fill read, validation of mandatory values, Clone with datasets and target classes, and storing
 * and reading back each model type through a new QbaseController. They also cover version and date
 * parsing, the sizing-mode helpers, and the static flow and sound calculations.
 */
using Xunit;
using System.Xml.Linq;
using RenroTo.Models;
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.Models.Products;
using RenroTo.Models.Variants;
using RenroTo.QbaseHandlers;
using RenroTo.Utils;

namespace ProductDatabase.Tests;

/// <summary>
/// Products and variants from an MCDatabaseConnection XML, validation, cloning with datasets,
/// the models of ventilation, fan and electrical products stored and read back, version comparison, sizing modes and
/// the flow and sound calculations.
/// </summary>
public class ProductModelTests
{
    private const uint ClassId = 5260880u;
    /// <summary> A stop valve: its own product and variant models. </summary>
    private const uint StopValveClassId = 5461576u;

    /// <summary> A flow damper's air device dimension data (diameter 125). </summary>
    private const string AirDeviceDimensions = "<air_device_dimension_data><function>FLOWDAMPER_TOTAL</function><dim1>125</dim1><qv><min>10</min><max>100</max></qv><dp><min>10</min><max>200</max></dp></air_device_dimension_data>";

    /// <summary>
    /// The defaults give a complete mode-1 product; an empty manufacturer drops a mandatory
    /// element, and the data strings are spliced into the product and into each variant separately.
    /// </summary>
    private static string ProductXml(string manufacturer = "<manufacturer abbreviation=\"ACM\">Acme Oy</manufacturer>", uint classId = ClassId, int sizingMode = 1,
        string productData = "", string variantData = "", string secondVariantData = "") => $"""
        <product id="FAM100" class="Class{classId}">
          <version>20240115103000</version>
          {manufacturer}
          <sizing_mode>{sizingMode}</sizing_mode>
          <qmodel_id>QM_VALVE</qmodel_id>
          <market_areas>FIN,SWE</market_areas>
          <product_code><default>AC-100</default><FIN>AC-100-FI</FIN></product_code>
          <descriptions><default>Test valve</default><FI>Testiventtiili</FI><de-AT>Testventil</de-AT></descriptions>
          <market_area_web_links><default>https://example.invalid</default><FIN>https://example.invalid/fi</FIN></market_area_web_links>
          {productData}
          <variants>
            <variant id="AC-100-15" class="Class{classId}">
              <version>20240116080000</version>
              <product_code><default>AC-100-15</default></product_code>
              {variantData}
            </variant>
            <variant id="AC-100-20">
              <version>20240116080000</version>
              <product_code><default>AC-100-20</default></product_code>
              {secondVariantData}
            </variant>
          </variants>
        </product>
        """;

    /// <summary> Loads the product and its variants as a reader of the exchange file does: template, Fill, variants. </summary>
    private static (Product Product, bool Filled) Load(string xml)
    {
        var element = XElement.Parse(xml);
        // The class attribute is resolved to a class id, and that id selects the product model the
        // factory returns.
        var product = new ProductFactory().GetProductTemplate(ecid.GetClassID((string)element.Attribute("class")));
        // The product's Fill result is and-ed with every variant's, so any failing element makes
        // the whole load report false.
        bool filled = product.Fill(element);
        foreach (var variantElement in element.Element("variants").Elements("variant"))
        {
            // Each variant template is built from the product's class, so the second variant,
            // which names no class, still ends up in it.
            var variant = new VariantFactory().GetVariantTemplate(product.ClassID, product);
            filled &= variant.Fill(variantElement);
            product.Variants.Add(variant);
        }
        return (product, filled);
    }

    [Fact]
    public void Fill_ReadsProductAndVariantsFromDatabaseConnectionXml()
    {
        var (product, filled) = Load(ProductXml());

        Assert.True(filled);
        Assert.Equal("FAM100", product.ID);
        Assert.Equal(ClassId, product.ClassID);
        // The version timestamp is reduced to its date part, written year-month-day.
        Assert.Equal("2024-01-15", product.Attributes["VersionID"].GetValue<string>());
        Assert.Equal("Acme Oy", product.Attributes["Manufacturer"].GetValue<string>());
        Assert.Equal("ACM", product.Attributes["abbreviation"].GetValue<string>());
        Assert.Equal("AC-100", product.Attributes["ProductCodeALL"].GetValue<string>());
        // The default child of product_code fills ProductCodeALL, while the FIN child goes into a
        // separate per-market-area attribute.
        Assert.Equal("AC-100-FI", product.Attributes["ProductCode_FIN"].GetValue<string>());
        Assert.Equal("QM_VALVE", product.Attributes["Model"].GetValue<string>());
        Assert.Equal("Testiventtiili", product.LocalizedDescriptions.Single(d => d.LanguageCodeShort == aid.Description_FIN).Description);
        // The default description is stored under language code 9552.
        Assert.Equal("Test valve", product.LocalizedDescriptions.Single(d => d.LanguageCodeShort == 9552).Description);
        // Elements may name a market area by its culture: de-AT is Austria.
        Assert.Equal("Testventil", product.LocalizedDescriptions.Single(d => d.LanguageCodeShort == aid.Description_AUT).Description);
        Assert.Equal("https://example.invalid/fi", product.MarketAreaWebLinks.Single(w => w.MarketAreaCodeString == "FIN").WebLink);
        // SWE has no web link in the XML, but it is listed in market_areas, so its entry exists
        // and is marked in use.
        Assert.True(product.MarketAreaWebLinks.Single(w => w.MarketAreaCodeString == "SWE").MarketAreaInUse);
        Assert.Equal(new[] { "AC-100-15", "AC-100-20" }, product.Variants.Select(v => v.ID));
        // The second variant names no class and takes the product's.
        Assert.Equal(ClassId, product.Variants[1].ClassID);
        Assert.True(product.Validate(true));
    }

    [Fact]
    public void Validate_FailsWithoutAMandatoryAttribute()
    {
        // Without the manufacturer element, Fill reports false, and Validate fails as well.
        var (product, filled) = Load(ProductXml(manufacturer: string.Empty));

        Assert.False(filled);
        Assert.False(product.Validate(true));
    }

    [Fact]
    public void Validate_AcceptsAFilledMandatoryListOfValues()
    {
        var (product, _) = Load(ProductXml());
        // Swaps the scalar sizing mode for a list-typed attribute so the mandatory check runs on a
        // list: one element passes, an empty list fails.
        product.Attributes.Remove("SizingMode");
        product.AddAttribute(aid.SizingMode, typeof(List<short>), "SizingMode", string.Empty);
        product.Attributes["SizingMode"].SetValue(new List<short> { 1 });

        Assert.True(product.Validate());

        product.Attributes["SizingMode"].SetValue(new List<short>());
        Assert.False(product.Validate());
    }

    [Fact]
    public void Clone_WithBasicDataset_CopiesTheBasicAttributesOnly_AndEachModelKeepsItsVariants()
    {
        var (product, _) = Load(ProductXml());

        var clone = product.Clone<Product>(selectedDatasets: new List<Dataset> { Dataset.Basic });

        Assert.NotSame(product, clone);
        Assert.Equal(product.ClassID, clone.ClassID);
        foreach (var key in product.BasicAttributes.Where(product.Attributes.ContainsKey))
        {
            Assert.Equal(product.Attributes[key].GetValue<object>(), clone.Attributes[key].GetValue<object>());
        }
        // Attributes outside the dataset and outside the class template are not taken over.
        Assert.False(clone.Attributes.ContainsKey("ProductCode_FIN"));
        // The clone gets today's date as its VersionID, not the source's date.
        Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), clone.Attributes["VersionID"].GetValue<string>());

        // Sizing mode 2 keeps its data per variant: every variant is cloned, with a new ID. The Basic dataset holds
        // no sizing mode; the clone takes its class's.
        var (stopValve, _) = Load(ProductXml(classId: StopValveClassId, sizingMode: 2));

        var stopValveClone = stopValve.Clone<Product>(selectedDatasets: new List<Dataset> { Dataset.Basic });

        Assert.IsType<StopValveProduct>(stopValveClone);
        Assert.Equal(2, stopValveClone.GetSizingMode());
        Assert.Equal(new[] { "AC-100-15", "AC-100-20" }, stopValveClone.Variants.Select(v => v.Attributes["ProductCodeALL"].GetValue<string>()));
        Assert.All(stopValveClone.Variants, v => Assert.IsType<StopValveVariant>(v));
        // No clone variant ID repeats a source variant ID or the clone's own ID.
        Assert.Empty(stopValveClone.Variants.Select(v => v.ID).Intersect(stopValve.Variants.Select(v => v.ID).Append(stopValveClone.ID)));
        // Cloned into another valve class, the clone's variants take that class and the source's keep their own.
        var otherValveClone = stopValve.Clone<Product>(cloneClassID: 6248008u, selectedDatasets: new List<Dataset> { Dataset.Basic });
        Assert.All(otherValveClone.Variants, v => Assert.Equal(6248008u, v.ClassID));
        Assert.All(stopValve.Variants, v => Assert.Equal(StopValveClassId, v.ClassID));

        // The models of an air terminal device, a duct fan and a wiring device: filled from the file, cloned with their
        // variants, and stored and read back with their dimension data and curves.
        var deviceData = "<device_type>DUCTFAN</device_type>" + AirDeviceDimensions.Replace("FLOWDAMPER_TOTAL", "FAN_STATIC");
        // Elements with air device dimension data: the fan product's are not read from the file (not mandatory).
        var models = new (uint ClassId, string ProductData, string VariantData, string SecondVariantData, Type ProductModel, Type VariantModel, int Dimensioned)[]
        {
            (4474177u, "<device_type>SUPPLY</device_type><installation_definition>CU</installation_definition>" + AirDeviceDimensions,
                AirDeviceDimensions + "<dp_curve><qv>50</qv><dp>150</dp></dp_curve>",
                AirDeviceDimensions.Replace("125", "160") + "<adp_curves><adp_curve><a>0</a><qv>50</qv><dp>150</dp></adp_curve><adp_curve><a>100</a><qv>50</qv><dp>20</dp></adp_curve></adp_curves>",
                typeof(AirTerminalDevicesProduct), typeof(AirTerminalDevicesVariant), 3),
            (4277825u, deviceData, deviceData, deviceData, typeof(FanProduct), typeof(FanVariant), 2),
            (3158321u, "", "", "", typeof(ElectricalProduct), typeof(ElectricalVariant), 0),
        };
        foreach (var model in models)
        {
            var (device, filled) = Load(ProductXml(classId: model.ClassId, sizingMode: 2, productData: model.ProductData, variantData: model.VariantData, secondVariantData: model.SecondVariantData));

            Assert.True(filled);
            Assert.True(device.Validate(true));
            Assert.IsType(model.ProductModel, device);
            // The product is appended to its variants so that the count covers all three elements.
            Assert.Equal(model.Dimensioned, device.Variants.Append<BaseElement>(device).Count(e => e.TryGetAttribute(aid.AirDeviceDimData, out var dimensions) && dimensions.IsValueSet));
            var deviceClone = device.Clone<Product>();
            Assert.IsType(model.ProductModel, deviceClone);
            // A default clone keeps both variants in the class's variant model type.
            Assert.Equal(2, deviceClone.Variants.Count(model.VariantModel.IsInstanceOfType));

            // Each model is stored through its own controller and read back into a fresh model of
            // the same class.
            var database = new QbaseController();
            Assert.True(database.CreateProduct(device, true));
            var readBack = ProductFactory.CreateModel(model.ClassId);
            Assert.True(database.ReadProduct(model.ClassId, device.ID, readBack, true));
            Assert.IsType(model.ProductModel, readBack);
            foreach (var variant in device.Variants)
            {
                var variantBack = readBack.Variants.Single(v => v.ID == variant.ID);
                Assert.IsType(model.VariantModel, variantBack);
                // Only attributes with a value set are compared, each with IsValueEqual; the
                // attribute's text is the failure message.
                Assert.All(variant.Attributes.Values.Where(a => a.IsValueSet), a => Assert.True(a.IsValueEqual(variantBack.Attributes[a.AttributeName]), a.ToString()));
            }
        }
    }

    [Fact]
    public void IsNewerThan_ComparesVersionsAndDates()
    {
        var (product, _) = Load(ProductXml());

        // The comparison goes by date: a date one day before the product's counts as older, a date
        // one day after counts as newer.
        Assert.True(product.IsNewerThan("2024-01-14"));
        Assert.False(product.IsNewerThan("2024-01-16"));
        // Each dotted part is parsed as its own number, so 10 in 2.10.3 is a minor version of ten,
        // not a decimal.
        Assert.Equal(new Version(2, 10, 3), BaseElement.ParseVersion("2.10.3"));
        Assert.Equal(new DateTime(2024, 1, 15), BaseElement.ParseDateTime("2024-01-15").Date);
    }

    [Fact]
    public void SizingMode_IsReadFromTheSizingModeAttribute()
    {
        var (product, _) = Load(ProductXml());

        // Returns the sizing_mode of 1 from the XML; setting 4 makes both the mode-4 check and the
        // combined 3, 4 or 5 check true.
        Assert.Equal(1, product.GetSizingMode());
        product.Attributes["SizingMode"].SetValue((short)4);
        Assert.True(product.IsSizingMode4());
        Assert.True(product.IsSizingMode3Or4Or5());
    }

    [Fact]
    public void Calculation_KvZetaFlowAndPressureAreInverses()
    {
        // With a flow of 100 and a pressure of 100, Kv is 360. Each inverse call, given Kv and one
        // quantity, returns the other, and zeta at diameter 100 turns back into the same Kv.
        Calculation.CalculateKv_ByQvAndDp(out double kv, 100, 100);
        Assert.Equal(360, kv, 6);
        Calculation.CalculateDp(out double dp, kv, 100);
        Assert.Equal(100, dp, 6);
        Calculation.CalculateQ(out double qv, kv, 100);
        Assert.Equal(100, qv, 6);
        Calculation.CalculateZeta(out double zeta, kv, 100);
        Calculation.CalculateKv_ByZetaAndDiameter(out double kvBack, zeta, 100);
        Assert.Equal(kv, kvBack, 6);
        // A zero diameter gives no zeta; -999 comes back as the marker.
        Calculation.CalculateZeta(out double noDiameter, kv, 0);
        Assert.Equal(-999, noDiameter);
    }

    [Fact]
    public void CalculateCommonSoundLevel_SumsTheBandsAndTheAWeightedBands()
    {
        var variant = new Variant { ClassID = ClassId };
        var point = new QvDpLwPointsGeneral(0, 0, 10, 20, 0, 0, 0, 0, 60, 60, 0, 0);

        // Returns the summed level and the A-weighted sum as a pair, rounded to whole decibels, as
        // 63 and the 59.7 that becomes 60 show.
        var (lw, lwA) = CalculationUtils.CalculateCommonSoundLevel(variant, point);

        // Two 60 dB bands: 10·log10(2·10^6) = 63 dB. A-weighted with the 4 dB end correction: 56 and 57.2 dB,
        // 10·log10(10^5.6 + 10^5.72) = 59.7, so 60 dB (the empty bands add next to nothing).
        Assert.Equal(63, lw);
        Assert.Equal(60, lwA);
    }
}

/*
 * Runs ProductValidator.ValidateProduct, which takes a product or variant plus a list of strings
 * and returns a dictionary keyed by attribute id, each entry holding the validation items found
 * for that attribute. StopValve() builds a stop-valve product with piping dimension data, a
 * pressure curve and electrical connection data. The other tests build fan, wiring-device and
 * air-terminal variants from factory templates and set their attributes directly. The assertions
 * look at which attribute ids appear, whether items have errors, and the targets, messages and row
 * or value keys of the failing items.
 */
using MCDatabaseValidator;
using MCDatabaseValidator.Models;
using RenroTo.Models;
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.Models.Variants;
using RenroTo.QbaseHandlers;
using System.Xml.Linq;
using Xunit;
using static MCDatabaseValidator.ValidatorEnums;

namespace ProductDatabase.Tests;

/// <summary>
/// ProductValidator over products of the database, the validation items each validator finds.
/// </summary>
public class ProductValidatorTests
{
    private const uint StopValveClassId = 5461576u;
    private const uint AirTerminalClassId = 4474177u;
    private const uint FanClassId = 4277825u;
    private const uint WiringDeviceClassId = 3158321u;

    /// <summary>
    /// The caller supplies the dimension data so a test can pass a valid or a broken flow range;
    /// the curve and electrical values stay fixed.
    /// </summary>
    private static Product StopValve(HnDeviceDimData dimensions)
    {
        var product = new ProductFactory().GetProductTemplate(StopValveClassId);
        product.ID = "SV-15";
        product.SetOrAddAttribute(aid.HnDeviceDimData, dimensions, nameof(HnDeviceDimData));
        product.SetOrAddAttribute(aid.DpCurve, new DpCurve { Qv = 0.2f, Dp = 2000f }, nameof(DpCurve));
        product.SetOrAddAttribute(aid.qpdElectConnDimData, new QpdElectConnDimData { voltage = 230, current = 0.1f, power = 20, cosPhi = 0.9f }, nameof(QpdElectConnDimData));
        return product;
    }

    [Fact]
    public void ValidateProduct_FindsNoErrorsInAValidPipingProduct()
    {
        var product = StopValve(new HnDeviceDimData { QvMin = 0.01f, QvMax = 0.5f, DpMin = 1000, DpMax = 30000, DN = 15 });

        var result = ProductValidator.ValidateProduct(product, new List<string>());

        // Each of the three attributes that StopValve sets gets an entry, and none of their items
        // has errors.
        Assert.Equal(new short[] { aid.HnDeviceDimData, aid.DpCurve, aid.qpdElectConnDimData }, result.Keys.OrderBy(k => k));
        Assert.All(result.Values.SelectMany(items => items), item => Assert.False(item.HasErrors));

        // A variant's electrical connection data from the exchange file, kept through Fill, save and read.
        var variant = new VariantFactory().GetVariantTemplate(StopValveClassId, product, "SV-15-1");
        // Fill reads the elect_conn_dimension_data element into the variant's electrical
        // connection attribute.
        Assert.True(variant.Fill(XElement.Parse("""
            <variant id="SV-15-1"><version>20240116080000</version><product_code><default>SV-15-1</default></product_code>
              <elect_conn_dimension_data><phases>1</phases><voltage>230</voltage><power>20</power><current>0.1</current><cos_phi>0.9</cos_phi></elect_conn_dimension_data>
            </variant>
            """)));
        product.Variants.Add(variant);
        var database = new QbaseController();
        Assert.True(database.CreateProduct(product, true));
        var readBack = ProductFactory.CreateModel(StopValveClassId);
        Assert.True(database.ReadProduct(StopValveClassId, product.ID, readBack, true));

        // The variant read back through a new controller is validated on its own, without its
        // product.
        result = ProductValidator.ValidateProduct(Assert.Single(readBack.Variants), new List<string>());

        Assert.Equal(230, readBack.Variants[0].Attributes["qpdElectConnDimData"].GetValue<QpdElectConnDimData>().voltage);
        // Four electrical items are found, and all four pass.
        Assert.Equal(4, result[aid.qpdElectConnDimData].Count(item => !item.HasErrors));
    }

    [Fact]
    public void ValidateProduct_ChecksAFanVariantsPointListsAndAnElectricalDevicesValues()
    {
        var fan = new ProductFactory().GetProductTemplate(FanClassId);
        var fanVariant = new VariantFactory().GetVariantTemplate(FanClassId, fan, "FAN-1");
        // Only the dimension data is set, yet the result also has entries for the point lists and
        // the electrical data, eight attribute ids in all.
        fanVariant.Attributes["AirDeviceDimData"].SetValue(new AirDeviceDimData { Fnc = 40, qvmin = 10, qvmax = 100, dpmin = 10, dpmax = 200, d1 = 125 });

        var result = ProductValidator.ValidateProduct(fanVariant, new List<string>());

        Assert.Equal(new short[] { aid.AirDeviceDimData, aid.QvDpPointsSupply, aid.QvDpPointsExtract, aid.QvDpLwPointsSupply, aid.QvDpLwPointsExtract,
            aid.QvDpLwPointsOutdoor, aid.QvDpLwPointsExhaust, aid.qpdElectConnDimData }, result.Keys.OrderBy(k => k));

        // A wiring device with its operating area, phases and values; a negative active power is a finding.
        var wiringDevice = new ProductFactory().GetProductTemplate(WiringDeviceClassId);
        var electrical = (ElectricalVariant)new VariantFactory().GetVariantTemplate(WiringDeviceClassId, wiringDevice, "WD-1");
        // Area type and phase are set as casts of plain numbers; the radius list has one entry and
        // the angle list has two.
        electrical.AreaType = (AreaType)2;
        electrical.PhaseE = (ElectricalPhase)3;
        electrical.Attributes["ActivePower_W"].SetValue(40f);
        electrical.Attributes["cosFii"].SetValue(0.95f);
        electrical.Attributes["voltage_V"].SetValue((short)230);
        electrical.Attributes["operAreaRadius"].SetValue(new List<float> { 2.5f });
        electrical.Attributes["operAreaAngle"].SetValue(new List<float> { 90f, 180f });

        result = ProductValidator.ValidateProduct(electrical, new List<string>());

        // Seven attributes get items, and none of these items has errors.
        Assert.Equal(7, result.Count);
        Assert.All(result.Values.SelectMany(items => items), item => Assert.False(item.HasErrors));
        electrical.Attributes["ActivePower_W"].SetValue(-5f);
        // A negative active power gives exactly one item for that attribute, carrying the
        // value-is-negative message.
        Assert.Equal(ErrorMessage.ValueIsNegative, Assert.Single(ProductValidator.ValidateProduct(electrical, new List<string>())[aid.ActivePower_W]).SimpleErrorMessage);
    }

    [Fact]
    public void ValidateProduct_ReportsTheBrokenFlowRange()
    {
        // QvMin 0.5 lies above QvMax 0.01, which breaks the flow range.
        var product = StopValve(new HnDeviceDimData { QvMin = 0.5f, QvMax = 0.01f, DpMin = 1000, DpMax = 30000, DN = 15 });

        var result = ProductValidator.ValidateProduct(product, new List<string>());

        var errors = result[aid.HnDeviceDimData].Where(item => item.HasErrors).ToList();
        // Both ends of the range are reported, the maximum first, each with the
        // min-larger-than-max message; the curve and electrical items stay free of errors.
        Assert.Equal(new[] { ValidationTarget.FlowMax, ValidationTarget.FlowMin }, errors.Select(e => e.ValidationTarget));
        Assert.All(errors, e => Assert.Contains(ErrorMessage.MinLargerThanMax, e.ErrorMessages));
        Assert.All(result[aid.DpCurve].Concat(result[aid.qpdElectConnDimData]), item => Assert.False(item.HasErrors));
    }

    [Fact]
    public void ValidateProduct_ReportsTheMissingMaximumAdjustmentOfTheAttenuation()
    {
        var product = new ProductFactory().GetProductTemplate(AirTerminalClassId);
        var variant = (GeneralVentilationVariant)new VariantFactory().GetVariantTemplate(AirTerminalClassId, product, "ATD-125");
        product.Variants.Add(variant);
        // An adjustable, total-pressure flow device (function 120) with curves at adjustment 0 and 100.
        variant.SetOrAddAttribute(aid.AirDeviceDimData, new AirDeviceDimData { Fnc = 120, qvmin = 10, qvmax = 100, dpmin = 10, dpmax = 200, d1 = 125 }, nameof(AirDeviceDimData));
        variant.SetOrAddAttribute(aid.aDpCurves, new object[] { new ADpCurves { a = 0, Qv = 50, Dp = 150 }, new ADpCurves { a = 100, Qv = 50, Dp = 20 } }, nameof(ADpCurves));
        variant.SetOrAddAttribute(aid.QvDpLwPoints, new object[]
        {
            new CQvDpLwPoints { Qv = 20, Dp = 40, Lw63 = 30, Lw125 = 32, Lw250 = 35, Lw500 = 33, Lw1000 = 30, Lw2000 = 25, Lw4000 = 20, Lw8000 = 15 },
            new CQvDpLwPoints { Qv = 60, Dp = 90, Lw63 = 40, Lw125 = 42, Lw250 = 45, Lw500 = 43, Lw1000 = 40, Lw2000 = 35, Lw4000 = 30, Lw8000 = 25 },
        }, nameof(CQvDpLwPoints));
        // Two default sound point entries.
        variant.SetOrAddAttribute(aid.McrSoundPointsSupply, new object[] { new CMcrSoundPointsSupply(), new CMcrSoundPointsSupply() }, nameof(CMcrSoundPointsSupply));
        // Attenuation rows at the minimum adjustment only.
        variant.SetOrAddAttribute(aid.adLw, new object[]
        {
            new CadLw { a = 0, dLw63 = 1, dLw125 = 2, dLw250 = 3, dLw500 = 4, dLw1000 = 5, dLw2000 = 6, dLw4000 = 7, dLw8000 = 8 },
            new CadLw { a = 50, dLw63 = 1, dLw125 = 2, dLw250 = 3, dLw500 = 4, dLw1000 = 5, dLw2000 = 6, dLw4000 = 7, dLw8000 = 8 },
        }, nameof(CadLw));

        // The strings 20 and 60 are the same numbers as the flows of the two sound points.
        var result = ProductValidator.ValidateProduct(variant, new List<string> { "20", "60" });

        // The pressure curves reach adjustment 100, but the attenuation rows stop at 50, so the
        // attenuation-adjustment item carries only the missing-maximum message, and the curves
        // themselves pass.
        var attenuation = result[aid.adLw].Single(item => item.ValidationTarget == ValidationTarget.AttenuationAdjustment);
        Assert.Equal(new[] { ErrorMessage.MaxAttAdjustmentValueMissing }, attenuation.ErrorMessages);
        Assert.All(result[aid.aDpCurves], item => Assert.False(item.HasErrors));

        // A zero pressure in the second curve row is reported at that row.
        variant.SetOrAddAttribute(aid.aDpCurves, new object[] { new ADpCurves { a = 0, Qv = 50, Dp = 150 }, new ADpCurves { a = 100, Qv = 50, Dp = 0 } }, nameof(ADpCurves));
        var dpErrors = ProductValidator.ValidateProduct(variant, new List<string> { "20", "60" })[aid.aDpCurves].Single(item => item.ValidationTarget == ValidationTarget.Dp && item.HasErrors);
        // Row keys count from zero, so key 1 is the second curve row, the one with pressure 0.
        Assert.Equal(1, Assert.Single(dpErrors.RowErrorMessageDictionary).Key);

        // As a constant-flow damper (function 130) with two pressures each given twice at one flow: one finding for that flow.
        variant.SetOrAddAttribute(aid.AirDeviceDimData, new AirDeviceDimData { Fnc = 130, qvmin = 10, qvmax = 100, dpmin = 10, dpmax = 200, d1 = 125 }, nameof(AirDeviceDimData));
        CQvDpLwPoints Point(float dp) => new CQvDpLwPoints { Qv = 50, Dp = dp, Lw63 = 30, Lw125 = 32, Lw250 = 35, Lw500 = 33, Lw1000 = 30, Lw2000 = 25, Lw4000 = 20, Lw8000 = 15 };
        // Four points all at flow 50, with pressures 40 and 90 each given twice.
        variant.SetOrAddAttribute(aid.QvDpLwPoints, new object[] { Point(40), Point(40), Point(90), Point(90) }, nameof(CQvDpLwPoints));
        var equalPressures = ProductValidator.ValidateProduct(variant, new List<string> { "1", "2", "3", "4" })[aid.QvDpLwPoints]
            .Single(item => item.ValidationTarget == ValidationTarget.EqualPressureValue);
        // The finding is keyed by the flow value, 50, not by a row index.
        Assert.Equal(50f, Assert.Single(equalPressures.FloatValueErrorMessageDictionary).Key);
    }
}

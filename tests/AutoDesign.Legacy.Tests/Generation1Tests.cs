using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Utils;

namespace AutoDesign.Legacy.Tests;

/// <summary>
/// A request through the logic router (036) reaches the SyveRia adapter (033): its conversions to
/// the legacy space, radiators and options (with the default values), the legacy router (stand-in) and the route
/// extensions.
/// </summary>
public class Generation1Tests
{
    private static string Request(string name) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Requests", name));

    private static (double x, double y) Start(RouteSegment s) => (Math.Round(s.Start.Position.X), Math.Round(s.Start.Position.Y));
    private static (double x, double y) End(RouteSegment s) => (Math.Round(s.End.Position.X), Math.Round(s.End.Position.Y));

    [Fact]
    public void Gen1RequestThroughRouterGivesLegacyRoutes()
    {
        string json = RouterSetup.Router.RunRoutingSerialized(Request("two-rooms-radiators.json"));
        var result = SerializationUtils.DeserializeFromJSONUsingDataContracts<MADResult>(json);

        Assert.Null(result.Error);
        var solution = Assert.Single(result.Solutions);
        Assert.Equal(1f, solution.MetaData.Coverage);
        var main = solution.Routes.Where(r => r.RouteType.HasFlag(RouteType.Main)).ToList();
        var supply = main.Single(r => r.ConnectionType == ConnectionType.Supply);
        var @return = main.Single(r => r.ConnectionType == ConnectionType.Return);
        Assert.Equal(4, solution.Routes.Count - main.Count); // a supply and a return pipe per radiator

        // Route extension: one segment spacing (60) out of the start point (500, 300), towards the nearest wall (y = 0).
        Assert.Equal((500d, 240d), Start(supply.Segments[0]));
        Assert.Equal((500d, 300d), End(supply.Segments[0]));
        // The main runs to the tap one default grid length (100) out of each radiator's supply connection (600, 3800)
        // and (6100, 3800), facing -y; axis-parallel legs, collinear points merged.
        Assert.Equal(new[] { (500d, 300d), (600d, 300d), (600d, 3700d), (6100d, 3700d) }, supply.Segments.Skip(1).Select(End).Prepend(Start(supply.Segments[1])).ToArray());
        Assert.All(solution.Routes.SelectMany(r => r.Segments), s => Assert.True(s.Start.Position.X == s.End.Position.X || s.Start.Position.Y == s.End.Position.Y, $"{Start(s)} -> {End(s)} is not axis-parallel"));
        // The return main lies the supply-return distance (the segment spacing, 60) beside it and ends with its own piece.
        Assert.Equal((6160d, 3760d), Start(@return.Segments[0]));
        Assert.Equal((560d, 300d), End(@return.Segments[^1]));
    }

    [Fact]
    public void Gen1RequestOfAnotherDomainGivesErrorResult()
    {
        string json = Request("two-rooms-radiators.json").Replace("\"RadiatorHeating\"", "\"UnderfloorHeating\"");
        var result = SerializationUtils.DeserializeFromJSONUsingDataContracts<MADResult>(RouterSetup.Router.RunRoutingSerialized(json));

        Assert.Equal("E_ADAPT_DESIGN_DOMAIN_NOT_SUPPORTED", result.Error?.ErrorCode);
        Assert.Empty(result.Solutions ?? new List<RoutingSolution>());
    }
}

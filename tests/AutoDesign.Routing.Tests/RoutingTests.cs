using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Utils;

namespace AutoDesign.Routing.Tests;

/// <summary>
/// A one-room underfloor-heating request (JSON in the form MADParameter serializes) through the router:
/// preparation, the generation 2 engine loaded from Engine.V2/, the UFH domain extension from DomainExtensions/.
/// </summary>
public class RoutingTests
{
    private const double Width = 8000, Depth = 6000;

    /// <summary>
    /// An 8 m x 6 m living room (millimetres), entry point on the left wall at y = 600, row pattern, engine 2.
    /// </summary>
    private static string OneRoomRequestJson() => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Requests", "one-room-ufh.json"));

    [Fact]
    public void RunRoutingSerialized_OneRoomUnderfloorHeating_GivesSupplyAndReturnRoutesInsideTheRoom()
    {
        string resultJson = RouterSetup.Router.RunRoutingSerialized(OneRoomRequestJson());

        var result = SerializationUtils.DeserializeFromJSONUsingDataContracts<MADResult>(resultJson);
        Assert.True(result.Error == null, resultJson.Length > 2000 ? resultJson[..2000] : resultJson);
        Assert.Equal("R2-REQUEST", result.Id);
        Assert.True(result.MetaData.Success);
        var solution = Assert.IsType<RoutingSolution>(result.Solutions.First());
        var supply = Assert.Single(solution.Routes, r => r.ConnectionType == ConnectionType.Supply);
        var ret = Assert.Single(solution.Routes, r => r.ConnectionType == ConnectionType.Return);
        Assert.NotEmpty(supply.Segments);
        Assert.NotEmpty(ret.Segments);
        // The pipe runs from the supply's start to the return's end, and covers the room with more than its outline.
        Assert.True(supply.Length + ret.Length > 2 * (Width + Depth), $"pipe length {supply.Length + ret.Length}");
        // Every point is in the room, give or take the lead-in through the wall at the entry point.
        const double LeadIn = 150;
        foreach (var segment in solution.Routes.SelectMany(r => r.Segments))
        {
            foreach (var p in new[] { segment.Start.Position, segment.End.Position })
            {
                Assert.InRange(p.X, -LeadIn, Width + LeadIn);
                Assert.InRange(p.Y, -LeadIn, Depth + LeadIn);
            }
        }
        // The loop starts and ends at the entry point on the left wall (0, 600), its two pipes one spacing apart.
        var start = supply.Segments.First().Start.Position;
        var end = ret.Segments.Last().End.Position;
        Assert.True(Vector3.Subtract(start, new Vector3(0, 600, 0)).Length <= 2 * LeadIn, $"supply starts at {start.X},{start.Y}");
        Assert.True(Vector3.Subtract(end, new Vector3(0, 600, 0)).Length <= 2 * LeadIn, $"return ends at {end.X},{end.Y}");
    }

    [Fact]
    public void RunRoutingSerialized_RequestWithoutRooms_GivesAnErrorResult()
    {
        var request = SerializationUtils.DeserializeFromJSONUsingDataContracts<MADParameter>(OneRoomRequestJson());
        request.Space.Rooms.Clear();

        string resultJson = RouterSetup.Router.RunRoutingSerialized(SerializationUtils.SerializeToJSONUsingDataContracts(request));

        var result = SerializationUtils.DeserializeFromJSONUsingDataContracts<MADResult>(resultJson);
        Assert.NotNull(result.Error);
        Assert.Contains("PARAMETER_PREPARATION_FAILED", result.Error.ErrorCode);
        Assert.False(result.MetaData.Success);
        Assert.Empty(result.Solutions ?? new List<RoutingSolution>());
    }

    [Fact]
    public void RunRoutingSerialized_UnexpectedFailure_GoesToTheErrorHandlerAndItsTelemetry()
    {
        // Without USE_ROUTING_ENGINE_GEN_2 an underfloor-heating request has no engine generation: the logic fails
        // with an exception of its own, not a MAD exception.
        var request = SerializationUtils.DeserializeFromJSONUsingDataContracts<MADParameter>(OneRoomRequestJson());
        request.Options.RouterFlags = default;
        int port;
        using (var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0))
        {
            probe.Start();
            port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        }
        using var listener = new System.Net.HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/telemetry/");
        listener.Start();
        string received = null;
        var serve = Task.Run(() =>
        {
            var context = listener.GetContext();
            using (var reader = new StreamReader(context.Request.InputStream)) received = reader.ReadToEnd();
            context.Response.Close();
        });
        Environment.SetEnvironmentVariable("BELVILIX_AUTODESIGN_ENDPOINT_TELEMETRY", $"http://127.0.0.1:{port}/telemetry/");
        try
        {
            string resultJson = RouterSetup.Router.RunRoutingSerialized(SerializationUtils.SerializeToJSONUsingDataContracts(request));

            var result = SerializationUtils.DeserializeFromJSONUsingDataContracts<MADResult>(resultJson);
            Assert.Equal("F_LOGIC_FATAL_ERROR_IN_API_LOGIC", result.Error.ErrorCode);
            Assert.True(serve.Wait(TimeSpan.FromSeconds(10)));
            Assert.Contains("\"ErrorCode\":\"F_LOGIC_FATAL_ERROR_IN_API_LOGIC\"", received);
        }
        finally
        {
            Environment.SetEnvironmentVariable("BELVILIX_AUTODESIGN_ENDPOINT_TELEMETRY", null);
        }
    }

    [Fact]
    public void RunRoutingSerialized_TextThatIsNoRequest_GivesAnErrorResult()
    {
        string resultJson = RouterSetup.Router.RunRoutingSerialized("{ this is not a request");

        var result = SerializationUtils.DeserializeFromJSONUsingDataContracts<MADResult>(resultJson);
        Assert.Contains("PARAMETER_DESERIALIZATION_FAILED", result.Error.ErrorCode);
    }
}

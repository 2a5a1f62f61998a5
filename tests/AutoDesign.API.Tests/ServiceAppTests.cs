/*
 * Drives the routing service program end to end: ServiceLauncher starts it on a local port and
 * MADClient, built with no auth service, sends it unsigned handshakes and method calls with plain
 * JSON payloads. The helpers build each request: Handshake wraps a payload in a handshake, Payload
 * fills that payload with the same application id, key and version as the request fields, and
 * Invoke carries the token returned by a successful handshake. One test follows a session from
 * handshake through a Commit echo and a routing call to the service's end, then checks its log
 * file. The other checks how the service refuses a bad payload, a token it never issued and an
 * unknown method name.
 */
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Utils;
using BelviLix.AutoDesign.GRPC;
using BelviLix.AutoDesign.GRPC.Common.Models;
using BelviLix.AutoDesign.GRPC.Models;
using BelviLix.AutoDesign.Launcher.Services;
using BelviLix.AutoDesign.Models;
using ModelsSerialization = BelviLix.AutoDesign.Models.Utils.SerializationUtils;

namespace AutoDesign.API.Tests;

/// <summary>
/// The routing service program (MAD ServiceApp) as the launcher starts it and MADClient talks to it. These tests begin
/// behind the API's payload encryption (whose key is a placeholder): the client is given no auth service, so its
/// requests go unsigned with plain JSON payloads.
/// </summary>
public class ServiceAppTests
{
    private static string OneRoomRequest => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Requests", "one-room-ufh.json"));

    /// <summary>
    /// The handshake's App, Key, APIVersion and Culture match the DesignApp data inside Payload, so
    /// the request fields and the payload describe the same integration.
    /// </summary>
    private static HandshakeRequestData Handshake(string payloadJson) => new()
    {
        App = "UnitTest",
        Key = "integration-public-key",
        APIVersion = new Version(1, 0),
        Culture = "en-US",
        Title = "AutoDesign.API.Tests",
        PayloadJSON = payloadJson,
    };

    /// <summary>
    /// Method is sent as the enum member's name (format "G"), so MADMethod.Commit goes over the
    /// wire as "Commit". The token must come from a successful handshake on the same service
    /// program.
    /// </summary>
    private static MethodInvokeRequestData Invoke(HandshakeReplyData session, MADMethod method, string json) => new()
    {
        App = "UnitTest",
        Key = "integration-public-key",
        AuthorizationToken = session.Token,
        Culture = "en-US",
        Title = "AutoDesign.API.Tests",
        APIVersion = new Version(1, 0),
        Method = method.ToString("G"),
        JSON = json,
    };

    /// <summary>
    /// Each call makes a new user id and session id, so two handshakes in one test never share
    /// payload identifiers.
    /// </summary>
    private static string Payload() => SerializationUtils.SerializeToJSONUsingDataContracts(new HandshakeRequestPayload
    {
        DesignApp = new DesignAppData { AppId = "UnitTest", PublicKey = "integration-public-key", Version = new Version(1, 0), Culture = "en-US", Title = "AutoDesign.API.Tests" },
        MADAPI = new MADAPIData { BelviLixUserId = Guid.NewGuid().ToString("D"), ProcessId = Environment.ProcessId, SessionId = Guid.NewGuid().ToString("N"), Version = new Version(1, 0) },
    });

    [Fact]
    public async Task Service_Handshake_Commit_Route_AndEnd()
    {
        // The service starts without its log folder, as on a fresh build.
        string logs = Path.Combine(AppContext.BaseDirectory, "Logs");
        // Deleting the folder first means the later log lookup only passes if the service program
        // makes its Logs folder itself.
        if (Directory.Exists(logs)) Directory.Delete(logs, true);
        // The launcher returns a disposable handle, so the service program is stopped at the end
        // of the test even if an assertion fails first.
        using var service = ServiceLauncher.LaunchLocalRoutingService();
        Assert.True(service.IsAlive);
        Assert.StartsWith("http://127.0.0.1:", service.ConnectionInfo);
        // A null auth service is what makes the client send unsigned requests and plain JSON
        // payloads.
        var client = new MADClient(service.ConnectionInfo, null);

        HandshakeReplyData session = await client.Handshake(Handshake(Payload()));
        Assert.True(session.Success);
        Assert.False(string.IsNullOrEmpty(session.Token));
        Assert.True(Guid.TryParse(session.SessionGUID, out _));

        // Commit with "{}" serves as a ping: a live session answers with the same "{}".
        MethodInvokeReplyData ping = await client.MethodInvoke(Invoke(session, MADMethod.Commit, "{}"));
        Assert.True(ping.Success);
        Assert.Equal("{}", ping.JSON);

        string requestId = Guid.NewGuid().ToString("N");
        // The request file holds the marker "R2-REQUEST". Replacing it with a fresh id lets the
        // log check below find the entry for this run only, among files left from earlier runs.
        MethodInvokeReplyData routed = await client.MethodInvoke(Invoke(session, MADMethod.UnderfloorHeatingRouting, OneRoomRequest.Replace("R2-REQUEST", requestId)));
        Assert.True(routed.Success);
        MADResult result = ModelsSerialization.DeserializeFromJSONUsingDataContracts<MADResult>(routed.JSON);
        Assert.Null(result.Error);
        Assert.NotEmpty(result.Solutions);

        service.Dispose();
        Assert.False(service.IsAlive);
        // Once the service program has ended, the same session gets a transport error code from
        // the client rather than an exception.
        MethodInvokeReplyData gone = await client.MethodInvoke(Invoke(session, MADMethod.Commit, "{}"));
        Assert.False(gone.Success);
        Assert.Equal("E_GRPC_UNAVAILABLE", gone.ErrorCode);
        // The service program's log (one per run, beside it) holds the request.
        Assert.Contains(Directory.GetFiles(logs, "MAD ServiceApp_*.log"),
                        log => File.ReadAllText(log).Contains($"Feedback Result {requestId} (UnderfloorHeating): solutions: {result.Solutions.Count}"));
    }

    [Fact]
    public async Task Service_RefusesUnreadablePayload_WrongToken_AndUnknownMethod()
    {
        using var service = ServiceLauncher.LaunchLocalRoutingService();
        var client = new MADClient(service.ConnectionInfo, null);

        // An encrypted (or otherwise unreadable) payload opens no session.
        HandshakeReplyData refused = await client.Handshake(Handshake("bm8ganNvbg=="));
        Assert.False(refused.Success);
        Assert.Equal("E_SRV_HANDSHAKE_PAYLOAD_INVALID", refused.ErrorCode);

        HandshakeReplyData session = await client.Handshake(Handshake(Payload()));
        Assert.True(session.Success);

        MethodInvokeRequestData forged = Invoke(session, MADMethod.Commit, "{}");
        // This token was never issued by a handshake, so the session check rejects it even though
        // the rest of the request is valid.
        forged.AuthorizationToken = Convert.ToBase64String(new byte[32]);
        Assert.Equal("E_SRV_SESSION_INVALID", (await client.MethodInvoke(forged)).ErrorCode);

        MethodInvokeRequestData unknown = Invoke(session, MADMethod.Commit, "{}");
        // "Format" names no routable method, so the service answers with its unknown-method code
        // instead of running anything.
        unknown.Method = "Format";
        Assert.Equal("E_SRV_METHOD_UNKNOWN", (await client.MethodInvoke(unknown)).ErrorCode);
    }
}

using System.Diagnostics;
using System.Globalization;
using BelviLix.AutoDesign.API;
using BelviLix.AutoDesign.Common.Factories.Internal.Logging;
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Utils;

namespace AutoDesign.API.Tests;

/// <summary>
/// Routing through the API as an integration calls it: Module.InitializeRoutingService, then RoutingService.RouteAsync,
/// GetConnectionStatus and ResetServiceApplicationConnection.
/// </summary>
public class ApiTests
{
    private static readonly string LogFile = Path.Combine(Path.GetTempPath(), $"AutoDesign.API.Tests_{Environment.ProcessId}", "api.log");

    private static readonly Lazy<bool> initialized = new(() =>
    {
        LogFileWriterFactory.LogFile = LogFile;
        // The integration's application id and its key pair; the service does not check them.
        var args = new ModuleInitArgs("UnitTest", new Version(1, 0), "integration-public-key", "integration-private-key")
        {
            Culture = CultureInfo.GetCultureInfo("en-US"),
        };
        Module.InitializeRoutingService(args);
        return Module.IsInitialized;
    });

    private static string OneRoomRequest => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Requests", "one-room-ufh.json"));

    private static MADResult Read(string json) => SerializationUtils.DeserializeFromJSONUsingDataContracts<MADResult>(json);

    /// <summary>
    /// The log file as far as it is written (the API's logger keeps it open and writes it in the background).
    /// </summary>
    private static string ReadLog()
    {
        for (int i = 0; i < 50 && !ReadShared().Contains("Exception"); i++) Thread.Sleep(100);
        return ReadShared();

        static string ReadShared()
        {
            using var stream = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
            return new StreamReader(stream).ReadToEnd();
        }
    }

    /// <summary>
    /// The routing service programs this process has started.
    /// </summary>
    private static List<int> ServiceProcesses()
    {
        return Process.GetProcessesByName("MAD ServiceApp")
                      .Where(p => File.ReadAllText($"/proc/{p.Id}/stat").Split(')')[1].Split(' ')[2] == Environment.ProcessId.ToString())
                      .Select(p => p.Id).ToList();
    }

    [Fact]
    public async Task RouteAsync_LaunchesTheService_StopsAtThePayloadKey_ResetRelaunches()
    {
        Assert.True(initialized.Value);

        string resultJson = await new RoutingService().RouteAsync(OneRoomRequest);

        // The service program was launched and listens...
        int first = Assert.Single(ServiceProcesses());
        // ...but the handshake never leaves this process: RPCAuthService.CryptPayload has no payload key for the
        // API's version (the embedded key is "<RSA_KEY_XML_BASE64_PLACEHOLDER>", and for major version 0 only; no key
        // is made), so the API answers with its fatal error and there is no session.
        MADResult result = Read(resultJson);
        Assert.Equal("F_API_FATAL_ERROR_IN_API_LOGIC", result.Error.ErrorCode);
        Assert.Contains("Public key hasn't been updated for this version.", ReadLog());
        Assert.False(Module.GetConnectionStatus());

        // Reset without killProcess: the next call reconnects to the same service program.
        Module.ResetServiceApplicationConnection(false);
        result = Read(await new RoutingService().RouteAsync(OneRoomRequest));
        Assert.Equal("F_API_FATAL_ERROR_IN_API_LOGIC", result.Error.ErrorCode);
        Assert.Equal(first, Assert.Single(ServiceProcesses()));

        // Reset with killProcess: the next call ends that service program and launches a new one.
        Module.ResetServiceApplicationConnection(true);
        result = Read(await new RoutingService().RouteAsync(OneRoomRequest));
        Assert.Equal("F_API_FATAL_ERROR_IN_API_LOGIC", result.Error.ErrorCode);
        int second = Assert.Single(ServiceProcesses());
        Assert.NotEqual(first, second);
    }

    [Fact]
    public async Task MalformedJson_GivesTheDeserializationError()
    {
        Assert.True(initialized.Value);

        MADResult result = Read(await new RoutingService().RouteAsync("{ \"Options\": { this is no JSON"));

        Assert.Equal("E_API_PARAMETER_DESERIALIZATION_FAILED", result.Error.ErrorCode);
        Assert.Equal("The design data could not be read.", result.Error.FriendlyMessage);
    }
}

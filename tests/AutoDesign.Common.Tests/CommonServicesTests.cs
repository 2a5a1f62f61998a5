/*
 * Checks the common module's process-wide services after CommonSetup has initialized them once:
 * the Windsor container and DIContainer resolve the registered services, the logger and
 * LogFileWriter write to the shared log file, and the error handler runs its log, show, telemetry
 * and report steps for an MADException. Log checks go through CommonSetup.WaitForLog because
 * entries reach the file in the background. Further tests cover IsAliveGuard's Deceased event and
 * named shared memory through IDataSharingService. The telemetry test sets an endpoint environment
 * variable and clears it again, because the handler test expects that no telemetry endpoint is
 * configured.
 */
using System.Net;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Exceptions;
using BelviLix.AutoDesign.Common.Interfaces.Factories;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Interfaces.Services.Configuration;
using BelviLix.AutoDesign.Common.Models;
using BelviLix.AutoDesign.Common.Module;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.Common.Services.Configuration;
using BelviLix.AutoDesign.Common.Utils;

namespace AutoDesign.Common.Tests;

public class CommonServicesTests
{
    /// <summary>
    /// Each test instance calls this, but only the first call per process installs the module;
    /// later calls return at once.
    /// </summary>
    public CommonServicesTests() => CommonSetup.EnsureInitialized();

    [Fact]
    public void Installer_RegistersServices_AndDIContainerResolvesThem()
    {
        var container = Installer.Container;
        Assert.NotNull(container);

        var services = container.Resolve<IAppServices>();
        Assert.NotNull(services.Logger);
        Assert.NotNull(services.ErrorHandler);
        // The runtime info is the one the unit-test initialization registers, so the current app
        // reports the UnitTest type.
        Assert.Equal(AppType.UnitTest, services.Runtime.CurrentApp.Type);
        Assert.NotNull(container.Resolve<IDomainExtensionsLoadingService>());
        // The typed factory needs its facility in the container.
        Assert.IsType<DomainExtensionReference>(container.Resolve<IDomainExtensionReferenceFactory>().Create());

        var fromDi = DIContainer.Instance.Resolve<IAppServices>();
        // IAppServices and AppServices resolve to the same object, which shows both are bound to
        // one shared instance.
        Assert.Same(fromDi, DIContainer.Instance.Resolve<AppServices>());
        Assert.Same(fromDi.Logger, DIContainer.Instance.Resolve<ILogger>());
        // Two resolves give two objects, so IDataSharingService is registered per resolve, not as
        // a single instance.
        Assert.NotSame(DIContainer.Instance.Resolve<IDataSharingService>(), DIContainer.Instance.Resolve<IDataSharingService>());
        // Asking DIContainer for a type it has no registration for throws
        // ArgumentOutOfRangeException, not null.
        Assert.Throws<ArgumentOutOfRangeException>(() => DIContainer.Instance.Resolve<IDisposable>());

        // The module's texts are registered (from its resources) while installing.
        Assert.Equal("An error has occurred.", fromDi.Resources.GetTextResource("UNSPECIFIED_ERROR"));
        // An unknown code falls back to DefaultTextResource instead of throwing.
        Assert.Equal(fromDi.Resources.DefaultTextResource, fromDi.Resources.GetTextResource("NO_SUCH_CODE"));
    }

    [Fact]
    public void Logger_WithLogFileWriter_WritesEntriesToTheLogFile()
    {
        var logger = DIContainer.Instance.Resolve<ILogger>();
        logger.Log(ErrorLevel.WARNING, "W_TEST_FIRST", "first entry");
        logger.LogException(ErrorLevel.ERROR, "E_TEST_SECOND", "second entry", new InvalidOperationException("inner"));

        string content = CommonSetup.WaitForLog("E_TEST_SECOND");
        Assert.Contains("[WARNING] W_TEST_FIRST: first entry", content);
        Assert.Contains("[ERROR] E_TEST_SECOND: second entry EXCEPTION: System.InvalidOperationException: inner", content);
    }

    [Fact]
    public void LogFileWriter_WritesQueuedEntriesWhenDisposed()
    {
        string dir = Directory.CreateTempSubdirectory("logwriter").FullName;
        try
        {
            string file = Path.Combine(dir, "writer.log");
            var writer = new LogFileWriter(file);
            // The handler may rewrite an entry's text before it is written; here every "secret"
            // becomes "***", and the assertion below checks that no raw value reaches the file.
            writer.OnBeforeWrite += (_, args) => args.Content = args.Content.Replace("secret", "***");
            for (int i = 0; i < 200; i++)
                writer.Write(new LogEntry { Timestamp = DateTime.UtcNow, Level = ErrorLevel.INFO, Code = $"I_TEST_{i}", Message = "secret" });

            // Dispose must write everything still queued, so the file afterwards holds the last of
            // the 200 entries.
            writer.Dispose();

            string content = File.ReadAllText(file);
            Assert.Contains("[INFO] I_TEST_199: ***", content);
            Assert.DoesNotContain("secret", content);

            // A missing folder is made when the setting allows it (set after construction); else the write fails.
            var entry = new LogEntry { Timestamp = DateTime.UtcNow, Level = ErrorLevel.INFO, Code = "I_TEST_DIR", Message = "folder" };
            // CanCreateMissingDirectories is set by the initializer after the constructor runs;
            // the write still makes the "sub" folder.
            var nested = new LogFileWriter(Path.Combine(dir, "sub", "writer.log")) { CanCreateMissingDirectories = true };
            nested.Write(entry);
            nested.Dispose();
            Assert.Contains("I_TEST_DIR", File.ReadAllText(Path.Combine(dir, "sub", "writer.log")));
            var refused = new LogFileWriter(Path.Combine(dir, "missing", "writer.log"));
            // Without that setting the write throws DirectoryNotFoundException for the missing
            // folder, on the caller's thread.
            Assert.Throws<DirectoryNotFoundException>(() => refused.Write(entry));
            refused.Dispose();
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void ErrorHandler_HandleException_LogsAndSetsEachStepStatus()
    {
        var services = DIContainer.Instance.Resolve<IAppServices>();
        MADException madEx = services.ExceptionFactory.Create(ErrorLevel.ERROR,
            services.ErrorCodeFactory.Create(ErrorLevel.ERROR, "TEST", "HANDLED_ONCE"), "Friendly text.", "Developer text.");

        services.ErrorHandler.HandleException(madEx);

        Assert.True(madEx.IsHandled);
        // Both of these steps succeed without any outside endpoint, so they report Successful.
        Assert.Equal(HandleErrorStatus.Successful, madEx.LogExceptionStatus);
        Assert.Equal(HandleErrorStatus.Successful, madEx.ShowExceptionStatus);
        // No telemetry endpoint is configured, so nothing could be sent; there is no report channel.
        Assert.Equal(HandleErrorStatus.Failed, madEx.SendTelemetryExceptionStatus);
        Assert.Equal(HandleErrorStatus.Failed, madEx.ReportExceptionStatus);
        Assert.Contains("[ERROR] E_TEST_HANDLED_ONCE: Friendly text. EXCEPTION:", CommonSetup.WaitForLog("E_TEST_HANDLED_ONCE"));
    }

    [Fact]
    public void ErrorHandler_SendsTelemetry_ToTheConfiguredEndpoint()
    {
        // Binding port 0 lets the system pick a free port; the probe is closed again so
        // HttpListener can take that port for the telemetry prefix.
        int port;
        using (var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0))
        {
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
        }
        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/telemetry/");
        listener.Start();
        string received = null;
        // Serves exactly one request on a pool thread, keeps its body for the assertions and
        // answers 200 so the handler counts the send as successful.
        var serve = Task.Run(() =>
        {
            var ctx = listener.GetContext();
            using (var reader = new StreamReader(ctx.Request.InputStream)) received = reader.ReadToEnd();
            ctx.Response.StatusCode = 200;
            ctx.Response.Close();
        });

        // The endpoint is read from an environment variable built from VariablePrefix plus
        // "TELEMETRY"; setting it before HandleException is what gives the handler a target.
        string variable = EndpointConfigurationService.VariablePrefix + "TELEMETRY";
        Environment.SetEnvironmentVariable(variable, $"http://127.0.0.1:{port}/telemetry/");
        try
        {
            var services = DIContainer.Instance.Resolve<IAppServices>();
            MADException madEx = services.ExceptionFactory.Create(ErrorLevel.FATAL, "F_TEST_TELEMETRY", "Friendly.", "Developer.");
            services.ErrorHandler.HandleException(madEx);

            // If no request arrives within ten seconds the wait returns false and the test fails
            // instead of blocking.
            Assert.True(serve.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(HandleErrorStatus.Successful, madEx.SendTelemetryExceptionStatus);
            Assert.Contains("\"ErrorCode\":\"F_TEST_TELEMETRY\"", received);
            Assert.Contains("\"Level\":\"FATAL\"", received);
        }
        finally
        {
            // The variable is cleared even on failure, because the tests run one after another and
            // the handler test expects no telemetry endpoint.
            Environment.SetEnvironmentVariable(variable, null);
        }
    }

    [Fact]
    public void ErrorHandler_HandlesOnlyTheStepsThatAreReady()
    {
        var services = DIContainer.Instance.Resolve<IAppServices>();
        MADException madEx = services.ExceptionFactory.Create(ErrorLevel.INFO, "I_TEST_NOT_LOGGED", "Friendly.", "Developer.");
        // Setting the logging step's status to NotSet marks it as not ready, so HandleException
        // skips that step for this exception.
        madEx.LogExceptionStatus = HandleErrorStatus.NotSet;

        services.ErrorHandler.HandleException(madEx);

        Assert.NotEqual(HandleErrorStatus.Successful, madEx.LogExceptionStatus);
        // A marker is logged afterwards and awaited, giving an entry for the skipped exception
        // time to appear in the log before its absence is checked.
        services.Logger.Log(ErrorLevel.INFO, "I_TEST_MARKER", "after");
        Assert.DoesNotContain("I_TEST_NOT_LOGGED", CommonSetup.WaitForLog("I_TEST_MARKER"));
    }

    [Fact]
    public void IsAliveGuard_RaisesDeceasedOnce()
    {
        var alive = new AliveFlag { IsAlive = true };
        int deceased = 0;
        // The guard watches the flag through IAlive; the test's polling pauses of 20 ms match the
        // value passed here.
        using var guard = new IsAliveGuard(alive, 20);
        guard.Deceased += (_, _) => Interlocked.Increment(ref deceased);

        // While the flag stays true the guard runs for a while and must not raise Deceased.
        Thread.Sleep(100);
        Assert.Equal(0, deceased);
        alive.IsAlive = false;
        for (int i = 0; i < 100 && deceased == 0; i++) Thread.Sleep(20);
        // The extra wait after the first raise checks that later polls of the still-dead flag do
        // not raise Deceased again, so the count stays at 1.
        Thread.Sleep(200);
        Assert.Equal(1, deceased);
    }

    [Fact]
    public void DataSharingService_ShareProperty_NeedsNamedSharedMemory()
    {
        var id = DataShareId.CreateFromProcessId(Environment.ProcessId, DataShareContext.ServiceApp);
        var first = DIContainer.Instance.Resolve<IDataSharingService>();
        var second = DIContainer.Instance.Resolve<IDataSharingService>();

        // Off Windows the call throws PlatformNotSupportedException and the test stops after
        // checking it.
        if (!OperatingSystem.IsWindows())
        {
            // Named memory mapped files exist only on Windows.
            Assert.Throws<PlatformNotSupportedException>(() => first.ShareProperty(id, "state", "running"));
            return;
        }

        // The long value is written first and later overwritten with a shorter one, so the read
        // below fails if the shorter write leaves bytes of the longer one behind.
        first.ShareProperty(id, "state", "a much longer value than the next one");
        // A second, separate service instance writes to the same id, so both properties have to
        // end up in one shared store.
        second.ShareProperty(id, "port", "5000");
        first.ShareProperty(id, "state", "up");

        var reader = new MemoryMappedFileStorage();
        // An independent MemoryMappedFileStorage opens the storage by the id's name, reading what
        // both services wrote rather than their own state.
        reader.InitStorage(id.Id, false);
        var json = BelviLix.AutoDesign.Common.Extensions.MemoryMappedFileStorageExtensions.ReadDataAsJSON(reader, id.Id);
        var shared = SerializationUtils.DeserializeFromJSON<Dictionary<string, string>>(json);
        Assert.Equal("up", shared["state"]);
        Assert.Equal("5000", shared["port"]);
    }

    private class AliveFlag : IAlive
    {
        public bool IsAlive { get; set; }
    }
}

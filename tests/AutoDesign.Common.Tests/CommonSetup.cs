using BelviLix.AutoDesign.Common.Factories.Internal.Logging;
using BelviLix.AutoDesign.Common.Module;

namespace AutoDesign.Common.Tests;

/// <summary>
/// Starts the common module once per test process, as its unit-test entry does: a log file first,
/// then Installer.Initialize (runtime info of a unit test host, Windsor install, module texts).
/// </summary>
internal static class CommonSetup
{
    private static readonly object sync = new();
    private static bool initialized;

    public static string LogFile { get; } = Path.Combine(Path.GetTempPath(), $"AutoDesign.Common.Tests_{Environment.ProcessId}", "common.log");

    public static void EnsureInitialized()
    {
        lock (sync)
        {
            if (initialized) return;
            LogFileWriterFactory.LogFile = LogFile;
            Installer.Initialize();
            initialized = true;
        }
    }

    /// <summary>
    /// Waits until the log file holds the text (the logger writes on the thread pool).
    /// </summary>
    public static string WaitForLog(string text)
    {
        string content = string.Empty;
        for (int i = 0; i < 100; i++)
        {
            try
            {
                using var fs = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                using var reader = new StreamReader(fs);
                content = reader.ReadToEnd();
                if (content.Contains(text)) return content;
            }
            catch (IOException) { }
            Thread.Sleep(50);
        }
        return content;
    }
}

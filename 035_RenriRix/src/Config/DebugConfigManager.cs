using System;
using System.Diagnostics;

namespace RenriRix.Config
{
    /// <summary>
    /// Tracing of the log to the trace listeners; on when the environment variable DALNENEX_TRACE is set.
    /// </summary>
    public class DebugConfigManager
    {
        public bool EnableTrace { get; set; }

        public void InitTraceAndDebug()
        {
            EnableTrace = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DALNENEX_TRACE"));
            if (EnableTrace)
                Trace.Listeners.Add(new ConsoleTraceListener(true));
        }
    }
}

/*
 * Holds a started routing service process and the address it reported; IsAlive reports whether it
 * still runs, and Dispose ends it and its child processes, waits, and releases it.
 */
using System.Diagnostics;
using BelviLix.AutoDesign.Common.Interfaces.Services;

namespace BelviLix.AutoDesign.Launcher.Services
{
    /// <summary>
    /// A running routing service program; disposing it ends the program.
    /// </summary>
    internal class RoutingServiceProcess : IRoutingServiceProcess
    {
        private Process process;

        public RoutingServiceProcess(Process process, string connectionInfo)
        {
            this.process = process;
            ConnectionInfo = connectionInfo;
        }

        /// <summary>
        /// Null after Dispose gives null, which is not false, so IsAlive is then false.
        /// </summary>
        public bool IsAlive => process?.HasExited == false;

        public string ConnectionInfo { get; }

        public void Dispose()
        {
            if (process == null) return;
            if (!process.HasExited)
            {
                process.Kill(true);
                process.WaitForExit();
            }
            process.Dispose();
            // Clearing the field makes a second Dispose do nothing.
            process = null;
        }
    }
}

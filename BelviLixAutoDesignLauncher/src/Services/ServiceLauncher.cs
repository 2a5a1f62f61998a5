using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Models;

namespace BelviLix.AutoDesign.Launcher.Services
{
    /// <summary>
    /// Starts the local routing service program, which is installed beside this assembly. The service listens on
    /// 127.0.0.1 on a free port (it is started with --port 0) and tells its address on its first output line.
    /// </summary>
    public static class ServiceLauncher
    {
        public const string ServiceName = "MAD ServiceApp";

        /// <summary>
        /// Line the service writes when it listens; the address follows it.
        /// </summary>
        public const string ListeningLinePrefix = "MAD ServiceApp listening on ";

        private static readonly TimeSpan StartTimeout = TimeSpan.FromSeconds(60);

        public static LocalRoutingServiceInfo GetLocalRoutingServiceInfo()
        {
            string folder = Path.GetDirectoryName(typeof(ServiceLauncher).Assembly.Location);
            string exeName = OperatingSystem.IsWindows() ? ServiceName + ".exe" : ServiceName;
            return new LocalRoutingServiceInfo(Path.Combine(folder, exeName));
        }

        public static IRoutingServiceProcess LaunchLocalRoutingService()
        {
            return LaunchLocalRoutingService(GetLocalRoutingServiceInfo());
        }

        public static IRoutingServiceProcess LaunchLocalRoutingService(LocalRoutingServiceInfo serviceInfo)
        {
            if (!File.Exists(serviceInfo.FullExePath))
                throw new FileNotFoundException("The routing service program was not found.", serviceInfo.FullExePath);

            var startInfo = new ProcessStartInfo(serviceInfo.FullExePath)
            {
                WorkingDirectory = serviceInfo.FullFolderPath,
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
            };
            startInfo.ArgumentList.Add("--port");
            startInfo.ArgumentList.Add("0");

            // The address is taken from the service's output; the rest of the output is read and dropped, so the
            // service never blocks on a full pipe.
            var address = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            var process = new Process { StartInfo = startInfo };
            process.OutputDataReceived += (s, e) =>
            {
                if (e.Data == null)
                    address.TrySetResult(null);
                else if (e.Data.StartsWith(ListeningLinePrefix, StringComparison.Ordinal))
                    address.TrySetResult(e.Data.Substring(ListeningLinePrefix.Length).Trim());
            };
            process.Start();
            process.BeginOutputReadLine();
            try
            {
                if (!address.Task.Wait(StartTimeout))
                    throw new TimeoutException($"{ServiceName} did not start listening within {StartTimeout.TotalSeconds} s.");
                if (address.Task.Result == null)
                    throw new InvalidOperationException($"{ServiceName} ended before it listened.");

                return new RoutingServiceProcess(process, address.Task.Result);
            }
            catch
            {
                if (!process.HasExited) process.Kill(true);
                process.Dispose();
                throw;
            }
        }
    }
}

// Stand-in for the licence server (cannot be had): starts the refusing SOAP endpoint until Ctrl+C.
using System;
using System.Configuration;
using System.Threading;

namespace LicenseServer
{
    internal static class Program
    {
        // LicenseServer.exe [port]  - port from the command line, else from App.config "Port" (0: a free port).
        private static void Main(string[] args)
        {
            int port = int.Parse(args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["Port"] ?? "0");
            using (var server = new RefusingLicenseServer())
            {
                server.Start(port);
                Console.WriteLine("Licence server stand-in refusing every request at " + server.BaseUrl);
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
        }
    }
}

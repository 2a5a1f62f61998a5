using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace AlbeTor
{
    internal class GarnoNexHandler
    {
        // Class for starting edit in external process
        public GarnoNexHandler()
        {
            // - IxvaNo.WcfAPI.App.exe is in the same folder as this dll
            WcfAppFilePathName = Path.Combine(Path.GetDirectoryName(Assembly.GetCallingAssembly().Location), "IxvaNo.WcfAPI.App.exe");

            // -  GarnoNex edit application ("GarnoNex.exe") is installed in this folder
            string garnoNexInstFolder = Module1.ReadRegistryString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Welvidor Oy\GarnoNex", "Directory", true, string.Empty);
            if (!string.IsNullOrEmpty(garnoNexInstFolder))
            {
                GarnoNexExeFilePathName = Path.Combine(garnoNexInstFolder, "GarnoNex.exe");
            }

            if (!string.IsNullOrEmpty(WcfAppFilePathName) && File.Exists(WcfAppFilePathName) &&
                !string.IsNullOrEmpty(GarnoNexExeFilePathName) && File.Exists(GarnoNexExeFilePathName))
            {
                IsInstalled = true;
            }

            //NOTE: the following call is absolutely vital in the managed to unmanaged c++ property page interface.
            GC.KeepAlive(this);
        }

        public GarnoNex.EditProductResult EditProduct(string productDbPath)
        {
            if (!IsInstalled)
            {
                // Garnonex not installed
                return GarnoNex.EditProductResult.GarnoNexNotFound;
            }

            string arguments = "/mcaca /MODE:SingleProduct /PIPE:";

            // Embedded quotes are escaped so the database path stays a single quoted argument; a
            // null path becomes empty.
            string escapedDbPath = productDbPath?.Replace("\"", "\\\"");
            string arg3 = $"\"/Create:{GarnoNexExeFilePathName}\" \"/Database:{escapedDbPath}\" \"/Arguments:{arguments}\"";

            var process = Process.Start(WcfAppFilePathName, arg3);
            // Blocks the calling thread until the editor process exits.
            process.WaitForExit();
            // code 0: closed, code 3: product saved
            int exitCode = process.ExitCode;
            // Only negative exit codes count as errors; 3 means the product was saved, and any
            // other non-negative code means the editor closed without saving.
            if (exitCode < 0)
            {
                // Some error
                return GarnoNex.EditProductResult.EditApplicationError;
            }
            else
            {
                return (exitCode == 3) ? GarnoNex.EditProductResult.ProductSaved : GarnoNex.EditProductResult.ExitWithoutSaving;
            }
        }

        public bool IsInstalled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get;
            [param: MarshalAs(UnmanagedType.U1)]
            set;
        } = false;
        private string WcfAppFilePathName { get; set; } = string.Empty;
        private string GarnoNexExeFilePathName { get; set; } = string.Empty;
    }
}

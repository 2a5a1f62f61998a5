/*
 * Locates a host executable beside the calling assembly and an editor executable in a folder read
 * from the machine registry. It runs the host for one product database and maps the host's exit
 * code to an edit result. The constructor checks once whether both files exist, and EditProduct
 * starts nothing when they do not.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using static AlbeTor.RegistryTool;
using Microsoft.Win32;

namespace AlbeTor
{
    /// <summary>
    /// Starts GarnoNex through the WCF host application to edit one product database.
    /// </summary>
    class GarnoNexHandler
    {
        /// <summary>
        /// True only when the constructor found both executables on disk; the public setter can
        /// override this.
        /// </summary>
        bool isInstalled_;
        string wcfAppFilePathName_;
        string garnoNexExeFilePathName_;

        public GarnoNexHandler()
        {
            // The host exe is expected next to the calling assembly, and GarnoNex in the folder
            // taken from the machine registry. Both files must exist for editing to be offered.
            var asmFilePath = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
            wcfAppFilePathName_ = Path.Combine(asmFilePath, "IxvaNo.WcfAPI.App.exe");

            string directory = "Directory";
            // The install folder is the Directory value under the machine key. When that value is
            // missing, garnoNexExeFilePathName_ stays null and isInstalled_ ends up false.
            var installFolder = ReadPreferenceString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Welvidor Oy\\GarnoNex", directory, true, string.Empty);
            if (!string.IsNullOrEmpty(installFolder))
                garnoNexExeFilePathName_ = Path.Combine(installFolder, "GarnoNex.exe");

            if (!string.IsNullOrEmpty(wcfAppFilePathName_) && File.Exists(wcfAppFilePathName_) &&
                !string.IsNullOrEmpty(garnoNexExeFilePathName_) && File.Exists(garnoNexExeFilePathName_))
                isInstalled_ = true;
            else
                isInstalled_ = false;

            GC.KeepAlive(this);
        }

        public GarnoNex.EditProductResult EditProduct(string productDbPath)
        {
            if (!isInstalled_)
                return GarnoNex.EditProductResult.ProcessNotStarted;

            string args = "/mcaca /MODE:SingleProduct /PIPE:";
            var startInfo = new ProcessStartInfo(wcfAppFilePathName_);
            // Each option is a separate ArgumentList entry, so Process quotes paths that contain
            // spaces on its own.
            startInfo.ArgumentList.Add("/Create:" + garnoNexExeFilePathName_);
            startInfo.ArgumentList.Add("/Database:" + productDbPath);
            startInfo.ArgumentList.Add("/Arguments:" + args);
            Process wcfHostProc = Process.Start(startInfo);
            // Blocks until the host exits. A negative exit code counts as failure, 3 as saved and
            // any other value as not saved; for example, 0 gives ProductNotSaved.
            wcfHostProc.WaitForExit();
            int exitCode = wcfHostProc.ExitCode;
            if (exitCode < 0)
            {
                GC.KeepAlive(this);
                return GarnoNex.EditProductResult.ProcessEditFailed;
            }
            
            return (exitCode == 3) ? 
                GarnoNex.EditProductResult.ProductSaved : GarnoNex.EditProductResult.ProductNotSaved;
        }

        public bool IsInstalled
        {
            get { return isInstalled_; }
            set { isInstalled_ = value; }
        }

        string WcfAppFilePathName
        {
            get { return wcfAppFilePathName_; }
            set { wcfAppFilePathName_ = value; }
        }

        string GarnoNexExeFilePathName
        {
            get { return garnoNexExeFilePathName_; }
            set { garnoNexExeFilePathName_ = value; }
        }
    }
}

/*
 * A host derives from PluginLoader and supplies LoadPlugin. InstallPlugin chooses an install
 * method by the package file's extension: a .zip is unpacked in place, while an .msi or .exe runs
 * as a child process whose exit code is mapped onto SettingsStorage.ErrorCodes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;

namespace BelviLix.PluginManager.PluginManagerWPF
{
    /// <summary>
    /// Installs downloaded plug-in packages; the host's loader loads them into the host.
    /// </summary>
    public abstract class PluginLoader
    {
        /// <summary>
        /// Abstract, so every concrete loader decides how a plug-in of this name and status is
        /// loaded and what its bool result means.
        /// </summary>
        public abstract bool LoadPlugin(string pluginName, SettingsStorage.PluginStatus pluginStatus);

        /// <summary>
        /// Runs the package's installer: an .msi through Windows Installer, an .exe itself, a .zip is unpacked into a
        /// folder of its name beside it. Returns the installer's result.
        /// </summary>
        public virtual SettingsStorage.ErrorCodes InstallPlugin(string packageFile)
        {
            // A missing package is thrown as an exception rather than returned as an error code,
            // so callers must handle it apart from installer results.
            if (!File.Exists(packageFile))
            {
                throw new FileNotFoundException("The plug-in package was not found.", packageFile);
            }

            // The extension is compared in lower case, so "Tool.ZIP" takes the zip branch.
            switch (Path.GetExtension(packageFile).ToLowerInvariant())
            {
                case ".zip":
                    // For example, C:\Plugins\Tool.zip unpacks into C:\Plugins\Tool.
                    var target = Path.Combine(Path.GetDirectoryName(packageFile), Path.GetFileNameWithoutExtension(packageFile));
                    // The true argument overwrites files already in the target folder, so
                    // unpacking again replaces the earlier files.
                    ZipFile.ExtractToDirectory(packageFile, target, true);
                    return SettingsStorage.ErrorCodes.ERROR_SUCCESS;
                case ".msi":
                    // /i installs the package and /qb shows only a basic progress UI. The quotes
                    // keep a path with spaces as one argument.
                    return RunInstaller("msiexec", "/i \"" + packageFile + "\" /qb");
                case ".exe":
                    // The package itself is started, with no arguments.
                    return RunInstaller(packageFile, string.Empty);
                default:
                    throw new NotSupportedException("Unknown plug-in package type: " + Path.GetFileName(packageFile));
            }
        }

        private static SettingsStorage.ErrorCodes RunInstaller(string fileName, string arguments)
        {
            // With UseShellExecute false the file is started directly as a process.
            using (var process = Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false }))
            {
                // This blocks the calling thread until the installer ends.
                process.WaitForExit();
                // Exit codes 0, 3010 and 1602 keep their meaning; any other code, e.g. 5, becomes
                // ERROR_FAULT.
                switch (process.ExitCode)
                {
                    case 0:
                        return SettingsStorage.ErrorCodes.ERROR_SUCCESS;
                    case (int)SettingsStorage.ErrorCodes.ERROR_SUCCESS_REBOOT_REQUIRED:
                        return SettingsStorage.ErrorCodes.ERROR_SUCCESS_REBOOT_REQUIRED;
                    case (int)SettingsStorage.ErrorCodes.ERROR_INSTALL_USEREXIT:
                        return SettingsStorage.ErrorCodes.ERROR_INSTALL_USEREXIT;
                    default:
                        return SettingsStorage.ErrorCodes.ERROR_FAULT;
                }
            }
        }
    }
}

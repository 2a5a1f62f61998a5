using System;
using System.IO;
using RenriRix.Handlers;

namespace RenriRix.Config
{
    /// <summary>
    /// Folders of the controller: its data under the user's local application data, logs, temporary files.
    /// </summary>
    public class PathConfigManager
    {
        private string tempDirName = "DalneNex Connect";

        public string AppDataPath => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DalneNex Connect");
        public string LogsPath => System.IO.Path.Combine(AppDataPath, "Logs");
        public string MCCTempPath => System.IO.Path.Combine(System.IO.Path.GetTempPath(), tempDirName);

        /// <summary> Folder of the browser engine's worker process. </summary>
        public string EowpExeDirPath => System.IO.Path.Combine(AppDataPath, "EOWP");

        public string EowpExeFilepath => System.IO.Path.Combine(EowpExeDirPath, ConfigManager.EssentialObjects.EOWPNamePrefix + ".eowp.exe");

        public void UpdateTempDirName(string name) => tempDirName = name;

        public bool TryEnsureDirectoryPath(string path)
        {
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (Exception ex)
            {
                ErrorHandler.LogError(ex);
                return false;
            }
        }
    }
}

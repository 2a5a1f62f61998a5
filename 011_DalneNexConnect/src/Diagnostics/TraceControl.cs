using System;
using System.IO;

namespace DalneNex.Connect.Diagnostics
{
    public static class TraceControl
    {
        /// <summary>
        /// Sample file name:
        /// c:\Users\admin\AppData\Local\DalneNex Connect\AutoCAD\2027\Tracelogs\ixmenix_2026-05-23_23-58-03.txt
        /// </summary>
        public static string GetTraceFileName(string appDataDir, string traceFilePrefix)
        {
            // An empty prefix falls back to "trace".
            if (string.IsNullOrEmpty(traceFilePrefix))
                traceFilePrefix = "trace";

            string dirPath = GetTraceDirName(appDataDir, false);
            if (string.IsNullOrEmpty(dirPath))
                return null;

            // The name has one-second resolution, for example ixmenix_2026-05-23_23-58-03.txt. Two
            // traces started within the same second append to the same file.
            DateTime now = DateTime.Now;
            string fileName = string.Format(
                "{0}_{1}-{2}-{3}_{4}-{5}-{6}.txt",
                traceFilePrefix,
                now.Year.ToString("D4"), now.Month.ToString("D2"), now.Day.ToString("D2"),
                now.Hour.ToString("D2"), now.Minute.ToString("D2"), now.Second.ToString("D2")
                );

            string filePath = Path.Combine(dirPath, fileName);

            return filePath;
        }

        /// <summary>
        /// Given the app data subdirectory, calculates the full path to the tracing directory
        /// </summary>
        /// <param name="appDataDir">Subdirectory in local app data, e.g. "DalneNex Connect\AutoCAD\2027\Tracelogs"</param>
        /// <param name="ensureDirExists">Whether to ensure the directory actually exists</param>
        /// <returns></returns>
        public static string GetTraceDirName(string appDataDir, bool ensureDirExists)
        {
            // Throws rather than returning null. The caller's null check therefore never sees an
            // empty argument.
            if (string.IsNullOrEmpty(appDataDir))
                throw new ArgumentException("appDataDir is null or empty");

            // Sample directory name:
            // "c:\Users\admin\AppData\Local\DalneNex Connect\AutoCAD\2027\Tracelogs"

            string userDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string dirPath = Path.Combine(userDataFolder, appDataDir);

            // Creation failures are ignored. The returned path may then not exist, and the later
            // open of the file fails instead.
            if (ensureDirExists && !Directory.Exists(dirPath))
            {
                // Trace dir doesn't exist, try to create
                try
                {
                    Directory.CreateDirectory(dirPath);
                }
                catch (Exception) { }
            }

            return dirPath;
        }
    }
}

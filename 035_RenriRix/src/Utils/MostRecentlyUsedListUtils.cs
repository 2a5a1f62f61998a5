using System;
using System.Diagnostics;

namespace RenriRix.Utils
{
    /// <summary>
    /// The shell's list of recently used documents.
    /// </summary>
    public static class MostRecentlyUsedListUtils
    {
        /// <summary>
        /// Adds the file to the recent documents of the Windows shell; elsewhere there is no such list.
        /// </summary>
        public static void AddToRecentlyUsedDocs(string filePath)
        {
            if (!OperatingSystem.IsWindows())
                return;
            SHAddToRecentDocs(SHARD_PATHW, filePath);
        }

        private const uint SHARD_PATHW = 3;

        [System.Runtime.InteropServices.DllImport("shell32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern void SHAddToRecentDocs(uint flags, string path);
    }
}

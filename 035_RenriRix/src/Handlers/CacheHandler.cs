using System;
using System.IO;

namespace RenriRix.Handlers
{
    /// <summary>
    /// The browser engine's cache in the controller's temp folder.
    /// </summary>
    internal static class CacheHandler
    {
        /// <summary> Empties the cache folder; false when something could not be removed. </summary>
        public static bool TryClearCache()
        {
            try
            {
                var dir = new DirectoryInfo(System.IO.Path.Combine(ConfigManager.Path.MCCTempPath, "Cache"));
                if (dir.Exists)
                    dir.Delete(true);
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

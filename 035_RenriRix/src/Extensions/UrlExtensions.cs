using System;
using System.Diagnostics;
using RenriRix.Data;
using RenriRix.Handlers;

namespace RenriRix.Extensions
{
    public static class UrlExtensions
    {
        /// <summary> Opens the address in the default browser as a run of the feature (its metric is sent); false when it could not. </summary>
        public static bool TryLaunchInDefaultBrowser(this string url, FeatureData feature)
        {
            using (var featureHandler = new ControllerFeatureHandler(feature))
            {
                try
                {
                    if (string.IsNullOrEmpty(url))
                        throw new ArgumentNullException(nameof(url));
                    Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                    return true;
                }
                catch (Exception ex)
                {
                    featureHandler.Status = Enums.FunctionEndStatus.Exception;
                    ErrorHandler.LogError(ex);
                    return false;
                }
            }
        }
    }
}

using RenriRix.Data;
using RenriRix.Extensions;

namespace RenriRix.Config
{
    /// <summary>
    /// How the controller talks to the product cloud.
    /// </summary>
    public class CloudApiConfigManager
    {
        /// <summary>
        /// The application id the downloads authenticate with: the configuration's, else "belvilix19" (token in the query)
        /// for BelviLix users and "dalnenex" (the page's token in a header) for the others.
        /// </summary>
        public string GetApplicationIdForDownload(DalneNexConnectionInfo info)
        {
            string configured = ConfigManager.Config?.Settings?.ApplicationIdForDownload;
            if (!string.IsNullOrEmpty(configured))
                return configured;
            return info != null && info.IsBelviLixUser() ? "belvilix19" : "dalnenex";
        }
    }
}

/*
 * Every member passes its arguments to the same-named method of the aliased common class and
 * returns its result and out value unchanged. Nothing is checked, cached or changed here.
 */
using System.Net;
using CommonInternetUtils = BelviLix.AutoDesign.Common.Utils.InternetUtils;

namespace RenriRix.Utils
{
    /// <summary>
    /// Host, port and network checks of the controller: those of BelviLix.AutoDesign.Common's InternetUtils.
    /// </summary>
    public static class InternetUtils
    {
        public static bool TryGetHost(string url, out string host) => CommonInternetUtils.TryGetHost(url, out host);

        public static string GetHost(string url) => CommonInternetUtils.GetHost(url);

        public static bool TryGetPort(string url, out int port) => CommonInternetUtils.TryGetPort(url, out port);

        /// <summary>
        /// The out array and the return value are whatever the common lookup gives for the host.
        /// </summary>
        public static bool TryGetIPs(string host, out IPAddress[] addresses) => CommonInternetUtils.TryGetIPs(host, out addresses);

        public static bool HasNetworkConnection() => CommonInternetUtils.HasNetworkConnection();
    }
}

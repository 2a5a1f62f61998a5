using System;
using System.Net.NetworkInformation;

namespace RenriRix.Utils
{
    /// <summary>
    /// Network helpers.
    /// </summary>
    public static class InternetUtils
    {
        /// <summary>
        /// The host part of an absolute URL.
        /// </summary>
        public static bool TryGetHost(string url, out string host)
        {
            host = Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri.Host : null;
            return !string.IsNullOrEmpty(host);
        }

        /// <summary>
        /// Whether any network interface other than loopback is up.
        /// </summary>
        public static bool HasNetworkConnection()
        {
            try
            {
                foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
                    if (nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                        return true;
            }
            catch (NetworkInformationException)
            {
            }
            return false;
        }
    }
}

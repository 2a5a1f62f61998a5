/*
 * Answers network questions for hosts and URLs: whether the machine is online, whether a host name
 * resolves, whether any of its addresses answers a ping, and which host and port a URL string
 * names. CanConnectToHost chains these steps: GetHost reduces the input to a host,
 * HasNetworkConnection checks the connection, DnsHasHost resolves the name, then each address is
 * pinged until one succeeds. ForceOffline and TimeoutMilliseconds are static settings shared by
 * every check.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace BelviLix.AutoDesign.Common.Utils
{
    public static class InternetUtils
    {
		public const string IPAddressRegex = @"((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)";
        /// <summary>
        /// When true, HasNetworkConnection reports offline without asking the system, which also
        /// makes CanConnectToHost return false.
        /// </summary>
        internal static bool ForceOffline { get; set; } = false;

        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

        /// <summary>
        /// Ping timeout per address, so CanConnectToHost can wait this long for each resolved
        /// address that does not answer.
        /// </summary>
        public static int TimeoutMilliseconds = 10000;

        public static bool HasNetworkConnection()
        {
            if (InternetUtils.ForceOffline)
            {
                return false;
            }
            int Desc;
            // Both the .NET interface check and the WinINet connected state must pass; the
            // description flags are discarded.
            return NetworkInterface.GetIsNetworkAvailable() && InternetGetConnectedState(out Desc, 0);
        }

        /// <summary>
        /// Checks if the DNS has the host (so it is connected to internet?)
        /// </summary>
        /// <param name="host"></param>
        /// <returns></returns>
        public static bool DnsHasHost(string host)
        {
            return DnsHasHost(host, out _);
        }

        public static bool DnsHasHost(string host, out IPAddress[] addresses)
        {
            // True only when resolution did not throw and returned at least one address.
            return TryGetIPs(host, out addresses) && addresses != null && addresses.Length > 0;
        }

        public static bool TryGetIPs(string host, out IPAddress[] addresses)
        {
            try
            {
                addresses = GetIPs(host); ;
                return true;
            }
            catch (Exception)
            {
                addresses = null;
                return false;
            }
        }

        public static IPAddress[] GetIPs(string host)
        {
            return Dns.GetHostAddresses(host);
        }

        public static bool CanConnectToHost(string host)
        {
            if (string.IsNullOrEmpty(host))
            {
                throw new ArgumentNullException(nameof(host), "Argument is null or empty.");
            }

            host = GetHost(host);

            if (HasNetworkConnection() && DnsHasHost(host, out IPAddress[] addresses))
            {
                bool connected = false;
                foreach (IPAddress address in addresses)
                {
                    Ping p = new Ping();
                    PingReply r = p.Send(address, TimeoutMilliseconds);
                    connected |= (r.Status == IPStatus.Success);
                    if (connected)
                    {
                        break;
                    }
                }

                return connected;
            }
            else
            {
                return false;
            }
        }

        public static bool TryGetHost(string url, out string host)
        {
            try
            {
                host = GetHost(url);
                return true;
            }
            catch (Exception)
            {
                host = null;
                return false;
            }
        }

        public static string GetHost(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException(nameof(url), "Argument is null or empty.");
            }

            // Backslash paths, file URLs and about:blank count as local, so their host is
            // localhost.
            if (url.Contains('\\') || url.Contains("file://") || url.Contains("about:blank"))
            {
                return "localhost";
            }

            // multiple subdomains are allowed only as "*.host.tld", so test for it first
            if (url.StartsWith("*."))
            {
                Match m = Regex.Match(url, @"\*\.([a-zA-Z][a-zA-Z0-9\-]*\.)[a-zA-Z0-9]*");
                if (null != m && m.Success)
                {
                    // Returns the matched wildcard text itself; for example "*.host.tld/x" gives
                    // "*.host.tld".
                    return m.Value;
                }
            }

            // protocol is unknown, so this must always be at least "http://xyz.host.xyz:port/any"
            if (!url.ToLower().StartsWith("http"))
            {
                url = "http://" + url;
            }

            Uri uri = new Uri(url);
            return uri.Host;
        }

        public static bool TryGetPort(string url, out int port)
        {
            try
            {
                port = GetPort(url);
                // A URL without an explicit port gets -1 from GetPort, so this returns false
                // without throwing.
                return port >= 0;
            }
            catch (Exception)
            {
                port = -1;
                return false;
            }
        }

        public static int GetPort(string url)
        {
            string sHost = GetHost(url);
            const string postfix = @":[0-9]*";
            string sMatch = sHost + postfix;
            Match m = Regex.Match(url, sMatch);
            if (null != m && m.Success)
            {
                return int.Parse(Regex.Match(m.Value, postfix).Value.Remove(0, 1));
            }

            return -1;
        }
    }
}

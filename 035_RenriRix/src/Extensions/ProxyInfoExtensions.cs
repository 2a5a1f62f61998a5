/*
 * Turns a ProxyInfo into .NET networking objects and proxy address strings. ToWebProxy assembles a
 * WebProxy from the results of GetUri, GetBypassArray and GetCredentials. GetFullAddress builds on
 * GetUri: it strips the scheme and trailing slashes with GetFixedUrl, lets InternetUtils.GetHost
 * pick out the host, then puts a scheme and trailing slash back only for Http and Https. EqualsTo
 * compares the stored settings field by field, and TryGetFullAddress turns any exception into
 * false with a null address.
 */
using System;
using System.Linq;
using System.Net;
using EO.Base;
using RenriRix.Utils;

namespace RenriRix.Extensions
{
    /// <summary>
    /// Extensions for the ProxyInfo class.
    /// </summary>
    public static class ProxyInfoExtensions
    {
        /// <summary>
        /// Converts the ProxyInfo to a WebProxy.
        /// </summary>
        public static WebProxy ToWebProxy(this ProxyInfo proxyInfo)
        {
            var url = proxyInfo.GetUri();
            var bypasses = proxyInfo.GetBypassArray();
            var credentials = proxyInfo.GetCredentials();
            // The true argument enables bypassing the proxy for local addresses, in addition to
            // the explicit bypass list.
            return new WebProxy(url, true, bypasses, credentials);
        }

        /// <summary>
        /// Gets the BypassArray of the ProxyInfo.
        /// </summary>
        public static string[] GetBypassArray(this ProxyInfo proxyInfo)
        {
            string[] bypassArray = null;
            char[] bypassSplitters = [';', ',', ' '];
            // A single entry with no separator gives a one-element array.
            if (!string.IsNullOrEmpty(proxyInfo.Bypass))
            {
                // Only the first separator found, tried in the order ';', ',', ' ', is used; e.g.
                // "a;b c" gives "a" and "b c", and "a;;b" keeps an empty middle entry.
                foreach (var bypassSplitter in bypassSplitters)
                {
                    if (proxyInfo.Bypass.Contains(bypassSplitter))
                    {
                        bypassArray = proxyInfo.Bypass.Split(bypassSplitter);
                        break;
                    }
                }
                bypassArray ??= [proxyInfo.Bypass];
            }
            // Null when Bypass is null or empty.
            return bypassArray;
        }

        /// <summary>
        /// Gets the Uri (if any) of the ProxyInfo.
        /// </summary>
        public static Uri GetUri(this ProxyInfo proxyInfo)
        {
            // For any other Type the prefix stays empty.
            string proxyType = string.Empty;
            if (proxyInfo.Type == ProxyType.Https)
            {
                proxyType = "https://";
            }
            if (proxyInfo.Type == ProxyType.Http)
            {
                proxyType = "http://";
            }
            if (proxyInfo.Type == ProxyType.Socks4)
            {
                proxyType = "socks4://";
            }
            if (proxyInfo.Type == ProxyType.Socks4a)
            {
                proxyType = "socks4a://";
            }
            if (proxyInfo.Type == ProxyType.Socks5)
            {
                proxyType = "socks5://";
            }
            int port = proxyInfo.Port;

            string url = $"{proxyType}{proxyInfo.HostName.TrimEnd('/')}:{port}/";

            // Throws UriFormatException when the assembled string is not a valid absolute URI.
            return new Uri(url, UriKind.Absolute);
        }

        /// <summary>
        /// Gets the credentials (if any) of the ProxyInfo.
        /// </summary>
        public static NetworkCredential GetCredentials(this ProxyInfo proxyInfo)
        {
            if (string.IsNullOrEmpty(proxyInfo.UserName))
            {
                return null;
            }
            if (proxyInfo.UserName.Contains('\\'))
            {
                var parts = proxyInfo.UserName.Split('\\');
                return new NetworkCredential(parts[1].Trim(), proxyInfo.Password, parts[0].Trim());
            }
            // The '@' form is read as user@domain, the reverse order of the backslash form.
            if (proxyInfo.UserName.Contains('@'))
            {
                var parts = proxyInfo.UserName.Split('@');
                return new NetworkCredential(parts[0].Trim(), proxyInfo.Password, parts[1].Trim());
            }
            return new NetworkCredential(proxyInfo.UserName, proxyInfo.Password);
        }

        /// <summary>
        /// Every field must match exactly, and strings compare case-sensitively, so "Proxy" and
        /// "proxy" count as different hosts.
        /// </summary>
        public static bool EqualsTo(this ProxyInfo proxyInfo, ProxyInfo other)
        {
            if (other is null)
            {
                return false;
            }
            if (proxyInfo.UseDirect != other.UseDirect)
            {
                return false;
            }
            if (proxyInfo.Type != other.Type)
            {
                return false;
            }
            if (proxyInfo.HostName != other.HostName)
            {
                return false;
            }
            if (proxyInfo.Port != other.Port)
            {
                return false;
            }
            if (proxyInfo.UserName != other.UserName)
            {
                return false;
            }
            if (proxyInfo.Password != other.Password)
            {
                return false;
            }
            if (proxyInfo.Bypass != other.Bypass)
            {
                return false;
            }
            return true;
        }

        #region get the full proxy address

        /// <summary>
        /// Exceptions from GetFullAddress, including those from building the Uri in GetUri, yield
        /// false and a null address.
        /// </summary>
        internal static bool TryGetFullAddress(this ProxyInfo proxyInfo, out string address)
        {
            try
            {
                address = proxyInfo.GetFullAddress();
                return true;
            }
            catch (Exception)
            {
                address = null;
                return false;
            }
        }

        /// <summary>
        /// Gets the proxy url. Format: "http://proxy.example:1234/"
        /// </summary>
        internal static string GetFullAddress(this ProxyInfo proxyInfo)
        {
            string host = InternetUtils.GetHost(GetFixedUrl(proxyInfo.GetUri().ToString()));
            string scheme = string.Empty;
            // Socks types leave the scheme empty, so the result has the form host:port with no
            // scheme and no trailing slash.
            switch (proxyInfo.Type)
            {
                case ProxyType.Http:
                    scheme = @"http://";
                    break;
                case ProxyType.Https:
                    scheme = @"https://";
                    break;
                case ProxyType.Socks4:
                    break;
                case ProxyType.Socks4a:
                    break;
                case ProxyType.Socks5:
                    break;
            }
            // sometimes the proxy url missed the last slash which leads to an exception
            string appendix = string.IsNullOrEmpty(scheme) ? string.Empty : @"/";
            return $@"{scheme}{host}:{proxyInfo.Port}{appendix}";
        }

        /// <summary>
        /// Returns a new url string with removed scheme (if any) and trailing slashes (if any).
        /// The url param is never directly changed by this method. It returns a formatted new one.
        /// </summary>
        private static string GetFixedUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return url;
            }
            // The case-insensitive "http" check covers both http and https; everything up to and
            // including the first "//" is dropped, while a socks scheme is kept.
            if (url.ToLower().StartsWith("http") && url.Contains(@"//"))
            {
                url = url[(url.IndexOf(@"//", StringComparison.Ordinal) + 2)..];
            }
            // Removes every trailing slash, not only one.
            url = url.TrimEnd('/');
            return url;
        }

        #endregion get the full proxy address
    }
}

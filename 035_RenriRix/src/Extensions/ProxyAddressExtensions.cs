using System;
using EO.Base;
using RenriRix.Utils;

namespace RenriRix.Extensions
{
    /// <summary>
    /// Proxy type and port of a proxy address such as "http://proxy:8080" or "socks5://host".
    /// </summary>
    public static class ProxyAddressExtensions
    {
        public static ProxyType GetProxyTypeOrDefault(this string address, ProxyType defaultType = ProxyType.Http)
        {
            int i = address?.IndexOf("://", StringComparison.Ordinal) ?? -1;
            if (i <= 0)
                return defaultType;
            return address.Substring(0, i).ToLowerInvariant() switch
            {
                "http" => ProxyType.Http,
                "https" => ProxyType.Https,
                "socks4" => ProxyType.Socks4,
                "socks4a" => ProxyType.Socks4a,
                "socks5" => ProxyType.Socks5,
                _ => defaultType
            };
        }

        /// <summary> The address's port, or the usual port of its proxy type. </summary>
        public static int GetPortOrDefault(this string address)
        {
            return InternetUtils.TryGetPort(address, out int port) ? port : ProxyUtils.GetDefaultPort(address);
        }
    }
}

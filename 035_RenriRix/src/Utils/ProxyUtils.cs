using EO.Base;
using RenriRix.Extensions;

namespace RenriRix.Utils
{
    public static class ProxyUtils
    {
        /// <summary> The usual port of the address's proxy type (443 https, 1080 socks, else 80). </summary>
        public static int GetDefaultPort(string url) =>
            url.GetProxyTypeOrDefault() switch
            {
                ProxyType.Https => 443,
                ProxyType.Socks4 or ProxyType.Socks4a or ProxyType.Socks5 => 1080,
                _ => 80
            };

        /// <summary> The proxy type the address names by its scheme (e.g. "socks5://"); false when it names none. </summary>
        public static bool TryGetProxyType(string url, out ProxyType proxyType)
        {
            proxyType = url.GetProxyTypeOrDefault(ProxyType.None);
            return proxyType != ProxyType.None;
        }
    }
}

using System;
using System.Net;
using EO.Base;
using RenriRix.Enums;
using RenriRix.Utils;

namespace RenriRix.Extensions
{
    /// <summary>
    /// Extensions for the WebProxy class.
    /// </summary>
    public static class WebProxyExtensions
    {
        public static bool TryConvertToProxyInfo(this WebProxy webProxy, out ProxyInfo proxyInfo)
        {
            try
            {
                proxyInfo = webProxy.ConvertToProxyInfo();
                return true;
            }
            catch (Exception)
            {
                proxyInfo = null;
                return false;
            }
        }

        public static ProxyInfo ConvertToProxyInfo(this WebProxy webProxy)
        {
            // A null Address throws here, which TryConvertToProxyInfo turns into false.
            var proxyAddress = webProxy.Address.ToString();
            string host = InternetUtils.GetHost(proxyAddress);
            int port = proxyAddress.GetPortOrDefault();
            // The credentials are asked for the "Basic" scheme; if none are given, a ProxyInfo
            // without user name is returned.
            var credentials = webProxy.Credentials?.GetCredential(webProxy.Address, "Basic");
            if (webProxy.Credentials != null && credentials != null)
            {
                return new ProxyInfo(proxyAddress.GetProxyTypeOrDefault(), host, port, credentials.UserName, credentials.Password);
            }
            return new ProxyInfo(proxyAddress.GetProxyTypeOrDefault(), host, port);
        }

        public static bool TryConvertToProxyInfo(this IWebProxy webProxy, out ProxyInfo proxyInfo)
        {
            try
            {
                proxyInfo = webProxy.ConvertToProxyInfo();
                return true;
            }
            catch (Exception)
            {
                proxyInfo = null;
                return false;
            }
        }

        public static ProxyInfo ConvertToProxyInfo(this IWebProxy webProxy)
        {
            // this testUrl must *always* be set
            // it must be a non-local url that is available (I mean there might be company restrictions for accessing certain webpages)
            // but it shouldn't lead to redirections (e.g. http://www.live.de/ leads to live.de portal)
            // and it shouldn't use ssl (encryption)
            string testUrlForProxyResolution = ConfigManager.Endpoint.GetUrl(DalneNexUrl.DalneNexSearch);
            // GetProxy gives back the test url itself when no proxy applies, which the host check
            // below detects.
            var proxyUri = webProxy.GetProxy(new Uri(testUrlForProxyResolution));
            string proxyAddress = proxyUri.ToString();
            string host = InternetUtils.GetHost(proxyAddress);
            // A plain substring check: the proxy host appearing anywhere in the test url means no
            // proxy, and null is returned.
            if (testUrlForProxyResolution.Contains(host))
            {
                // for instance the url is available within the local network, so a proxy isn't required
                return null;
            }
            int port = proxyAddress.GetPortOrDefault();
            var credentials = webProxy.Credentials?.GetCredential(proxyUri, "Basic");
            if (webProxy.Credentials != null && credentials != null)
            {
                return new ProxyInfo(proxyAddress.GetProxyTypeOrDefault(), host, port, credentials.UserName, credentials.Password);
            }
            return new ProxyInfo(proxyAddress.GetProxyTypeOrDefault(), host, port);
        }
    }
}

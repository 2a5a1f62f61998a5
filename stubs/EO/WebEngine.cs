// Stand-in for the embedded browser engine (EO.WebEngine): named engines with options and a cookie store.
using System;
using System.Collections.Generic;
using EO.Base;

namespace EO.WebEngine
{
    public enum EngineFeature
    {
        Waffle,
        EngineGpuResourceCacheSize,
        GpuSurfaceCacheSize
    }

    public enum EngineFeatureState
    {
        Default,
        Enable,
        Disable
    }

    public class EngineOptions
    {
        private readonly Dictionary<EngineFeature, EngineFeatureState> features = new Dictionary<EngineFeature, EngineFeatureState>();

        public string CachePath { get; set; }
        public ProxyInfo Proxy { get; set; }

        /// <summary>
        /// The state is only stored, and nothing in this stub reads it back or acts on it, whereas
        /// the real engine applies feature states to how it runs.
        /// </summary>
        public void SetFeatureState(EngineFeature feature, EngineFeatureState state) => features[feature] = state;

    }

    public class Cookie
    {
        public Cookie(string name, string value, string domain = null)
        {
            Name = name;
            Value = value;
            Domain = domain;
        }

        public string Name { get; }
        public string Value { get; set; }
        public string Domain { get; }
    }

    public class CookieCollection : List<Cookie>
    {
        public Cookie Get(string name) => Find(c => string.Equals(c.Name, name, StringComparison.Ordinal));
    }

    public class CookieManager
    {
        private readonly CookieCollection cookies = new CookieCollection();

        /// <summary> The cookies of the URL's host (all of them when url is null). </summary>
        public CookieCollection GetCookies(string url, bool httpOnly)
        {
            // Nothing in this stub ever adds to the store, so the result is always empty, unlike
            // the real engine, which returns the cookies its pages have set.
            var result = new CookieCollection();
            lock (cookies)
            {
                result.AddRange(cookies.FindAll(c => url == null || MatchesUrl(c, url)));
            }
            return result;
        }

        private static bool MatchesUrl(Cookie cookie, string url)
        {
            if (cookie.Domain == null || url == null)
                return true;
            return Uri.TryCreate(url, UriKind.Absolute, out var uri) &&
                   uri.Host.EndsWith(cookie.Domain.TrimStart('.'), StringComparison.OrdinalIgnoreCase);
        }
    }

    public class Engine
    {
        private static readonly Dictionary<string, Engine> engines = new Dictionary<string, Engine>();

        private Engine(string name) { Name = name; }

        public static Engine Default { get; } = new Engine("default");

        public string Name { get; }
        public bool AllowRestart { get; set; }
        public EngineOptions Options { get; } = new EngineOptions();
        public CookieManager CookieManager { get; } = new CookieManager();

        public static Engine Create(string name)
        {
            lock (engines)
            {
                if (engines.ContainsKey(name))
                    throw new ArgumentException($"An engine named '{name}' exists already.", nameof(name));
                var engine = new Engine(name);
                engines.Add(name, engine);
                return engine;
            }
        }
    }
}

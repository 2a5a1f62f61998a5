using System;
using System.Collections.Concurrent;
using System.Globalization;
using BelviLix.AutoDesign.Common.Interfaces.Services;

namespace BelviLix.AutoDesign.Common.Services
{
    /// <summary>
    /// Text resources by key. A getter runs at each lookup, so a localized text follows the current UI
    /// culture; the non-localized text is the getter's result under the invariant culture.
    /// </summary>
    public class ResourceService : IResourceService
    {
        /// <summary>
        /// Text of a key that has no resource.
        /// </summary>
        public const string DefaultText = "CODE MISSING";

        private readonly ConcurrentDictionary<string, Func<string>> resources = new ConcurrentDictionary<string, Func<string>>();

        public string DefaultTextResource => DefaultText;

        /// <summary>
        /// Registers (or replaces) the getter of a key; with throwOnAttemptingToReload a key that is
        /// already registered throws instead.
        /// </summary>
        public void Register(string key, Func<string> getter, bool throwOnAttemptingToReload = false)
        {
            if (string.IsNullOrEmpty(key)) throw new ArgumentNullException(nameof(key));
            if (getter == null) throw new ArgumentNullException(nameof(getter));

            if (throwOnAttemptingToReload)
            {
                if (!resources.TryAdd(key, getter))
                    throw new InvalidOperationException($"Resource '{key}' is already registered.");
            }
            else
            {
                resources[key] = getter;
            }
        }

        public string GetTextResource(string key, bool localized = true)
        {
            if (key == null || !resources.TryGetValue(key, out var getter))
                return DefaultTextResource;

            string text;
            if (localized)
            {
                text = getter();
            }
            else
            {
                var culture = CultureInfo.CurrentUICulture;
                try
                {
                    CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
                    text = getter();
                }
                finally
                {
                    CultureInfo.CurrentUICulture = culture;
                }
            }

            return text ?? DefaultTextResource;
        }
    }
}

using System;

namespace BelviLix.AutoDesign.Common.Interfaces.Services
{
    /// <summary>
    /// Text resources registered by key; each module registers getters for its own texts.
    /// </summary>
    public interface IResourceService
    {
        /// <summary>
        /// Text returned for a key that has no registered resource.
        /// </summary>
        string DefaultTextResource { get; }

        void Register(string key, Func<string> getter, bool throwOnAttemptingToReload = false);

        string GetTextResource(string key, bool localized = true);
    }
}

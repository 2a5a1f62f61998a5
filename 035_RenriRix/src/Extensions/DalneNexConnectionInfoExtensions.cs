using System;
using RenriRix.Data;
using RenriRix.Enums;

namespace RenriRix.Extensions
{
    public static class DalneNexConnectionInfoExtensions
    {
        /// <summary> The caller is a BelviLix application (its application id starts with "belvilix"). </summary>
        public static bool IsBelviLixUser(this DalneNexConnectionInfo info) =>
            (info?.ApplicationInfo?.ID ?? info?.Application)?.StartsWith("belvilix", StringComparison.OrdinalIgnoreCase) == true;

        /// <summary> The browse runs for a selection tool feature. </summary>
        public static bool IsSelectionTool(this DalneNexConnectionInfo info) =>
            ConfigManager.Feature.ActiveFeature?.Mode == FeatureMode.SelectionTool;
    }

    public static class DictionaryExtensions
    {
        /// <summary> Adds one to the key's count (a new key starts at one). </summary>
        public static void IncreaseValue<TKey>(this System.Collections.Generic.Dictionary<TKey, int> dictionary, TKey key)
        {
            dictionary.TryGetValue(key, out int count);
            dictionary[key] = count + 1;
        }
    }
}

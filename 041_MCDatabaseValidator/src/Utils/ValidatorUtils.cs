/*
 * Shared sentinel values that mark a missing number, plus a helper that merges one dictionary into
 * another.
 */
using System.Collections.Generic;

namespace MCDatabaseValidator.Utils
{
    public static class ValidatorUtils
    {
        /// <summary>
        /// The validators compare against these -999 values exactly and treat them as "no value"
        /// rather than as a real negative number.
        /// </summary>
        public const float DummyFloat = -999f;
        public const long DummyLong = -999L;
        public const short DummyShort = -999;
        /// <summary>
        /// The merge is first-wins: keys already in source keep their value, and duplicate keys are
        /// skipped rather than throwing. A null collection does nothing.
        /// </summary>
        public static void AddRange<T, S>(this Dictionary<T, S> source, Dictionary<T, S> collection)
        {
            if (collection == null)
            {
                return;
            }
            foreach (var item in collection)
            {
                if (!source.ContainsKey(item.Key))
                {
                    source.Add(item.Key, item.Value);
                }
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Common.Utils
{
    /// <summary>
    /// Set of extension operations for rearranging and filtering enumerable sequences
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Uses LINQ Distinct<T>(IDistinct<T>) with simplified comparing
        /// </summary>
        /// <typeparam name="U">Type to compare by</typeparam>
        /// <param name="source">Sequence to work with</param>
        /// <param name="by">Objective of the comparison, hash source</param>
        /// <returns>Sequence of the distincted sequence</returns>
        public static IEnumerable<U> Distinct<U>(this IEnumerable<U> source, Func<U, Object> by)
        {
            // Items count as duplicates when their selected keys are equal, and the first item of
            // each group is kept.
            return source.Distinct(new GenericEqualityComparer<U>(by));
        }
    }
}

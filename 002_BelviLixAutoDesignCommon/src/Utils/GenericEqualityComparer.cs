/*
 * Builds an IEqualityComparer from delegates, so callers such as the Distinct extension can
 * compare items by a projected key; hashing uses a separate hash-source delegate.
 */
using System;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Common.Utils
{
    /// <summary>
    /// Simplied equality comparer
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class GenericEqualityComparer<T> : IEqualityComparer<T>
    {
        private Func<T, T, bool> comparer { get; set; }
        private Func<T, object> hashSource { get; set; }
        /// <summary>
        /// Two items are equal when their keys are equal; Equals is called on the first item's key,
        /// so that key must not be null.
        /// </summary>
        public GenericEqualityComparer(Func<T, object> fnc)
            : this((obj1, obj2) => fnc(obj1).Equals(fnc(obj2)), fnc)
        { }

        public GenericEqualityComparer(Func<T, T, bool> cmp)
            : this(cmp, obj => obj.GetHashCode())
        { }

        public GenericEqualityComparer(Func<T, T, bool> cmp, Func<T, object> fnc)
        {
            this.comparer = cmp ?? throw new NullReferenceException(nameof(cmp));
            this.hashSource = fnc ?? throw new NullReferenceException(nameof(hashSource));
        }

        public bool Equals(T x, T y)
        {
            return comparer(x, y);
        }

        public int GetHashCode(T obj)
        {
            object o = hashSource(obj);
            // A null hash key maps to 0, so null keys still hash consistently.
            return o == null ? 0 : o.GetHashCode();
        }
    }
}

using System;

namespace BelviLix.AutoDesign.Common.Utils
{
    /// <summary>
    /// Class for properties that can't be set multiple times,
    /// for example when initialized by framework and
    /// shouldn't be changed later.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SetOnce<T>
    {
        private readonly bool throwIfNotSet;
        private readonly string valueName;
        private bool isSet;
        private T value;
        private readonly object valueLock = new object();

        /// <summary>
        /// Initializes unset SetOnce<T> object
        /// </summary>
        /// <param name="valueName">For error messages</param>
        public SetOnce(string valueName)
        {
            this.valueName = valueName;
        }

        /// <summary>
        /// Initializes SetOnce<T> object with default values
        /// </summary>
        /// <param name="valueName">For error messages</param>
        /// <param name="defaultValue">Default value, if not set</param>
        public SetOnce(string valueName, T defaultValue = default)
        {
            // The default is what Value returns until the value is set; it does not count as set.
            this.valueName = valueName;
            value = defaultValue;
        }

        /// <summary>
        /// Gets or sets value, can be set only once
        /// </summary>
        /// <example>
        /// static class SomeType
        /// {
        ///     public static ServiceObject TheService
        ///     {
        ///         get { return _setOnceTheService.Value; }
        ///         set { _setOnceTheService.Value = value; }
        ///     }
        ///     readonly static SetOnce<ServiceObject> _setOnceTheService 
        ///         = new SetOnce<ServiceObject>("TheService");
        /// }
        /// </example>
        public T Value
        {
            get
            {
                lock (valueLock)
                {
                    // throwIfNotSet is never assigned, so it stays false and an unset value
                    // returns the default instead of throwing.
                    if (!isSet && throwIfNotSet)
                    {
                        throw new InvalidOperationException($"Attempting to access '{valueName}' value which hasn't been set.");
                    }

                    return value;
                }
            }
            set
            {
                lock (valueLock)
                {
                    // A second assignment throws even when the new value equals the current one.
                    if (isSet)
                    {
                        throw new InvalidOperationException($"Attempting set {GetType().Name}<{GetType().GenericTypeArguments[0]}>" + $" '{valueName}' value multiple times.");
                    }

                    this.value = value;
                    isSet = true;
                }
            }
        }

        /// <summary>
        /// Gets ''non-SetOnce'' value, that is, T value contained. 
        /// </summary>
        /// <example>
        /// int x = new SetOnce<int>("x") { Value = 2 };
        /// int y = 3;
        /// int z = x * y;
        /// </example>
        public static implicit operator T(SetOnce<T> once) => once.value;
    }
}

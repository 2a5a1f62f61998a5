/*
 * Gives view models a store of property values keyed by name. A derived property passes a lambda
 * such as () => Title, and its member name becomes the key. Reads return default(T) until a value
 * is set, and writes raise PropertyChanged only when the stored value changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace BelviLix.PluginManager.PluginManagerWPF.Utils
{
    /// <summary>
    /// View-model base: property values kept by name, with change notification.
    /// </summary>
    public abstract class VMBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected T PropertyValue<T>(Expression<Func<T>> property)
        {
            // The stored object is cast back to T, so reading with a different T than the one set
            // throws.
            return values.TryGetValue(NameOf(property), out var value) ? (T)value : default(T);
        }

        protected void SetPropertyValue<T>(Expression<Func<T>> property, T value)
        {
            var name = NameOf(property);
            // Equals(object, object) compares boxed values by value, so setting 5 twice notifies
            // once. The first set of a name always notifies, even with a default value.
            if (values.TryGetValue(name, out var old) && Equals(old, value))
            {
                return;
            }

            values[name] = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// The lambda body must be a plain member access; anything else fails this cast.
        /// </summary>
        private static string NameOf<T>(Expression<Func<T>> property) => ((MemberExpression)property.Body).Member.Name;
    }
}

/*
 * Provides an instance-based container in which every resolve call forwards to the container held
 * by DIContainerAccess. Overloads take the type generically or as a Type object, and can add extra
 * arguments keyed by name or by type.
 */
using System.Collections.Generic;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Module;

namespace BelviLix.AutoDesign.Common.Services
{
    public class DIContainer : IDIContainer
    {
        /// <summary>
        /// Resolved once, when the class is first used, by asking the underlying container for its
        /// own IDIContainer registration. The forwarding methods read Access again on each call,
        /// while this cached value does not change.
        /// </summary>
        public static IDIContainer Instance { get; } = Access.Resolve<IDIContainer>();
        private static IDIContainer Access => DIContainerAccess.Instance;

        public T Resolve<T>()
        {
            return Access.Resolve<T>();
        }
        public T Resolve<T>(IEnumerable<KeyValuePair<string, object>> args)
        {
            return Access.Resolve<T>(args);
        }
        public T Resolve<T>(IEnumerable<KeyValuePair<System.Type, object>> args)
        {
            return Access.Resolve<T>(args);
        }

        public object Resolve(System.Type type)
        {
            return Access.Resolve(type);
        }
        public object Resolve(System.Type type, IEnumerable<KeyValuePair<string, object>> args)
        {
            return Access.Resolve(type, args);
        }
        public object Resolve(System.Type type, IEnumerable<KeyValuePair<System.Type, object>> args)
        {
            return Access.Resolve(type, args);
        }
    }
}

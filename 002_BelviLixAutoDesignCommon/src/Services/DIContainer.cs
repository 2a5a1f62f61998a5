/*
 * Exposes the container publicly as a thin wrapper: every Resolve overload forwards unchanged to
 * the internal DIContainerAccess singleton, which keeps all cached services in statics. Instance
 * is itself obtained from that resolver, so it is the same DIContainer later IDIContainer requests
 * return; the Type-based and Type-keyed overloads end in NotSupportedException there.
 */
using System;
using System.Collections.Generic;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Module;

namespace BelviLix.AutoDesign.Common.Services
{
    public class DIContainer : IDIContainer
    {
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

        public T Resolve<T>(IEnumerable<KeyValuePair<Type, object>> args)
        {
            return Access.Resolve<T>(args);
        }

        public object Resolve(Type type)
        {
            return Access.Resolve(type);
        }

        public object Resolve(Type type, IEnumerable<KeyValuePair<string, object>> args)
        {
            return Access.Resolve(type, args);
        }

        public object Resolve(Type type, IEnumerable<KeyValuePair<Type, object>> args)
        {
            return Access.Resolve(type, args);
        }
    }
}

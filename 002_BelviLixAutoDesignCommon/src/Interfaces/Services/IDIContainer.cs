/*
 * Resolution contract with overloads by generic type or runtime Type, each optionally taking extra
 * arguments keyed by name or by type.
 */
using System;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Common.Interfaces.Services
{
    /// <summary>
    /// Resolves the shared services of the AutoDesign modules.
    /// </summary>
    public interface IDIContainer
    {
        T Resolve<T>();
        T Resolve<T>(IEnumerable<KeyValuePair<string, object>> args);
        T Resolve<T>(IEnumerable<KeyValuePair<Type, object>> args);
        object Resolve(Type type);
        object Resolve(Type type, IEnumerable<KeyValuePair<string, object>> args);
        object Resolve(Type type, IEnumerable<KeyValuePair<Type, object>> args);
    }
}

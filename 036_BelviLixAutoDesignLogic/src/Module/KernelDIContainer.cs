using System;
using System.Collections.Generic;
using System.Linq;
using Castle.MicroKernel;
using BelviLix.AutoDesign.Common.Interfaces.Services;

namespace BelviLix.AutoDesign.Logic.Module;

/// <summary>
///  The Windsor kernel the module is installed into, seen as an <see cref="IDIContainer"/> for the router factory.
///  A service that no installed module provides (the generation 1 engine, when the legacy engines are absent)
///  resolves to null.
/// </summary>
internal class KernelDIContainer : IDIContainer
{
    private readonly IKernel _kernel;

    internal KernelDIContainer(IKernel kernel)
    {
        _kernel = kernel;
    }

    public T Resolve<T>() => (T)Resolve(typeof(T));

    public T Resolve<T>(IEnumerable<KeyValuePair<string, object>> args) => (T)Resolve(typeof(T), args);

    public T Resolve<T>(IEnumerable<KeyValuePair<Type, object>> args) => (T)Resolve(typeof(T), args);

    public object Resolve(Type type)
    {
        return _kernel.HasComponent(type) ? _kernel.Resolve(type) : null;
    }

    public object Resolve(Type type, IEnumerable<KeyValuePair<string, object>> args)
    {
        return _kernel.HasComponent(type) ? _kernel.Resolve(type, Arguments.FromNamed(args.ToDictionary(a => a.Key, a => a.Value))) : null;
    }

    public object Resolve(Type type, IEnumerable<KeyValuePair<Type, object>> args)
    {
        return _kernel.HasComponent(type) ? _kernel.Resolve(type, Arguments.FromTyped(args.ToDictionary(a => a.Key, a => a.Value))) : null;
    }
}

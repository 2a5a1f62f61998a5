/*
 * Maps abstraction types to implementations and builds objects by reflection, resolving
 * constructor parameters recursively. Registration runs one duplicate check across both maps, so a
 * type is registered at most once. Resolve looks in the singleton map first, then the transient
 * map, and otherwise builds the requested type itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Framework
{
    public class MCContainer
    {
        /// <summary>
        /// Transient map: each Resolve builds a new instance of the mapped implementation type.
        /// </summary>
        public Dictionary<Type, Type> _types = new Dictionary<Type, Type>();
        /// <summary>
        /// Each value is either a ready instance or a Type still to be built; Resolve tells them
        /// apart with a type test.
        /// </summary>
        public Dictionary<Type, object> _singletons = new Dictionary<Type, object>();

        public void RegisterTransient<TInterface, TImplementation>()
        {
            EnsureNotRegistered<TInterface>();
            _types.Add(typeof(TInterface), typeof(TImplementation));
        }

        public void RegisterSingleton<TInterface, TImplementation>(TImplementation impl = null) where TImplementation : class
        {
            EnsureNotRegistered<TInterface>();
            // Without an instance, the implementation type is kept and built on first Resolve.
            _singletons.Add(typeof(TInterface), (object)impl ?? typeof(TImplementation));
        }

        /// <summary>
        /// Checks both maps because Add alone only rejects a duplicate within one map, so a type
        /// could otherwise be both transient and singleton.
        /// </summary>
        void EnsureNotRegistered<TInterface>()
        {
            if (_types.ContainsKey(typeof(TInterface)))
            {
                throw new RegistarationException(
                    String.Format("Type '{0}' already has a registered transient implementation!", typeof(TInterface)));
            }

            if (_singletons.ContainsKey(typeof(TInterface)))
            {
                throw new RegistarationException(
                    String.Format("Type '{0}' already has a registered singleton implementation!", typeof(TInterface)));
            }
        }

        public T Resolve<T>()
        {
            var type = typeof(T);

            return (T)Resolve(type);
        }

        /// <summary>
        /// Writing the built object over the stored Type makes every later Resolve of that
        /// singleton return the same instance.
        /// </summary>
        public object Resolve(Type type)
        {
            // Singleton
            if (_singletons.TryGetValue(type, out var singleton))
                return singleton is Type singletonType ? _singletons[type] = Create(singletonType) : singleton;

            // Transient
            if (_types.TryGetValue(type, out var implementation))
                type = implementation;

            // Unregistered types fall through and are built as themselves.
            return Create(type);
        }

        /// <summary>
        /// Builds the type with its first public constructor, its parameters resolved.
        /// </summary>
        object Create(Type type)
        {
            // First throws InvalidOperationException when there is no public constructor, as for
            // an unregistered interface or abstract class.
            var constructor = type.GetConstructors().First();

            var parameters = constructor.GetParameters();

            List<object> objects = new List<object>();

            // Resolve ctor Parameters
            foreach (var parameter in parameters)
            {
                // Recursive resolve
                var item = Resolve(parameter.ParameterType);
                objects.Add(item);
            }

            return constructor.Invoke(objects.ToArray());
        }
    }


    /// <summary>
    /// Thrown when a type already has an entry in either map.
    /// </summary>
    public class RegistarationException : Exception
    {
        public RegistarationException(string message)
            : base(message)
        {

        }

        public RegistarationException(string message, Exception inner)
            : base(message, inner)
        {

        }
    }

    public interface IMCContainer
    {
        T Resolve<T>();
        object Resolve(Type type);
    }
}

using System;
using System.Runtime.Loader;
using System.Reflection;

namespace DalneNex.Connect.AsmIsolation
{
    /// <summary>
    /// Resolves assemblies provided by .NET Runtime
    /// </summary>
    public abstract class AssemblyResolverBase : AssemblyLoadContext, IAssemblyResolver
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public AssemblyResolverBase() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">The name of this context</param>
        public AssemblyResolverBase(string name) : base(name) { }

        /// <summary>
        /// Try to load an assembly by its full name
        /// </summary>
        /// <param name="assemblyName">Full name as a string</param>
        /// <returns>An assembly, or null if such assembly as not found</returns>
        public abstract Assembly? TryLoad(string assemblyName);

        /// <summary>
        /// (Protected) notification of the fact that the assembly has been loaded
        /// </summary>
        /// <param name="assembly"></param>
        protected virtual void OnAssemblyLoaded(Assembly assembly) { }

        /// <summary>
        /// Writes the trace message (if tracing is enabled)
        /// </summary>
        /// <param name="message"></param>
        protected virtual void Trace(string message) { }

        /// <summary>
        /// Creates an object that writes the function start/end trace message
        /// </summary>
        /// <param name="func">Function object</param>
        /// <returns>Needs to be used with "using"</returns>
        protected virtual IDisposable? TraceFunc(MethodBase? func)
        {
            // The base class does no tracing. A null result is valid in "using".
            return null;
        }
    }
}

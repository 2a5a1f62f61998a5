using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Loader;
using System.Reflection;

namespace DalneNex.Connect.AsmIsolation
{
    /// <summary>
    /// Resolves assemblies using deps.json files
    ///
    /// .NET Core makes it complicated to handle the deps.json files when we load our own modules
    /// (the AssemblyDependencyResolver does not provide any interface to load the deps.json file,
    /// it has to be the primary assembly - read more about the Assembly dependency resolution
    /// mechanism here:
    /// https://github.com/dotnet/runtime/blob/main/src/libraries/System.Runtime.Loader/src/System/Runtime/Loader/AssemblyDependencyResolver.cs
    ///
    /// When a .dll is loaded from outside of the app folder, the .NET (.NET Core?) runtime is unable to find the
    /// deps.json file in its original folder.
    /// 
    /// This resolver looks for the deps.json file considering the paths of all the open assemblies provided to
    /// it on creation, since those providede entry point assemblies. That allows for the loading of referenced assemblies
    /// by invoking AssemblyLoadContext.LoadFromAssemblyPath(...)
    /// </summary>
    public class DepsBasedAssemblyResolver : AssemblyResolverBase
    {
        protected List<string> entryPoints;
        protected List<AssemblyDependencyResolver> resolvers;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="entryPointAssemblies">Full file paths to open assemblies</param>
        public DepsBasedAssemblyResolver(IEnumerable<string> entryPointAssemblies, string name) : base(name)
        {
            // Every entry point must be a non-empty path. Each one gets its own
            // AssemblyDependencyResolver, which reads the deps.json file next to it.
            if (entryPointAssemblies == null)
            {
                throw new ArgumentException("entryPointAssemblies is null");
            }

            if (!entryPointAssemblies.Any())
            {
                throw new ArgumentException("entryPointAssemblies is empty");
            }

            if (entryPointAssemblies.Any(
                                (s) => string.IsNullOrEmpty(s)
                                ))
            {
                throw new ArgumentException("entryPointAssemblies contains null or empty string");
            }

            this.entryPoints = new List<string>(entryPointAssemblies);
            CreateResolvers();
        }

        public override Assembly? TryLoad(string assemblyName)
        {
            if (string.IsNullOrEmpty(assemblyName))
                return null;

            AssemblyName? asmName = null;
            try
            {
                asmName = new AssemblyName(assemblyName);
            }
            catch (Exception)
            {
                asmName = null;
            }

            if (asmName == null)
                return null;

            // Only the entry-point assemblies themselves load through TryLoad. Their full name
            // must match the request string exactly, and the files are reopened on every call.
            if (!entryPoints.Any( 
                (ep) => { return AssemblyName.GetAssemblyName(ep).FullName == assemblyName; }
                ))
            {
                return null;
            }

            return LoadFromAssemblyName(asmName);
        }

        protected override Assembly? Load(AssemblyName assemblyName)
        {
            // Resolvers are asked in entry-point order, and the first one that finds a path wins.
            foreach (AssemblyDependencyResolver resolver in resolvers)
            {
                string? asmFile = resolver.ResolveAssemblyToPath(assemblyName);

                if (asmFile != null)
                {
                    Assembly asm = LoadFromAssemblyPath(asmFile);
                    return asm;
                }
            }
            return null;
        }

        protected void CreateResolvers()
        {
            // Resolvers are built only once. Later calls keep the existing list.
            if (resolvers != null)
                return;

            this.resolvers = new List<AssemblyDependencyResolver>();

            foreach (string ep in entryPoints)
            {
                resolvers.Add(new AssemblyDependencyResolver(ep));
            }
        }
    }
}

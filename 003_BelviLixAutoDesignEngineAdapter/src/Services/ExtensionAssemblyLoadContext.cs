/*
 * A non-collectible load context that keeps an engine adapter's assemblies apart from the host's.
 * Load hands the listed shared assemblies to Assembly.Load so that the adapter and host share
 * those types, and returns base.Load, which is null, for everything else. When an assembly is
 * still not found, the Resolving handler searches the added folders and then any deps-file
 * resolvers. Native libraries are searched in the same folders. Folders must be added before the
 * loads that need them.
 */
using System.Linq;
using System.IO;
using System.Runtime.Loader;
using System.Runtime.Versioning;
using System.Reflection;

namespace BelviLix.AutoDesign.Engine.Adapter.Services
{
    // https://docs.microsoft.com/en-us/dotnet/core/tutorials/creating-app-with-plugin-support -section "Resolve dependencies"
    public class ExtensionAssemblyLoadContext : AssemblyLoadContext
    {
        /// <summary>
        /// Names are compared as simple names with exact, case-sensitive matching, and versions are
        /// not checked.
        /// </summary>
        private string[] _commonAssemblies = new string[]{  "Castle.Windsor", "Castle.Core",
                                                            "BelviLix.AutoDesign.Common",
                                                            "BelviLix.AutoDesign.Engine.Adapter", "BelviLix.AutoDesign.Engine.Shared",
                                                            "BelviLix.AutoDesign.Models.Extensions", "BelviLix.AutoDesign.Models"};
        private AssemblyDependencyResolver[] _resolvers = new AssemblyDependencyResolver[0];
        /// <summary>
        /// Both arrays are replaced on each add, and the handlers search them in the order the
        /// entries were added.
        /// </summary>
        private string[] _additionResolvePaths = new string[0];

        /// <summary>
        /// The false argument makes the context non-collectible, so it cannot be unloaded.
        /// </summary>
        public ExtensionAssemblyLoadContext(string name) : base(name, false)
        {
            this.Resolving += ExtensionAssemblyLoadContext_Resolving;
            this.ResolvingUnmanagedDll += ExtensionAssemblyLoadContext_ResolvingUnmanagedDll;
        }

        public void AddResolvePath(string path)
        {
            _additionResolvePaths = _additionResolvePaths.Append(path).ToArray();
        }

        public void AddResolver(string depsFilePath)
        {
            _resolvers = _resolvers.Append(new AssemblyDependencyResolver(depsFilePath)).ToArray();
        }

        private Assembly ExtensionAssemblyLoadContext_Resolving(AssemblyLoadContext arg1, AssemblyName arg2)
        {
            // Manual assembly resolvation paths
            foreach(var path in _additionResolvePaths)
            {
                // The first folder holding Name + ".dll" wins, for example "Foo" in folder P gives
                // P/Foo.dll; its version is not compared with the request.
                var dll = Path.Combine(path, arg2.Name + ".dll");
                if (File.Exists(dll))
                {
                    return arg1.LoadFromAssemblyPath(dll);
                }
            }
            // Resolvers are consulted only when no added folder has the file.
            foreach (var resolver in _resolvers)
            {
                var path = resolver.ResolveAssemblyToPath(arg2);
                if (path != null)
                {
                    return arg1.LoadFromAssemblyPath(path);
                }
            }

            // Returning null passes the failure back to the runtime.
            return null;
        }

        private nint ExtensionAssemblyLoadContext_ResolvingUnmanagedDll(Assembly arg1, string arg2)
        {
            // Manual resolvation paths
            foreach (var path in _additionResolvePaths)
            {
                // The requested name is tried as given and as the platform's file name of the
                // library (e.g. "OpenCvSharpExtern" as "libOpenCvSharpExtern.so" on Linux).
                foreach (var dll in new[] { Path.Combine(path, arg2), Path.Combine(path, $"lib{arg2}.so") })
                {
                    if (File.Exists(dll))
                    {
                        return LoadUnmanagedDllFromPath(dll);
                    }
                }
            }
            // Zero tells the runtime that this handler found no library.
            return nint.Zero;
        }

        protected override Assembly Load(AssemblyName assemblyName)
        {
            if (IsCommonAssembly(assemblyName))
            {
                // Load assembly to use binary compatible engine core -code.
                return Assembly.Load(assemblyName);
            }
            // No dependency found automatically assemblies/libraries nearby execution path.
            return base.Load(assemblyName);
        }

        private bool IsCommonAssembly(AssemblyName assemblyName)
        {
            return _commonAssemblies
                        .Contains(assemblyName.Name);
        }
    }
}

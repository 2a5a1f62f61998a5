/*
 * Loads the adapter assembly for one engine major version into its own load context and exposes it
 * through a Windsor container. Containers are cached per feature and version. On a cache miss,
 * LoadAdapter adds probing folders to a new ExtensionAssemblyLoadContext, points Windows native
 * DLL search at the engine folder, loads the adapter by name, and installs its registrations into
 * a child of StaticValues.DefaultContainer.
 */
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using Castle.Windsor.Installer;
using BelviLix.AutoDesign.Engine.Adapter.Services;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Loader;
using System.IO;
using System;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Engine.Adapter.Module
{
    internal class AdapterLoader
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool SetDllDirectory(string lpPathName);

        Dictionary<string, IWindsorContainer> _containers = new Dictionary<string, IWindsorContainer>();
        public IWindsorContainer LoadAdapter(int engineMajor, string feature)
        {
            var versionKey = GetFeatureVersionKey(engineMajor, feature);
            // A hit returns before any folder setup or SetDllDirectory call, so the process-wide
            // DLL folder stays as the last newly loaded version set it.
            if (_containers.TryGetValue(versionKey, out IWindsorContainer engineMajorContainer))
            {
                return engineMajorContainer;
            }

            var basePath = Path.GetDirectoryName(this.GetType().Assembly.Location);
            var engineFolderName = GetEngineFolderName(engineMajor);

            // The context tries these folders in the order they are added, so a same-named DLL in
            // the base folder wins over one in the engine folder.
            var extensionLoadContext = new ExtensionAssemblyLoadContext(versionKey); // Extension context has its own version of the interface contracts.
            extensionLoadContext.AddResolvePath(basePath);
            extensionLoadContext.AddResolvePath(Path.Combine(basePath, engineFolderName));
            extensionLoadContext.AddResolvePath(Path.Combine(basePath, engineFolderName, "runtimes", "win-x64", "lib", "net6.0"));
            // SetDllDirectory sets one search folder for the whole process, so the engine folder
            // loaded last is the one native loads will search. Elsewhere native libraries are found
            // beside the managed assembly that loads them.
            if (OperatingSystem.IsWindows()) SetDllDirectory(Path.Combine(basePath, engineFolderName));

            var adapterAssemblyName = GetAdapterName(engineMajor);
            var adapterAssembly = extensionLoadContext.LoadFromAssemblyName(adapterAssemblyName);

            var engineContainer = new WindsorContainer();
            // With this parent, services the adapter does not register can still be resolved from
            // the default container.
            engineContainer.Parent = StaticValues.DefaultContainer;
            engineContainer.Install(FromAssembly.Instance(adapterAssembly));
            // The container is cached only after installation succeeds, so a failure leaves no
            // entry and the next call tries again.
            this._containers.Add(versionKey, engineContainer);

            return engineContainer;
        }

        public static string GetFeatureVersionKey(int engineMajor, string feature)
        {
            // Major 2 and feature "Routing" give "Routing/V2".
            return $"{feature}/V{engineMajor}";
        }

        private AssemblyName GetAdapterName(int engineMajor)
        {
            // This is not one of the shared assemblies, so the context's Resolving handler looks
            // for a file such as BelviLix.AutoDesign.Engine.V1.Adapter.dll in the added folders.
            return new AssemblyName($"BelviLix.AutoDesign.Engine.V{engineMajor}.Adapter, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
        }

        private string GetEngineFolderName(int engineMajor)
        {
            return $"Engine.V{engineMajor}";
        }
    }
}

using Castle.Windsor;
using System.Reflection;
using System.Runtime.Loader;
using BelviLix.AutoDesign.Engine.Adapter.Services;

namespace BelviLix.AutoDesign.Engine.V1.Adapter.Module
{
    internal static class ModuleStatics
    {
        public static IWindsorContainer Container { get; set; }

        /// <summary>
        /// Null when the assembly was not loaded through an ExtensionAssemblyLoadContext.
        /// </summary>
        public static ExtensionAssemblyLoadContext AssemblyLoadContext =>
            System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(Assembly.GetExecutingAssembly()) as ExtensionAssemblyLoadContext;
    }
}

using Castle.Windsor;
using System.Reflection;
using BelviLix.AutoDesign.Engine.Adapter.Services;

namespace BelviLix.AutoDesign.Engine.V1.Adapter.Module
{
    internal static class ModuleStatics
    {
        public static IWindsorContainer Container { get; set; }

        /// <summary>
        /// The context 003's AdapterLoader loaded this adapter into; null when it was not an ExtensionAssemblyLoadContext.
        /// </summary>
        public static ExtensionAssemblyLoadContext AssemblyLoadContext =>
            System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(Assembly.GetExecutingAssembly()) as ExtensionAssemblyLoadContext;
    }
}

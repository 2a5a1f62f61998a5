using System;
using System.IO;
using System.Reflection;

namespace RenriRix.Resolvers
{
    /// <summary>
    /// Resolves the controller's own dependencies from the folder of this assembly when the host cannot find them.
    /// </summary>
    public static class AssemblyResolver
    {
        private static bool initialized;

        public static void InitAssemblyResolver()
        {
            if (initialized) return;
            initialized = true;
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                string dir = Path.GetDirectoryName(typeof(AssemblyResolver).Assembly.Location);
                string file = string.IsNullOrEmpty(dir) ? null : Path.Combine(dir, new AssemblyName(args.Name).Name + ".dll");
                return file != null && File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
        }
    }

    /// <summary>
    /// Resolves type names (e.g. of serialized data) against the loaded assemblies.
    /// </summary>
    public static class TypeResolver
    {
        private static bool initialized;

        public static void InitTypeResolver()
        {
            if (initialized) return;
            initialized = true;
            AppDomain.CurrentDomain.TypeResolve += (sender, args) =>
            {
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    var t = asm.GetType(args.Name, false);
                    if (t != null) return asm;
                }
                return null;
            };
        }
    }
}

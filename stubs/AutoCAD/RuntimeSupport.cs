// Part of the AutoCAD stand-in: lets plug-ins built for Windows run on this machine (System.Drawing over libgdiplus).
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

namespace AutoCADStandIn
{
    public static class Runtime
    {
        private static bool installed;

        /// <summary>
        /// Installs the resolver once: System.Drawing.Common comes from the unix/ folder beside the running program.
        /// </summary>
        public static void Install()
        {
            if (installed) return;
            installed = true;
            AppContext.SetSwitch("System.Drawing.EnableUnixSupport", true);
            var baseDir = AppContext.BaseDirectory;
            AssemblyLoadContext.Default.Resolving += (context, name) =>
            {
                var path = Path.Combine(baseDir, "unix", name.Name + ".dll");
                return !OperatingSystem.IsWindows() && File.Exists(path) ? context.LoadFromAssemblyPath(path) : null;
            };
        }
    }
}

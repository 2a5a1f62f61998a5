// Part of the AutoCAD stand-in: lets plug-ins built for Windows run on this machine. They are loaded into their own
// context, which takes System.Drawing.Common's Unix build (over libgdiplus) from unix/ and the stand-ins of
// Windows-only parts (the registry, WPF) from winstandins/ beside the running program; the AutoCAD stand-in itself is
// shared. WPF's message boxes, file dialogs and windows are answered from the host's script.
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
        /// Installs the resolver once for the default context: System.Drawing.Common from unix/.
        /// </summary>
        public static void Install()
        {
            if (installed) return;
            installed = true;
            AppContext.SetSwitch("System.Drawing.EnableUnixSupport", true);
            // Message boxes, file dialogs and windows of the WPF stand-in ask the host; the script answers.
            AppContext.SetData("StandIn.Prompt", new Func<string, string>(prompt =>
            {
                var answer = Host.NextAnswer();
                Host.Write(prompt + " " + (answer ?? "") + "\n");
                return answer;
            }));
            AssemblyLoadContext.Default.Resolving += (context, name) =>
            {
                var path = StandInPath(name.Name);
                return path != null ? context.LoadFromAssemblyPath(path) : null;
            };
        }

        /// <summary>
        /// The stand-in file for the assembly on this machine, or null.
        /// </summary>
        internal static string StandInPath(string assemblyName)
        {
            if (OperatingSystem.IsWindows()) return null;
            foreach (var folder in new[] { "winstandins", "unix" })
            {
                var path = Path.Combine(AppContext.BaseDirectory, folder, assemblyName + ".dll");
                if (File.Exists(path)) return path;
            }
            return null;
        }

        /// <summary>
        /// Context of the plug-ins loaded from one folder.
        /// </summary>
        public static AssemblyLoadContext PluginContext(string pluginPath) => new PluginLoadContext(Path.GetDirectoryName(Path.GetFullPath(pluginPath)));

        private class PluginLoadContext : AssemblyLoadContext
        {
            private readonly string folder;

            public PluginLoadContext(string folder) : base("AutoCAD plug-ins " + folder) { this.folder = folder; }

            protected override Assembly Load(AssemblyName name)
            {
                // The AutoCAD stand-in is the host's: plug-ins and host share its types.
                if (name.Name == typeof(Host).Assembly.GetName().Name) return null;
                var standIn = StandInPath(name.Name);
                if (standIn != null) return LoadFromAssemblyPath(standIn);
                var local = Path.Combine(folder, name.Name + ".dll");
                return File.Exists(local) ? LoadFromAssemblyPath(local) : null;
            }
        }
    }
}

// Part of the AutoCAD stand-in: lets plug-ins built for Windows run on this machine. They are loaded into their own
// context, which takes, from folders beside the running program, System.Drawing.Common's Unix build (over libgdiplus)
// from unix/, System.Resources.Extensions from windesktop/ and the registry stand-in from winstandins/. The WPF
// stand-ins are the program's own WindowsBase/PresentationCore/PresentationFramework; they and the AutoCAD stand-in
// are shared with the host. WPF's message boxes, file dialogs and windows are answered from the host's script.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

namespace AutoCADStandIn
{
    public static class Runtime
    {
        private static bool installed;

        /// <summary>
        /// Installs the resolver once for the default context: the files of unix/, windesktop/ and winstandins/ (for what the
        /// framework lacks here), then the plug-in folders; and the prompt through which WPF dialogs ask the script.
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
                if (path != null) return context.LoadFromAssemblyPath(path);
                // What the framework resolves for a plug-in (e.g. a resource reader its resources name) comes from the
                // plug-in's folder, as after NETLOAD.
                foreach (var plugins in contexts)
                {
                    if (File.Exists(Path.Combine(plugins.Folder, name.Name + ".dll")))
                        return plugins.LoadFromAssemblyName(name);
                }
                return null;
            };
        }

        private static readonly System.Collections.Generic.List<PluginLoadContext> contexts = new System.Collections.Generic.List<PluginLoadContext>();

        /// <summary>
        /// The stand-in file for the assembly on this machine, or null.
        /// </summary>
        internal static string StandInPath(string assemblyName)
        {
            if (OperatingSystem.IsWindows()) return null;
            foreach (var folder in new[] { "winstandins", "unix", "windesktop" })
            {
                var path = Path.Combine(AppContext.BaseDirectory, folder, assemblyName + ".dll");
                if (File.Exists(path)) return path;
            }
            return null;
        }

        /// <summary>
        /// Where the default context takes the assembly from (framework or program folder), or null.
        /// </summary>
        private static string TrustedPath(string assemblyName) =>
            ((AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES") as string) ?? "").Split(Path.PathSeparator)
                .FirstOrDefault(p => Path.GetFileNameWithoutExtension(p) == assemblyName);

        /// <summary>
        /// Context of the plug-ins loaded from one folder.
        /// </summary>
        public static AssemblyLoadContext PluginContext(string pluginPath)
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(pluginPath));
            var context = contexts.Find(c => c.Folder == folder);
            if (context == null)
            {
                context = new PluginLoadContext(folder);
                contexts.Add(context);
            }
            return context;
        }

        private class PluginLoadContext : AssemblyLoadContext
        {
            public PluginLoadContext(string folder) : base("AutoCAD plug-ins " + folder) { Folder = folder; }

            public string Folder { get; }

            protected override Assembly Load(AssemblyName name)
            {
                // The AutoCAD stand-in is the host's: plug-ins and host share its types.
                if (name.Name == typeof(Host).Assembly.GetName().Name) return null;
                // The program's own copies (the WPF stand-ins) are shared from the default context.
                if (TrustedPath(name.Name)?.StartsWith(AppContext.BaseDirectory, StringComparison.Ordinal) == true) return null;
                var standIn = StandInPath(name.Name);
                if (standIn != null)
                {
                    // A part the framework has (the registry) is replaced in this context only. Parts it lacks here
                    // (System.Drawing, the resource reader) are loaded once, in the default context, so the framework,
                    // host and plug-ins share their types.
                    return TrustedPath(name.Name) != null ? LoadFromAssemblyPath(standIn) : Default.LoadFromAssemblyName(name);
                }
                var local = Path.Combine(Folder, name.Name + ".dll");
                return File.Exists(local) ? LoadFromAssemblyPath(local) : null;
            }
        }
    }
}

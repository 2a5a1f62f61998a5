// Stand-in for AutoCAD's command processor (AutoCAD cannot be had): command registry filled from [CommandMethod],
// the script that answers prompts, and the transcript of what the drawing and command line received.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;

namespace AutoCADStandIn
{
    /// <summary>
    /// The host's side of the stand-in: commands, answers and output. A host program or test drives it.
    /// </summary>
    public static class Host
    {
        private static readonly Dictionary<string, Action> commands = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<Type, object> commandObjects = new Dictionary<Type, object>();
        private static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();
        private static readonly LinkedList<string> answers = new LinkedList<string>();
        private static readonly Queue<string> pending = new Queue<string>();

        /// <summary>
        /// Everything written to the command line and recorded by the stand-in, in order.
        /// </summary>
        public static List<string> Transcript { get; } = new List<string>();
        public static TextWriter Out { get; set; } = Console.Out;
        public static IEnumerable<string> CommandNames { get { ScanLoadedAssemblies(); return commands.Keys.OrderBy(k => k); } }

        /// <summary>
        /// Opens the first drawing, as AutoCAD does on start.
        /// </summary>
        public static Document Start()
        {
            var dm = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager;
            return dm.MdiActiveDocument ?? dm.Add("Drawing1.dwg");
        }

        public static void Write(string text)
        {
            Transcript.Add(text);
            Out?.Write(text);
        }

        public static void Record(string line) => Write(line + "\n");

        public static void AddAnswers(IEnumerable<string> lines)
        {
            foreach (var l in lines) answers.AddLast(l);
        }

        public static void AddScript(string file) =>
            AddAnswers(File.ReadAllLines(file).Where(l => !l.StartsWith("#")).Select(l => l.TrimEnd('\r')));

        /// <summary>
        /// Next prompt answer, or null when the script has run out.
        /// </summary>
        public static string NextAnswer()
        {
            if (answers.Count == 0) return null;
            var a = answers.First.Value;
            answers.RemoveFirst();
            return a;
        }

        public static void ClearAnswers() => answers.Clear();

        public static void Register(string name, Action action) => commands[name] = action;

        /// <summary>
        /// Extension applications initialized so far, in order.
        /// </summary>
        public static List<IExtensionApplication> Applications { get; } = new List<IExtensionApplication>();

        /// <summary>
        /// Loads a plug-in like NETLOAD: the classes named by [assembly: ExtensionApplication], else every public class
        /// that implements IExtensionApplication, are created and initialized; its commands are registered, also when
        /// an Initialize fails (that is reported).
        /// </summary>
        public static Assembly LoadPlugin(string path)
        {
            Runtime.Install();
            var assembly = Runtime.PluginContext(path).LoadFromAssemblyPath(Path.GetFullPath(path));
            var types = assembly.GetCustomAttributes<ExtensionApplicationAttribute>().Select(a => a.Type).ToList();
            if (types.Count == 0)
                types = assembly.GetExportedTypes().Where(t => !t.IsAbstract && typeof(IExtensionApplication).IsAssignableFrom(t)).ToList();
            foreach (var type in types)
            {
                var app = (IExtensionApplication)Activator.CreateInstance(type);
                Record("Initializing " + type.FullName);
                Applications.Add(app);
                // As NETLOAD does, a failing Initialize is reported and the assembly's commands are still registered.
                try
                {
                    app.Initialize();
                }
                catch (System.Exception e)
                {
                    Record($"Initialize failed: {e}");
                }
            }
            RegisterAssembly(assembly);
            return assembly;
        }

        /// <summary>
        /// Terminates the extension applications in reverse order.
        /// </summary>
        public static void TerminateAll()
        {
            for (int i = Applications.Count - 1; i >= 0; i--)
                Applications[i].Terminate();
            Applications.Clear();
        }

        /// <summary>
        /// Registers every [CommandMethod] of the assembly. A static method is called directly; for an instance method
        /// one object of its class is created on first use and kept, as AutoCAD does per document.
        /// </summary>
        public static void RegisterAssembly(Assembly assembly)
        {
            if (!scanned.Add(assembly)) return;
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            foreach (var type in types)
            {
                MethodInfo[] methods;
                try { methods = type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly); }
                catch (System.Exception) { continue; }
                foreach (var m in methods)
                {
                    IEnumerable<CommandMethodAttribute> attrs;
                    try { attrs = m.GetCustomAttributes<CommandMethodAttribute>(); }
                    catch (System.Exception) { continue; }
                    foreach (var a in attrs)
                    {
                        var method = m;
                        commands[a.GlobalName] = () =>
                        {
                            object target = null;
                            if (!method.IsStatic && !commandObjects.TryGetValue(method.DeclaringType, out target))
                            {
                                target = Activator.CreateInstance(method.DeclaringType);
                                commandObjects[method.DeclaringType] = target;
                            }
                            method.Invoke(target, null);
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Registers the commands of every loaded assembly that uses this API (AutoCAD does this as assemblies load).
        /// </summary>
        public static void ScanLoadedAssemblies()
        {
            var me = typeof(Host).Assembly.GetName().Name;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm == typeof(Host).Assembly || asm.IsDynamic) continue;
                if (asm.GetReferencedAssemblies().Any(r => r.Name == me)) RegisterAssembly(asm);
            }
        }

        /// <summary>
        /// Runs a command as typed on the command line, then any command lines it queued. Returns false for an
        /// unknown command. An exception from the command is reported the way AutoCAD reports it and rethrown.
        /// </summary>
        public static bool Run(string name)
        {
            ScanLoadedAssemblies();
            name = name.Trim().TrimStart('_', '.').TrimStart('_');
            if (!commands.TryGetValue(name, out var action))
            {
                Record($"Unknown command \"{name.ToUpperInvariant()}\".");
                return false;
            }
            var doc = Start();
            Record("Command: " + name.ToUpperInvariant());
            doc.CommandInProgress = name.ToUpperInvariant();
            try
            {
                action();
            }
            catch (TargetInvocationException e)
            {
                Record($"Unhandled exception in {name.ToUpperInvariant()}: {e.InnerException}");
                throw e.InnerException ?? e;
            }
            finally
            {
                doc.CommandInProgress = "";
            }
            while (pending.Count > 0)
            {
                foreach (var line in pending.Dequeue().Split(new[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
                    Run(line);
            }
            return true;
        }

        internal static void Queue(string commandLine) => pending.Enqueue(commandLine);

        internal static void RunWithAnswers(string name, IEnumerable<string> commandAnswers)
        {
            var list = commandAnswers.ToList();
            for (int i = list.Count - 1; i >= 0; i--) answers.AddFirst(list[i]);
            Run(name);
        }

        /// <summary>
        /// Raises the application's Idle event, as AutoCAD does when the command line waits.
        /// </summary>
        public static void Idle() => Autodesk.AutoCAD.ApplicationServices.Core.Application.RaiseIdle();

        /// <summary>
        /// Closes the active drawing (raising DocumentDestroyed) and announces quitting.
        /// </summary>
        public static void Quit()
        {
            Autodesk.AutoCAD.ApplicationServices.Core.Application.RaiseQuitWillStart();
            var dm = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager;
            foreach (var d in dm.ToList()) dm.Close(d);
        }
    }
}

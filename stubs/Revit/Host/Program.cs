// Stand-in for Revit's start-up (Revit cannot be had): loads one add-in as an .addin manifest names it (assembly and
// external application class), calls OnStartup, prints the ribbon it built, clicks the buttons named on the command
// line (the button's assembly and class, IExternalCommand.Execute), runs the external commands named by class (as an
// add-in manifest of type Command does) and calls OnShutdown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitStandIn
{
    public static class Program
    {
        public static TextWriter Out { get; set; } = Console.Out;

        /// <summary>
        /// RevitHost &lt;add-in assembly&gt; &lt;external application class&gt; [button name | external command class ...]
        /// Exit code 0 when the add-in started and every button's command succeeded, else 1.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Out.WriteLine("usage: RevitHost <add-in assembly> <external application class> [button name | external command class ...]");
                return 2;
            }
            InstallStandIns();
            try
            {
                return Run(args);
            }
            finally
            {
                if (!OperatingSystem.IsWindows())
                    AppContext.SetData("StandIn.Prompt", previousPrompt);
            }
        }

        private static int Run(string[] args)
        {
            var session = new Autodesk.Revit.ApplicationServices.Application();
            var uiApp = new UIControlledApplication(session);
            // What the add-in loads by name while it runs (e.g. the reader of its resources) comes from its context.
            using var reflection = AssemblyLoadContext.GetLoadContext(LoadAddIn(args[0])).EnterContextualReflection();
            IExternalApplication addIn;
            try
            {
                var assembly = LoadAddIn(args[0]);
                addIn = (IExternalApplication)Activator.CreateInstance(assembly.GetType(args[1], true));
            }
            catch (Exception e)
            {
                Report("Failed to initialize the add-in " + args[1], e);
                return 1;
            }

            var started = addIn.OnStartup(uiApp);
            Out.WriteLine($"OnStartup: {started}");
            foreach (var tabPanel in uiApp.AllPanels)
            {
                Out.WriteLine($"Tab {tabPanel.Key}, panel \"{tabPanel.Value.Name}\"");
                foreach (var item in tabPanel.Value.GetItems())
                {
                    var button = item as PushButton;
                    Out.WriteLine($"  {item.GetType().Name} {item.Name} \"{(item as RibbonButton)?.ItemText}\" -> {button?.ClassName}" +
                                  $" ({Path.GetFileName(button?.AssemblyName)}); tooltip \"{item.ToolTip}\"");
                }
            }

            var exit = started == Result.Succeeded ? 0 : 1;
            foreach (var name in args.Skip(2))
            {
                var button = uiApp.AllPanels.SelectMany(p => p.Value.GetItems())
                    .SelectMany(i => i is SplitButton s ? s.GetItems().Cast<RibbonItem>() : new[] { i })
                    .OfType<PushButton>().FirstOrDefault(b => b.Name == name);
                if (button == null && LoadAddIn(args[0]).GetType(name) is Type commandType && typeof(IExternalCommand).IsAssignableFrom(commandType))
                {
                    Out.WriteLine($"External command {name}");
                    if (Run(commandType, session) != Result.Succeeded)
                        exit = 1;
                    continue;
                }
                if (button == null)
                {
                    Out.WriteLine($"No button named {name}.");
                    exit = 1;
                    continue;
                }
                Out.WriteLine($"Click {name}");
                if (Click(button, session) != Result.Succeeded)
                    exit = 1;
            }

            Out.WriteLine($"OnShutdown: {addIn.OnShutdown(uiApp)}");
            return exit;
        }

        /// <summary>
        /// Runs the button's command as Revit does: a new object of its class for every click.
        /// </summary>
        public static Result Click(PushButton button, Autodesk.Revit.ApplicationServices.Application session)
        {
            Type type;
            try
            {
                type = LoadAddIn(button.AssemblyName).GetType(button.ClassName, true);
            }
            catch (Exception e)
            {
                Report("The command " + button.ClassName + " failed", e);
                return Result.Failed;
            }
            return Run(type, session);
        }

        private static Result Run(Type type, Autodesk.Revit.ApplicationServices.Application session)
        {
            string message = string.Empty;
            var elements = new ElementSet();
            Result result;
            try
            {
                var command = (IExternalCommand)Activator.CreateInstance(type);
                result = command.Execute(new ExternalCommandData(new UIApplication(session)), ref message, elements);
            }
            catch (Exception e)
            {
                Report("The command " + type.FullName + " failed", e);
                return Result.Failed;
            }
            Out.WriteLine($"Execute: {result}{(string.IsNullOrEmpty(message) ? "" : " - " + message)}");
            return result;
        }

        private static readonly Dictionary<string, AssemblyLoadContext> contexts = new Dictionary<string, AssemblyLoadContext>();

        /// <summary>
        /// On Windows an add-in loads as in Revit. Elsewhere it loads into a context of its folder; the stand-ins of
        /// Windows-only parts (winstandins/: registry, WPF) and System.Drawing's Unix build (unix/) beside this program
        /// come from the host's context, as does the Revit API stand-in.
        /// </summary>
        private static Assembly LoadAddIn(string path)
        {
            path = Path.GetFullPath(path);
            if (OperatingSystem.IsWindows())
                return Assembly.LoadFrom(path);
            var folder = Path.GetDirectoryName(path);
            if (!contexts.TryGetValue(folder, out var context))
                contexts[folder] = context = new AddInLoadContext(folder);
            return context.Assemblies.FirstOrDefault(a => string.Equals(a.Location, path, StringComparison.Ordinal)) ?? context.LoadFromAssemblyPath(path);
        }

        private static object previousPrompt;

        private static void InstallStandIns()
        {
            if (OperatingSystem.IsWindows()) return;
            AppContext.SetSwitch("System.Drawing.EnableUnixSupport", true);
            // System.Drawing's Unix build is one for host and add-ins: the runtime's own System.Drawing forwards to it.
            AssemblyLoadContext.Default.Resolving += (context, name) =>
            {
                var path = Path.Combine(AppContext.BaseDirectory, "unix", name.Name + ".dll");
                return File.Exists(path) ? context.LoadFromAssemblyPath(path) : null;
            };
            // Message boxes and windows of the WPF stand-in are not shown: they are printed and get no answer. (A host
            // that runs this one in its process gets its own prompt back when Main ends.)
            previousPrompt = AppContext.GetData("StandIn.Prompt");
            AppContext.SetData("StandIn.Prompt", new Func<string, string>(prompt =>
            {
                Out.WriteLine(prompt);
                return null;
            }));
        }

        private static readonly HashSet<string> DesktopParts = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "System.Resources.Extensions" };

        private class AddInLoadContext : AssemblyLoadContext
        {
            private readonly string folder;

            public AddInLoadContext(string folder) : base("Revit add-ins " + folder) { this.folder = folder; }

            protected override Assembly Load(AssemblyName name)
            {
                // The Revit API and System.Drawing are the host's: add-ins and host share their types. The stand-ins of
                // the registry and WPF, and the parts of the desktop runtime this host carries for add-ins (the reader
                // that builds their bitmap resources), load with the add-in, beside the runtime's own facades.
                if (name.Name == typeof(UIControlledApplication).Assembly.GetName().Name) return null;
                var standIn = Path.Combine(AppContext.BaseDirectory, "winstandins", name.Name + ".dll");
                if (File.Exists(standIn)) return LoadFromAssemblyPath(standIn);
                var local = Path.Combine(folder, name.Name + ".dll");
                if (File.Exists(local)) return LoadFromAssemblyPath(local);
                var carried = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                return DesktopParts.Contains(name.Name) && File.Exists(carried) ? LoadFromAssemblyPath(carried) : null;
            }
        }

        private static void Report(string what, Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Out.WriteLine($"{what}: {e.GetType().FullName}: {e.Message}");
        }
    }
}

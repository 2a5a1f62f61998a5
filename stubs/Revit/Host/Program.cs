// Stand-in for Revit's start-up (Revit cannot be had): loads one add-in as an .addin manifest names it (assembly and
// external application class), calls OnStartup, prints the ribbon it built, clicks the buttons named on the command
// line (the button's assembly and class, IExternalCommand.Execute) and calls OnShutdown.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitStandIn
{
    public static class Program
    {
        public static TextWriter Out { get; set; } = Console.Out;

        /// <summary>
        /// RevitHost &lt;add-in assembly&gt; &lt;external application class&gt; [button name ...]
        /// Exit code 0 when the add-in started and every button's command succeeded, else 1.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Out.WriteLine("usage: RevitHost <add-in assembly> <external application class> [button name ...]");
                return 2;
            }

            var session = new Autodesk.Revit.ApplicationServices.Application();
            var uiApp = new UIControlledApplication(session);
            IExternalApplication addIn;
            try
            {
                var assembly = Assembly.LoadFrom(Path.GetFullPath(args[0]));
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
            string message = string.Empty;
            var elements = new ElementSet();
            Result result;
            try
            {
                var type = Assembly.LoadFrom(button.AssemblyName).GetType(button.ClassName, true);
                var command = (IExternalCommand)Activator.CreateInstance(type);
                result = command.Execute(new ExternalCommandData(new UIApplication(session)), ref message, elements);
            }
            catch (Exception e)
            {
                Report("The command " + button.ClassName + " failed", e);
                return Result.Failed;
            }
            Out.WriteLine($"Execute: {result}{(string.IsNullOrEmpty(message) ? "" : " - " + message)}");
            return result;
        }

        private static void Report(string what, Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Out.WriteLine($"{what}: {e.GetType().FullName}: {e.Message}");
        }
    }
}

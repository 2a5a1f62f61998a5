// Stand-in host for AutoCAD (cannot be had): does AutoCAD's part for one plug-in and no more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;

namespace AutoCADHost
{
    /// <summary>
    /// AutoCADHost PLUGIN.dll [--script FILE] [COMMAND ...]
    /// Loads the plug-in, creates its IExtensionApplication and calls Initialize, runs the commands in order (their
    /// prompts answered from the script, one answer a line), prints the ribbon and the drawing, closes the drawing and
    /// calls Terminate.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: AutoCADHost PLUGIN.dll [--script FILE] [COMMAND ...]");
                return 2;
            }
            AutoCADStandIn.Runtime.Install();

            var commands = new List<string>();
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--script" && i + 1 < args.Length) AutoCADStandIn.Host.AddScript(args[++i]);
                else commands.Add(args[i]);
            }

            var doc = AutoCADStandIn.Host.Start();
            ComponentManager.CreateRibbon();
            int failures = 0;

            AutoCADStandIn.Host.LoadPlugin(args[0]);
            Console.WriteLine($"Commands: {string.Join(" ", AutoCADStandIn.Host.CommandNames)}");
            AutoCADStandIn.Host.Idle();

            foreach (var command in commands)
            {
                try
                {
                    if (!AutoCADStandIn.Host.Run(command)) failures++;
                }
                catch (System.Exception e)
                {
                    Console.WriteLine($"Command {command} failed: {e.GetType().Name}: {e.Message}");
                    failures++;
                }
            }

            Console.WriteLine();
            Console.WriteLine("=== Ribbon ===");
            Console.Write(ComponentManager.Dump());
            Console.WriteLine("=== Drawing " + doc.Name + " ===");
            foreach (var obj in doc.Database.Objects.Where(o => o is Entity || o is Xrecord))
                Console.WriteLine($"  [{obj.Handle}] {obj.Describe()}{(obj.XData == null ? "" : " xdata=" + obj.XData)}");

            AutoCADStandIn.Host.Quit();
            AutoCADStandIn.Host.TerminateAll();
            Console.WriteLine("Terminated.");
            return failures == 0 ? 0 : 1;
        }
    }
}

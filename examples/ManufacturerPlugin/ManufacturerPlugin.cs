/*
 * Registers this class with AutoCAD as the assembly's extension application. On load it creates
 * and initializes one piping application and one provision application under a shared name, then
 * builds a ribbon of five commands. On unload it terminates both applications. The command methods
 * are static and call into the applications held in the static fields, so they work only after
 * Initialize has set those fields.
 */
using System.Drawing;
using Autodesk.AutoCAD.Runtime;
using BelviLix.Plugins.CAD.Piping;
using BelviLix.Plugins.CAD.Provision;
using BelviLix.Plugins.CAD.Ribbon;

[assembly: ExtensionApplication(typeof(ManufacturerPlugin.ManufacturerPlugin))]

namespace ManufacturerPlugin
{
    /// <summary>
    /// The shortest manufacturer plug-in: the piping and provision applications under the plug-in's name, their
    /// commands, and a ribbon button for each command.
    /// </summary>
    public class ManufacturerPlugin : IExtensionApplication
    {
        private const string PluginName = "Example plug-in";
        /// <summary>
        /// Static so that the static command methods below can reach the instances that Initialize
        /// creates.
        /// </summary>
        private static PipingCADApplication piping;
        private static ProvisionCADApplication provision;

        public void Initialize()
        {
            piping = new PipingCADApplication(PluginName);
            provision = new ProvisionCADApplication(PluginName);
            // Each application is initialized only after both have been constructed with the same
            // name.
            piping.Initialize();
            provision.Initialize();

            // One blank 32 by 32 bitmap serves as every image of every button.
            var image = new Bitmap(32, 32);
            // The first argument of each RibbonCommand is the same name as one of the
            // CommandMethod attributes below, for example EXAMPLEPUMP and InsertPump.
            new RibbonApplication(new Ribbon
            {
                Commands =
                {
                    new RibbonCommand("EXAMPLEPUMP", "pump", "Insert pump", "Inserts a pump on the pipe picked.", "Inserts a pump.", image, image, image),
                    new RibbonCommand("EXAMPLEVIEWPUMP", "viewpump", "View pump", "Opens the web page of the pump picked.", "Opens a pump's web page.", image, image, image),
                    new RibbonCommand("EXAMPLEVALVE", "valve", "Insert valve", "Inserts a valve with its actuator.", "Inserts a valve.", image, image, image),
                    new RibbonCommand("EXAMPLEIMPORTVALVE", "importvalve", "Import valve", "Inserts the valve and actuator of a *.mvef file.", "Imports a valve.", image, image, image),
                    new RibbonCommand("EXAMPLESEALS", "seals", "Insert fire seals", "Puts fire seals on the provisions for voids.", "Inserts fire seals.", image, image, image)
                }
            }).CreateRibbon();
        }

        public void Terminate()
        {
            piping.Terminate();
            provision.Terminate();
        }

        [CommandMethod("EXAMPLEPUMP")]
        public static void InsertPump() => piping.CommandInsertPumpProduct();

        [CommandMethod("EXAMPLEVIEWPUMP")]
        public static void ViewPump() => piping.CommandViewPumpProduct("\nSelect the pump: ");

        [CommandMethod("EXAMPLEVALVE")]
        public static void InsertValve() => piping.CommandInsertValveAndActuatorProducts();

        [CommandMethod("EXAMPLEIMPORTVALVE")]
        public static void ImportValve() => piping.CommandImportValveAndActuatorProducts();

        [CommandMethod("EXAMPLESEALS")]
        public static void InsertSeals() => provision.CommandInsert();
    }
}

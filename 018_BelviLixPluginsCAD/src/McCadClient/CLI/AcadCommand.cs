using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace BelviLix.Plugins.McCadClient.CLI
{
    /// <summary>
    /// The add-on's command line commands, run in the active drawing.
    /// </summary>
    public static class AcadCommand
    {
        /// <summary>
        /// Installs connection sets on the radiators of the drawing that have none.
        /// </summary>
        public static void MagiInstallRadiator()
        {
            AcadApp.DocumentManager.MdiActiveDocument.Editor.Command("_MAGIINSTALLRADIATOR");
        }
    }
}

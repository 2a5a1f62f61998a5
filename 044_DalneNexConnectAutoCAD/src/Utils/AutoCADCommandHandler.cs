using System;
using System.Windows.Input;
using Autodesk.Windows;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace DalneNex.Connect.AutoCAD.Utils
{
    /// <summary>
    /// Runs a ribbon button's command: the button's CommandParameter is sent to AutoCAD's command line.
    /// </summary>
    public class AutoCADCommandHandler : ICommand
    {
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            var command = (parameter as RibbonCommandItem)?.CommandParameter as string ?? parameter as string;
            var document = AcadApp.DocumentManager.MdiActiveDocument;
            if (!string.IsNullOrEmpty(command) && document != null)
            {
                // The trailing space ends the command name as Enter would.
                document.SendStringToExecute(command + " ", true, false, true);
            }
        }
    }
}

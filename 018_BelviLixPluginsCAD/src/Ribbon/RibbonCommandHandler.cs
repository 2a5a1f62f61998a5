/*
 * Runs ribbon button presses: CanExecute accepts only a RibbonButton with a non-empty Name, and
 * Execute sends that button's CommandParameter to the active document's command line.
 */
using System.Windows.Input;
using Autodesk.Windows;

namespace BelviLix.Plugins.CAD.Ribbon
{
    public class RibbonCommandHandler : ICommand
    {
        public event System.EventHandler CanExecuteChanged
        {
            // The accessors are empty, so no listener is ever notified and availability is only
            // checked through CanExecute.
            add { }
            remove { }
        }

        public bool Echo { get; set; }

        public bool CanExecute(object parameter)
        {
            RibbonButton button = parameter as RibbonButton;

            if (button == null) return false;

            if (string.IsNullOrEmpty(button.Name)) return false;

            return true;
        }

        public void Execute(object parameter)
        {
            RibbonButton button = parameter as RibbonButton;

            if (button == null) return;

            // The trailing space ends the command string as Enter would; with no active document
            // nothing is sent.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument?.SendStringToExecute($"{button.CommandParameter} ", true, false, Echo);
        }
    }
}

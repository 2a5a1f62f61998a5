using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BelviLix.Plugins.GarnoNex
{
    /// <summary>
    /// Execute GarnoNex
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class ExecuteGarnoNex : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // A fresh instance rereads the interface language, so a change made after startup
            // takes effect on the next click.
            var garnoNex = new GarnoNexPluginForRevit();

            try
            {
                // CommandExecuteGarnoNex already catches and shows its own errors, so this
                // handler only sees failures outside its body.
                garnoNex.CommandExecuteGarnoNex();
            }
            catch (Exception ex)
            {
                message = ex.Message;
                garnoNex.ShowException(ex, GarnoNexPluginForRevit.ThisPluginName);
                return Result.Failed;
            }

            return Result.Succeeded;
        }
    }
}

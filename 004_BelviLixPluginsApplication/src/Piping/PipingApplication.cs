/*
 * Defines a base for piping plugins that runs user commands to insert pumps, insert or import
 * valves with actuators, and open a pump's product page. Each insert command follows the same
 * steps. The connection module builds a product, or returns null to stop. The shared static
 * PipingService inserts it into the model. A statistics entry is then recorded for each variant
 * code that comes back non-empty. Subclasses supply the project's piping systems, the product
 * hyperlinks and the connection module.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Diagnostics;
using BelviLix.Plugins.Common;
using BelviLix.Plugins.Statistics;
using BelviLix.Plugins.Models.Piping;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Services;
using BelviLix.Plugins.Application.Views;
using BelviLix.Plugins.Application.ConnectionModule;
using BelviLix.Plugins.Application.ViewModels;
using Action = BelviLix.Plugins.Statistics.Action;

namespace BelviLix.Plugins.Application.Piping
{
    public abstract class PipingApplication : BasePluginApplication
    {
        /// <summary>
        /// Static, so all instances of every subclass share one service; the commands call it
        /// without a null check, so it must be set before any command runs.
        /// </summary>
        protected static PipingService PipingService;

        /// <summary>
        /// The commands call this without a null check; its methods return null when the user gives
        /// no product, and each command then stops.
        /// </summary>
        protected PipingConnectionModule PipingConnModule;
        public abstract System.Collections.Generic.List<BelviLixProjectSystem> GetPipingSystems();
        public abstract string GetProductHyperlink(string id);


        public PipingApplication(string pluginName) : base(pluginName)
        {
        }

        /// <summary>
        /// Exceptions are caught and discarded here, so any failure ends the command without a
        /// message.
        /// </summary>
        public virtual void CommandInsertPumpProduct()
        {
            try
            {
                PlatformSettings settings = PlatformSettings;
                if(settings == null) return;
                PumpPipeworkData pipeworkData = PipingService.ReadPumpPipeData(GetPipingSystems());
                // The view model is built even when no pipework data was read, so the insert
                // operation below still runs, with null data and without the selection dialog.
                var vm = new PumpPipeworkSelectionViewModel(pipeworkData);

                if(pipeworkData != null)
                {
                    // Units are switched to the pump system's type before the dialog opens, so the
                    // dialog shows values in those units.
                    settings.SetSystemTypeSpecificUnits(pipeworkData.PumpSystemType);
                    PumpPipeworkSelectionView selectionView = new PumpPipeworkSelectionView(ref vm);

                    // ShowDialog returns a nullable bool, and only an explicit false cancels; any
                    // other result continues to the insert.
                    if(selectionView.ShowDialog() == false)
                    {
                        return;
                    }
                }

                Pump pump = PipingConnModule.StartInsertPumpOperation(vm);

                if(pump == null) return;
                // With no pipework data the variant's system id is set to null through the
                // null-conditional operator.
                pump.GetSelectedVariant().SystemUniqueId = pipeworkData?.SystemUniqueId;
                string variantCode = PipingService.InsertPump(pump);

                if(!string.IsNullOrEmpty(variantCode))
                {
                    AddStatistics(this, Action.Insert, pump.GetProductCodeAll(), variantCode, pump.StatisticsProductClass(), pump.StatisticsCustomClass());
                }
            }
            catch
            { }
        }

        public virtual void CommandInsertValveAndActuatorProducts(InsertProductsViewConfig config = null)
        {
            try
            {
                Valve valve = PipingConnModule.StartInsertValveAndActuatorOperation();
                if(valve == null) return;
                var variantCodes = PipingService.InsertValveAndActuator(valve, config);
                // Statistics are written once per non-empty code, so a call returning three codes
                // with one empty records two entries.
                foreach(var variantCode in variantCodes.Where(variantCode => !string.IsNullOrEmpty(variantCode)))
                {
                    AddStatistics(this, Action.Insert, valve.GetProductCodeAll(), variantCode, valve.StatisticsProductClass(), valve.StatisticsCustomClass());
                }
            }
            catch
            { }
        }

        public virtual void CommandImportValveAndActuatorProducts(InsertProductsViewConfig config = null)
        {
            try
            {
                var dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Filter = "MVEF files (*.mvef)|*.mvef|All files (*.*)|*.*";
                dlg.Title = CustomerData.MessageBoxCaption + " - Select Valve and Actuator file";
                // The import runs only when the user confirms the dialog with a file chosen;
                // otherwise the command does nothing.
                if(dlg.ShowDialog() == true && !String.IsNullOrEmpty(dlg.FileName))
                {
                    Valve valve = PipingConnModule.StartImportValveAndActuatorOperation(dlg.FileName);
                    if(valve == null) return;
                    var variantCodes = PipingService.InsertValveAndActuator(valve, config);
                    foreach(var variantCode in variantCodes.Where(variantCode => !string.IsNullOrEmpty(variantCode)))
                    {
                        AddStatistics(this, Action.Insert, valve.GetProductCodeAll(), variantCode, valve.StatisticsProductClass(), valve.StatisticsCustomClass());
                    }
                }
            }
            catch
            { }
        }

        public virtual void CommandViewPumpProduct(string userPrompt)
        {
            try
            {
                // An empty or null code means nothing was picked, and the command ends quietly.
                string editedPumpCode = PipingService.PumpSelection(userPrompt);

                if(!string.IsNullOrEmpty(editedPumpCode))
                {
                    var hyperlink = GetProductHyperlink(editedPumpCode);

                    if(!string.IsNullOrEmpty(hyperlink))
                    {
                        // UseShellExecute lets the operating system open the hyperlink with its
                        // default handler, such as a browser for a web address.
                        Process.Start(new ProcessStartInfo { FileName = hyperlink, UseShellExecute = true });
                    }
                    else
                    {
                        // This is thrown so that the catch below reports the missing hyperlink in
                        // the same error box as any other failure.
                        throw new Exception("Could not read product hyperlink.");
                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show("View product failed. " + ex.Message, CustomerData.MessageBoxCaption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }

    public abstract class PipingConnectionModule : BaseConnectionModule
    {
        /// <summary>
        /// Default for modules that do not support pumps: null makes CommandInsertPumpProduct stop
        /// before anything is inserted.
        /// </summary>
        public virtual Pump StartInsertPumpOperation(PumpPipeworkSelectionViewModel viewModel)
        {
            return null;
        }

        public virtual Valve StartInsertValveAndActuatorOperation()
        {
            return null;
        }

        public virtual Valve StartImportValveAndActuatorOperation(string filepath)
        {
            return null;
        }
    }
}

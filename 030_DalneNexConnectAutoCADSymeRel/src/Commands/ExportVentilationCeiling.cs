/*
 * Exports ventilation ceiling products chosen in the drawing through the product selection, as an
 * AutoCAD command. It has the same shape as the hood export. StartPreOperation initializes the
 * selection. StartOperation checks the add-in status, fetches the ventilation systems, then
 * prompts for ceiling products and exports them with a short string identifier.
 */
using Autodesk.AutoCAD.Runtime;
using BelviLix.Plugins;
using BelviLix.Plugins.CAD.ACAD;
using BelviLix.Plugins.MagiCOM;
using DalneNex.Connect.AutoCAD.Commands;
using DalneNex.Connect.AutoCAD.Utils;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.Enums;
using DalneNex.Connect.Common.Interfaces;
using DalneNex.Connect.Common.Models;

namespace DalneNex.Connect.AutoCAD.SymeRel.Commands {
    public class ExportVentilationCeiling : CommandBase, IConnectFeature {
        public static string CommandName => GetCommandName(typeof(ExportVentilationCeiling));
        public override string CommandsName => CommandName;
        protected override string AppName => MCCApp.AllSettings.AppName;
        /// <summary>
        /// Static and hidden with new, so this class keeps its own Info, shared by all of its
        /// instances.
        /// </summary>
        public static new ConnectFeatureInfo FeatureInfo;
        public override ConnectFeatureInfo Info { get => FeatureInfo; set => FeatureInfo = value; }

        public ExportVentilationCeiling() {
            string commandName = GetType().FullName;
            productSelection = new ProductSelection((ApplicationSettings)MCCApp.AllSettings, Info);
            InvokeOnFeatureCreated();
        }

        [CommandMethod("MCCSymeRelExportCeiling")]
        public override void Execute() {
            base.Execute();
        }

        public override bool StartPreOperation(params object[] parameters) {
            // A false initialization result is returned unchanged.
            return productSelection.Initialize();
        }

        public override bool StartOperation(params object[] parameters) {
            bool opResult = false;
            // Only when this check passes are the systems fetched and the export run; otherwise an
            // error message is shown and false is returned.
            if (MagiComUtils.GetMagiComUtilsInstance().IsBelviLixLoaded(20173206)) {
                var ventilationSystemsList = CADSystemsService.GetVentilationSystems();
                // The product type is given as the generic argument, so the same export routine
                // serves hoods and ceiling products.
                productSelection.ExportProduct<VentilationCeilingProduct>("Select ventilation ceiling products to export", "mcceiling");
                opResult = true;
            }
            else {
                ErrorUtils.ShowErrorMessage(Resources.BelviLixNotLoaded, ConnectErrorCode.BelviLixNotLoaded);
            }
            return opResult;
        }
    }
}

/*
 * Exports a kitchen hood chosen in the drawing through the product selection, as an AutoCAD
 * command. StartPreOperation only initializes the selection. StartOperation checks the add-in
 * status, then prompts for a hood and exports it, passing the prompt text and a short string
 * identifier. It returns true once that call has been made.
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
    public class ExportHood : CommandBase, IConnectFeature {
        public static string CommandName => GetCommandName(typeof(ExportHood));
        public override string CommandsName => CommandName;
        protected override string AppName => MCCApp.AllSettings.AppName;
        /// <summary>
        /// Static, so every instance of this class shares one Info value through the property
        /// below.
        /// </summary>
        public static new ConnectFeatureInfo FeatureInfo;
        public override ConnectFeatureInfo Info { get => FeatureInfo; set => FeatureInfo = value; }

        public ExportHood() {
            productSelection = new ProductSelection((ApplicationSettings)MCCApp.AllSettings, Info);
            InvokeOnFeatureCreated();
        }

        [CommandMethod("MCCETSExportHood")]
        public override void Execute() {
            base.Execute();
        }

        public override bool StartPreOperation(params object[] parameters) {
            // The initialization result is returned as is, so a failed initialization ends this
            // step with false.
            return productSelection.Initialize();
        }

        public override bool StartOperation(params object[] parameters) {
            bool opResult = false;
            // opResult becomes true as soon as the export call returns; the export call gives back
            // no result to use. On a failed check, an error message is shown instead and false is
            // returned.
            if (MagiComUtils.GetMagiComUtilsInstance().IsBelviLixLoaded(20173206)) {
                CADSystemsService.GetVentilationSystems();
                productSelection.ExportProduct<KitchenHood>("Select a hood to export", "mchood");
                opResult = true;
            }
            else {
                ErrorUtils.ShowErrorMessage(Resources.BelviLixNotLoaded, ConnectErrorCode.BelviLixNotLoaded);
            }
            return opResult;
        }
    }
}

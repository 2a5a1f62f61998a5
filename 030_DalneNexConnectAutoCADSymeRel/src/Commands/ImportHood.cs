/*
 * Imports a kitchen hood into the drawing as an AutoCAD command. StartOperation checks the add-in
 * status, then fetches the current ventilation systems and passes them to the product selection's
 * hood import. The command overrides no pre-operation step, and its post-operation step returns
 * true without doing any work.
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
    public class ImportHood : InsertCommandBase, IConnectFeature {
        public static string CommandName => GetCommandName(typeof(ImportHood));
        public override string CommandsName => CommandName;
        protected override string AppName => MCCApp.AllSettings.AppName;
        /// <summary>
        /// Static, so one Info value is shared by all instances of this class.
        /// </summary>
        public static new ConnectFeatureInfo FeatureInfo;
        public override ConnectFeatureInfo Info { get => FeatureInfo; set => FeatureInfo = value; }

        public ImportHood() {
            productSelection = new ProductSelection((ApplicationSettings)MCCApp.AllSettings, Info);
            InvokeOnFeatureCreated();
        }

        [CommandMethod("MCCETSImportHood")]
        public override void Execute() {
            base.Execute();
        }

        public override bool StartOperation(params object[] parameters) {
            bool opResult = false;
            // True is returned once the import call returns; a failed check shows an error message
            // and returns false.
            if (MagiComUtils.GetMagiComUtilsInstance().IsBelviLixLoaded(20173206)) {
                var ventilationSystemsList = CADSystemsService.GetVentilationSystems();
                productSelection.ImportHood(ventilationSystemsList);
                opResult = true;
            }
            else {
                ErrorUtils.ShowErrorMessage(Resources.BelviLixNotLoaded, ConnectErrorCode.BelviLixNotLoaded);
            }
            return opResult;
        }

        public override bool StartPostOperation(params object[] parameters) {
            // Always returns true; this command does no post-operation work.
            return true;
        }
    }
}

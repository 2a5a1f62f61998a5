/*
 * Imports ventilation ceiling products into the drawing as an AutoCAD command, in two steps.
 * StartOperation checks the add-in status and lets the user choose an import file, which yields a
 * list of ceiling products that is kept in a field. StartPostOperation then fetches the
 * ventilation systems and imports that list. The import's result becomes the command's result, so
 * the post step depends on the operation step having run first.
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
using System.Collections.Generic;

namespace DalneNex.Connect.AutoCAD.SymeRel.Commands {
    public class ImportVentilationCeiling : InsertCommandBase, IConnectFeature {
        /// <summary>
        /// Filled by StartOperation and consumed by StartPostOperation; it is null if
        /// StartOperation has not run or its check failed.
        /// </summary>
        private List<VentilationCeilingProduct> ceilingProducts;
        public static string CommandName => GetCommandName(typeof(ImportVentilationCeiling));
        public override string CommandsName => CommandName;
        protected override string AppName => MCCApp.AllSettings.AppName;
        public static new ConnectFeatureInfo FeatureInfo;
        public override ConnectFeatureInfo Info { get => FeatureInfo; set => FeatureInfo = value; }

        public ImportVentilationCeiling() {
            string commandName = GetType().FullName;
            productSelection = new ProductSelection((ApplicationSettings)MCCApp.AllSettings, Info);
            InvokeOnFeatureCreated();
        }

        [CommandMethod("MCCSymeRelImportCeiling")]
        public override void Execute() {
            base.Execute();
        }

        public override bool StartOperation(params object[] parameters) {
            bool opResult = false;
            if (MagiComUtils.GetMagiComUtilsInstance().IsBelviLixLoaded(20173206)) {
                // The list is only stored here; nothing is inserted until the post-operation step.
                ceilingProducts = productSelection.SelectVentilationCeilingImportFile();
                opResult = true;
            }
            else {
                ErrorUtils.ShowErrorMessage(Resources.BelviLixNotLoaded, ConnectErrorCode.BelviLixNotLoaded);
            }
            return opResult;
        }

        public override bool StartPostOperation(params object[] parameters) {
            // This step makes no add-in check of its own and uses ceilingProducts exactly as the
            // earlier step left it.
            var ventilationSystemsList = CADSystemsService.GetVentilationSystems();
            // The import's bool result is returned directly.
            bool opResult = productSelection.ImportVentilationCeilingProducts(ceilingProducts, ventilationSystemsList);
            return opResult;
        }
    }
}

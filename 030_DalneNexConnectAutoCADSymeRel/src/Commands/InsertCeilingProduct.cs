/*
 * Inserts ventilation ceiling products into the drawing as an AutoCAD command. Only the
 * post-operation step does real work: after the add-in check passes, it fetches the ventilation
 * systems and returns the result of inserting the ceiling products. The pre-operation override
 * just forwards to the base implementation.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using BelviLix.Plugins;
using BelviLix.Plugins.CAD.ACAD;
using BelviLix.Plugins.MagiCOM;
using BelviLix.Plugins.McCadClient;
using DalneNex.Connect.AutoCAD.Commands;
using DalneNex.Connect.AutoCAD.Utils;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.Enums;
using DalneNex.Connect.Common.Interfaces;
using DalneNex.Connect.Common.Models;

namespace DalneNex.Connect.AutoCAD.SymeRel.Commands {
    public class InsertCeilingProduct : InsertCommandBase, IConnectFeature {
        public static string CommandName => GetCommandName(typeof(InsertCeilingProduct));
        public override string CommandsName => CommandName;
        protected override string AppName => MCCApp.AllSettings.AppName;
        /// <summary>
        /// Static, so every instance of this class shares the one Info value exposed below.
        /// </summary>
        public static new ConnectFeatureInfo FeatureInfo;
        public override ConnectFeatureInfo Info { get => FeatureInfo; set => FeatureInfo = value; }

        public InsertCeilingProduct() {
            string commandName = GetType().FullName;
            productSelection = new ProductSelection((ApplicationSettings)MCCApp.AllSettings, Info);
            InvokeOnFeatureCreated();
        }

        [CommandMethod("MCCSymeRelCeilingProduct")]
        public override void Execute() {
            base.Execute();
        }

        public override bool StartPreOperation(params object[] parameters) {
            // Forwards unchanged, with the same parameters, and returns the base result.
            return base.StartPreOperation(parameters);
        }

        public override bool StartPostOperation(params object[] parameters) {
            bool opResult = false;
            // When this check fails, false is returned without an error message, unlike the import
            // and export commands.
            if (MagiComUtils.GetMagiComUtilsInstance().IsBelviLixLoaded(20173206)) {
                var ventilationSystemsList = CADSystemsService.GetVentilationSystems();
                // The insert call's result becomes the step's result.
                opResult = productSelection.InsertVentilationCeilingProducts(ventilationSystemsList);
            }
            return opResult;
        }
    }
}

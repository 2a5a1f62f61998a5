/*
 * Lets the user search products and insert a hood product into the drawing, as an AutoCAD command.
 * Only the post-operation step is overridden: after the add-in check passes, it fetches the
 * ventilation systems and returns the result of the product selection's hood insert. If the check
 * fails, false is returned without a message.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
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
    public class Search : InsertCommandBase, IConnectFeature {
        public static string CommandName => GetCommandName(typeof(Search));
        public override string CommandsName => CommandName;
        protected override string AppName => MCCApp.AllSettings.AppName;
        /// <summary>
        /// Static, so all instances of this class share one Info value through the property.
        /// </summary>
        public static new ConnectFeatureInfo FeatureInfo;
        public override ConnectFeatureInfo Info { get => FeatureInfo; set => FeatureInfo = value; }

        public Search() {
            productSelection = new ProductSelection((ApplicationSettings)MCCApp.AllSettings, Info);
            InvokeOnFeatureCreated();
        }

        [CommandMethod("MCCSymeRelSearchProducts")]
        public override void Execute() {
            base.Execute();
        }

        public override bool StartPostOperation(params object[] parameters) {
            bool opResult = false;
            // Nothing is fetched or inserted unless this check passes.
            if (MagiComUtils.GetMagiComUtilsInstance().IsBelviLixLoaded(20173206)) {
                var ventilationSystemsList = CADSystemsService.GetVentilationSystems();
                // The same hood insert MeasureAndInsert uses, here without any measurement
                // beforehand.
                opResult = productSelection.InsertHoodProduct(ventilationSystemsList);
            }
            return opResult;
        }
    }
}

/*
 * Measures an area for a ventilation ceiling group and then inserts ceiling products, as an
 * AutoCAD command. StartPreOperation initializes the product selection and measures only after a
 * successful initialization, so a false from either step is returned. StartPostOperation checks
 * the add-in status, fetches the ventilation systems and returns the result of inserting the
 * ceiling products. The measured area is held in the product selection between the two steps, so
 * the steps must run in that order.
 */
using Autodesk.AutoCAD.ApplicationServices;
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
using DalneNex.Connect.Common.Extensions;
using DalneNex.Connect.Common.Interfaces;
using DalneNex.Connect.Common.Models;
using DalneNex.Connect.Common.Views;
using static DalneNex.Connect.Common.Views.DeviceGroupMeasure;

namespace DalneNex.Connect.AutoCAD.SymeRel.Commands {
    public class MeasureAndInsertCeilingProduct : InsertCommandBase, IConnectFeature {
        public static string CommandName => GetCommandName(typeof(MeasureAndInsertCeilingProduct));
        public override string CommandsName => CommandName;
        protected override string AppName => MCCApp.AllSettings.AppName;
        /// <summary>
        /// Static and hidden with new, so this class keeps its own Info, shared by all of its
        /// instances.
        /// </summary>
        public static new ConnectFeatureInfo FeatureInfo;
        public override ConnectFeatureInfo Info { get => FeatureInfo; set => FeatureInfo = value; }

        public MeasureAndInsertCeilingProduct() {
            string commandName = GetType().FullName;
            productSelection = new ProductSelection((ApplicationSettings)MCCApp.AllSettings, Info);
            InvokeOnFeatureCreated();
        }

        [CommandMethod("MCCSymeRelMeasureCeilingProduct")]
        public override void Execute() {
            base.Execute();
        }

        public override bool StartPreOperation(params object[] parameters) {
            // When the flag is null, no availability check happens at all.
            if (Info.UseBelviLixDialogs != null) {
                if (Info.UseBelviLixDialogs.Value && !MCUtils.IsBelviLixLoaded(true)) {
                    // The error is only reported; initialization and measurement still go ahead.
                    ErrorUtils.ShowErrorMessage(Resources.BelviLixNotLoaded, ConnectErrorCode.BelviLixNotLoaded);
                }
            }
            bool opResult = productSelection.Initialize();
            if (opResult) {
                // Runs only when initialization returned true; its result replaces opResult.
                opResult = productSelection.MeasureDeviceGroupArea(DeviceGroupType.VentilationCeiling);
            }
            return opResult;
        }

        public override bool StartPostOperation(params object[] parameters) {
            bool opResult = false;
            // A failed check leaves opResult false and shows no message.
            if (MagiComUtils.GetMagiComUtilsInstance().IsBelviLixLoaded(20173206)) {
                var ventilationSystemsList = CADSystemsService.GetVentilationSystems();
                // This is the same insert routine InsertCeilingProduct uses; it differs only in
                // the measurement done beforehand.
                opResult = productSelection.InsertVentilationCeilingProducts(ventilationSystemsList);
            }
            return opResult;
        }
    }
}

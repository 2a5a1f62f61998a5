/*
 * Measures an area for a kitchen hood group and then inserts a hood product, as an AutoCAD
 * command. StartPreOperation initializes the product selection and runs the measurement only if
 * initialization succeeded, so either one failing returns false. StartPostOperation checks the
 * add-in status, fetches the ventilation systems and returns the result of inserting the hood. The
 * measurement is kept inside the product selection between the two steps, so the pre step must run
 * first.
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
    public class MeasureAndInsert : InsertCommandBase, IConnectFeature {
        public static string CommandName => GetCommandName(typeof(MeasureAndInsert));
        public override string CommandsName => CommandName;
        protected override string AppName => MCCApp.AllSettings.AppName;
        /// <summary>
        /// Static, so one Info value is shared by every instance of this class.
        /// </summary>
        public static new ConnectFeatureInfo FeatureInfo;
        public override ConnectFeatureInfo Info { get => FeatureInfo; set => FeatureInfo = value; }

        public MeasureAndInsert() {
            productSelection = new ProductSelection((ApplicationSettings)MCCApp.AllSettings, Info);
            InvokeOnFeatureCreated();
        }

        [CommandMethod("MCCETSMeasureHood")]
        public override void Execute() {
            base.Execute();
        }

        public override bool StartPreOperation(params object[] parameters) {
            // The flag is nullable; when it is unset, the check is skipped.
            if (Info.UseBelviLixDialogs != null) {
                if (Info.UseBelviLixDialogs.Value && !MCUtils.IsBelviLixLoaded(true)) {
                    // Only a message is shown here; execution still continues to initialization.
                    ErrorUtils.ShowErrorMessage(Resources.BelviLixNotLoaded, ConnectErrorCode.BelviLixNotLoaded);
                }
            }
            bool opResult = productSelection.Initialize();
            if (opResult) {
                // The device group type decides what is measured; the ceiling command uses the
                // same call with VentilationCeiling.
                opResult = productSelection.MeasureDeviceGroupArea(DeviceGroupType.KitchenHood);
            }
            return opResult;
        }

        public override bool StartPostOperation(params object[] parameters) {
            bool opResult = false;
            // When this check fails, false is returned and no message is shown.
            if (MagiComUtils.GetMagiComUtilsInstance().IsBelviLixLoaded(20173206)) {
                var ventilationSystemsList = CADSystemsService.GetVentilationSystems();
                opResult = productSelection.InsertHoodProduct(ventilationSystemsList);
            }
            return opResult;
        }
    }
}

/*
 * Lets the user pick an existing kitchen hood in the drawing and edit it, as an AutoCAD command.
 * StartPreOperation initializes the product selection, prompts for the hood and keeps it in a
 * field. StartPostOperation passes that same hood, with the current ventilation systems, back to
 * the product selection to finish the edit. Each step reports success through its bool result, and
 * the post step depends on the field the pre step filled.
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
    public class EditHood : InsertCommandBase, IConnectFeature {
        /// <summary>
        /// Set by StartPreOperation and read by StartPostOperation; it stays null when the prompt
        /// returns no hood.
        /// </summary>
        public KitchenHood originalSelectedHood;
        public static string CommandName => GetCommandName(typeof(EditHood));
        public override string CommandsName => CommandName;
        protected override string AppName => MCCApp.AllSettings.AppName;
        /// <summary>
        /// FeatureInfo is static, so Info reads and writes one value shared by every instance of
        /// this class. The constructor passes whatever it holds at that moment, which is null until
        /// something assigns it.
        /// </summary>
        public static new ConnectFeatureInfo FeatureInfo;
        public override ConnectFeatureInfo Info { get => FeatureInfo; set => FeatureInfo = value; }

        public EditHood() {
            productSelection = new ProductSelection((ApplicationSettings)MCCApp.AllSettings, Info);
            InvokeOnFeatureCreated();
        }

        [CommandMethod("MCCETSEditHood")]
        public override void Execute() {
            base.Execute();
        }

        public override bool StartPreOperation(params object[] parameters) {
            // The message appears only when the flag is set and true; in every case the method
            // goes on to initialize the selection.
            if (Info.UseBelviLixDialogs != null) {
                if (Info.UseBelviLixDialogs.Value && !MCUtils.IsBelviLixLoaded(true)) {
                    ErrorUtils.ShowErrorMessage(Resources.BelviLixNotLoaded, ConnectErrorCode.BelviLixNotLoaded);
                }
            }
            var baseInitResult = productSelection.Initialize();
            if (baseInitResult) {
                originalSelectedHood = productSelection.PreEditHood("Select a hood to edit");
                // An empty or cancelled pick turns a successful initialization into a false
                // result.
                if (originalSelectedHood == null) {
                    baseInitResult = false;
                }
            }
            return baseInitResult;
        }

        public override bool StartPostOperation(params object[] parameters) {
            bool opResult = false;
            // When this check fails, the message is shown and false is returned without editing
            // anything.
            if (MagiComUtils.GetMagiComUtilsInstance().IsBelviLixLoaded(20173206)) {
                var ventilationSystemsList = CADSystemsService.GetVentilationSystems();
                productSelection.PostEditHood(originalSelectedHood, ventilationSystemsList);
                opResult = true;
            }
            else {
                ErrorUtils.ShowErrorMessage(Resources.BelviLixNotLoaded, ConnectErrorCode.BelviLixNotLoaded);
            }
            return opResult;
        }
    }
}

/*
 * Registers the MCCALINS AutoCAD command, which prepares a product selection from the project's
 * heating systems and, once the base class has inserted products, installs radiator connection
 * sets. The constructor builds a ProductSelection from the app settings and the static feature
 * info, then turns on collection of object handles. StartPreOperation stops unless at least one
 * heating system exists. It may read a system id from one selected pipe, and it stores the
 * systems, the radiator room temperatures and that id as the selection's operation data.
 * StartPostOperation requires product data, lets the base class insert the products, then calls
 * the radiator connection set installer.
 */
using BelviLix.Plugins;
using BelviLix.Plugins.CAD.Utils;
using BelviLix.Plugins.McCadClient.CLI;
using BelviLix.Plugins.MagiCOM;
using DalneNex.Connect.AutoCAD.Commands;
using DalneNex.Connect.AutoCAD.Utils;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Conversions;
using DalneNex.Connect.Common.Data;
using RenriRix;
using RenriRix.Data;
using Newtonsoft.Json;
using System;
using Exception = System.Exception;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Runtime;
using System.Windows;

namespace DalneNex.Connect.AutoCAD.Bratevel.Commands
{
    /// <summary>
    /// ---------------------------------------------------------------------
    /// THIS FILE AND ITS CONTENTS INCLUDING COMMAND NAME (INSERT) ARE 
    /// MANDATORY AND MUST BE DEFINED WITH THIS NAME IN EVERY MCC
    /// AUTOCAD SOLUTION SO THAT MCC WILL START CORRECTLY.
    /// ---------------------------------------------------------------------
    /// </summary>
    public sealed class Insert : InsertCommandBase
    {
        /// <summary>
        /// Info reads and writes the static FeatureInfo, so the ProductSelection built here and
        /// every other Insert instance share one feature info object.
        /// </summary>
        public Insert()
            : base()
        {
            productSelection = new ProductSelection(MCCApp.AllSettings, Info);

            // Intentionally called last to allow Info set up before making real commands.
            InvokeOnFeatureCreated();

            // The handles of replaced objects are needed in replace command.
            Info.CollectObjectHandles = true;
        }

        public static string CommandName
        {
            get
            {
                return GetCommandName(typeof(Insert));
            }
        }

        /// <summary>
        /// Static, so the value stored through Info is not tied to one command instance; Info's
        /// getter and setter only forward to it.
        /// </summary>
        public static ConnectFeatureInfo FeatureInfo { get; set; }

        public override string CommandsName
        {
            get
            {
                return Insert.CommandName;
            }
        }

        public override ConnectFeatureInfo Info
        {
            get
            {
                return FeatureInfo;
            }
            set
            {
                FeatureInfo = value;
            }
        }

        protected override string AppName
        {
            get
            {
                return MCCApp.AllSettings.AppName;
            }
        }

        /// <summary>
        /// UsePickSet makes objects selected before MCCALINS is typed available to the command, and
        /// StartPreOperation checks for one of them before prompting.
        /// </summary>
        [CommandMethod("MCCALINS", CommandFlags.UsePickSet)]
        public override void Execute()
        {
            base.Execute();
        }

        /// <summary>
        /// Returns false to stop the operation when product selection initialization fails, when no
        /// heating system exists, or when any step throws; the catch swallows the exception without
        /// a message.
        /// </summary>
        public override bool StartPreOperation(params object[] parameters)
        {
            try
            {
                if (!productSelection.Initialize(parameters))
                {
                    return false;
                }
                //////////////////////////////////////////////////////////////////////////////////////////////
                /// CHANGES: AUTO Heating Rad Selection

                // ACAD - Get BelviLix's operational pipe systems
                List<BelviLixProjectSystem> pipingSystems = MCUtils.GetPipingHeatingAndCoolingSystems();
                // Only Heating systems count here, so a project with only cooling systems gets the
                // notice below and the operation stops.
                if (!pipingSystems.Exists(sys => sys.PipeSystemType == PipeSystemType.Heating))
                {
                    _ = MessageBox.Show(
                        "BelviLix heating systems not found. " +
                        "At least one heating system is needed for insert operation.",
                        AppName,
                        MessageBoxButton.OK,
                        MessageBoxImage.Information);
                    return false;
                }

                // ACAD-CLIENT - Parse MCC pipe system key
                var magiCom = MagiComUtils.GetMagiComUtilsInstance();
                // A single preselected object is used directly. Otherwise the user is prompted,
                // and ESC or a selection of zero or several objects leaves the handle unset, so no
                // system key is sent.
                if (!ACADUtils.SingleObjectSelected(out string startPipeHandle))
                {
                    SelectObjectsRetVal retVal = SelectObjectsRetVal.Cancel;
                    AcadHandlesList selectedObjs = ACADUtils.SelectObjects("Select one heating pipe for BelviLix system reading, ESC to skip selection",
                        out retVal, true);
                    if (retVal == SelectObjectsRetVal.OK && selectedObjs.Count == 1)
                    {
                        startPipeHandle = selectedObjs.First();
                    }
                }
                string pipeSystemKey = string.Empty;
                // The key is read only when IsPartOfName matches the handle against "Pipe" or
                // "Open end"; any other object is ignored silently.
                if (!string.IsNullOrEmpty(startPipeHandle))
                {
                    // Check if start pipe is a valid BelviLix pipe
                    if (magiCom.IsPartOfName(startPipeHandle, new List<string> { "Pipe", "Open end" }))
                    {
                        pipeSystemKey = magiCom.GetPartSystemId(startPipeHandle);
                    }
                }

                // CLIENT: Define pipe systems content
                var msPipingHeatingSys = Conversions.PipingHeatingSystems(pipingSystems, "AutoCAD");
                var projHeatingRadWithRoomTemp = Conversions.ProjectPipingHeatingRadiator(MCUtils.GetPipingProjectHeatingRadiatorRoomTemperature());
                // The two branches build different anonymous types, so both are typed as object.
                // PipeSystemKey appears only when a key was found; for example, ESC at the prompt
                // yields just PipeSystems and ProjHeatingRad.
                object operationData = string.IsNullOrEmpty(pipeSystemKey)
                    ? new { PipeSystems = msPipingHeatingSys, ProjHeatingRad = projHeatingRadWithRoomTemp }
                    : (object)new { PipeSystems = msPipingHeatingSys, ProjHeatingRad = projHeatingRadWithRoomTemp, PipeSystemKey = pipeSystemKey };

                // MCC - Send pipe systems to cloud
                productSelection.OperationData = operationData;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false without a message when no product data came back. Later failures throw, so
        /// the catch shows their message in an error box.
        /// </summary>
        public override bool StartPostOperation(params object[] parameters)
        {
            try
            {
                if (productSelection?.ProductDataSet == null || !productSelection.ProductDataSet.HasProductDatas())
                {
                    return false;
                }
                //------------------------------------------------------------------------------
                if (!productSelection.ProductDataSet.ProductDataList.Any())
                {
                    throw new Exception("No products for insert operation.");
                }
                // The base class performs the product insertion, and the connection set install
                // runs only after it succeeds.
                if (!base.StartPostOperation(parameters))
                {
                    throw new Exception("Product insert to project failed.");
                }
                // ACAD-CLIENT - Install radiator connection sets
                AcadCommand.MagiInstallRadiator();

                return true;
            }
            catch (Exception ex)
            {
                _ = MessageBox.Show(ex.Message, AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
    }
}

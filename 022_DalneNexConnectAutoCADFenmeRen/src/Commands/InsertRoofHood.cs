/*
 * Defines an AutoCAD command that inserts roof hoods chosen through product selection, accepting
 * one to three products per run and then tagging the main parts of the inserted objects. The
 * constructor binds the selection to the static FeatureInfo set by AppSettings. StartPreOperation
 * hands the selection the drawing's ventilation systems. StartPostOperation validates the product
 * list, runs the base insertion, and writes the manufacturer xrecord plus accessory user
 * variables.
 */
using System;
using Exception = System.Exception;
using System.Linq;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;
using BelviLix.Plugins.CAD.Utils;
using BelviLix.Plugins.MagiCOM;
using DalneNex.Connect.AutoCAD.FenmeRen.Settings;
using DalneNex.Connect.AutoCAD.Commands;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Product;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.AutoCAD.Utils;
using Newtonsoft.Json;
using RenriRix.Data;
using DalneNex.Connect.Common.Conversions;

namespace DalneNex.Connect.AutoCAD.FenmeRen.Commands
{
    public sealed class InsertRoofHood : InsertCommandBase
    {
        public InsertRoofHood()
        {
            // Info reads the static FeatureInfo, so AppSettings.InitializeAppSettings must have
            // run before this constructor. CollectObjectHandles is set on that shared object, and
            // CollectedHandles is read after insertion.
            productSelection = new ProductSelection(MCCApp.AllSettings!, Info);
            InvokeOnFeatureCreated();

            Info.CollectObjectHandles = true;
        }

        public static string CommandName => CommandBase.GetCommandName(typeof(InsertRoofHood));
        public static ConnectFeatureInfo? FeatureInfo { get; set; }
        public override string CommandsName => CommandName;
        public override ConnectFeatureInfo Info { get => FeatureInfo!; set => FeatureInfo = value; }
        protected override string AppName => MCCApp.AllSettings!.AppName;

        [CommandMethod("MCCZenrilixInsertRoofHood")]
        public override void Execute() => base.Execute();

        public override bool StartPreOperation(params object[] parameters)
        {
            bool result = false;

            try
            {
                if (productSelection.Initialize(parameters))
                {
                    ConnectionInfo.CreateSizeDatabase = true;

                    // The ventilation systems are read from the drawing and converted before the
                    // selection runs; a failure here is caught and returns false.
                    productSelection.OperationData = Conversions.VentilationSystems(MCUtils.GetVentilationSystems());
                    result = true;
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }

        public override bool StartPostOperation(params object[] parameters)
        {
            bool result;

            try
            {
                if (productSelection.ProductDataSet == null || !productSelection.ProductDataSet.HasProductDatas())
                    return false;

                // Accepts 1 to 3 products: for example, 2 passes, while 4 throws and the catch
                // returns false without inserting.
                if (productSelection.ProductDataSet.ProductDataList.Count == 0
                    || productSelection.ProductDataSet.ProductDataList.Count > 3)
                    throw new Exception();

                result = base.StartPostOperation(parameters!);
                if (result)
                {
                    // Add Magical or some other XDATA.
                    if (CollectedHandles?.Count > 0)
                    {
                        CustomData? jsonCustomData = null;
                        var jsonString = productSelection.ProductDataSet.ProductDataList.FirstOrDefault(pd => !string.IsNullOrEmpty(pd.CustomData))?.CustomData;
                        if (!string.IsNullOrEmpty(jsonString))
                            jsonCustomData = JsonConvert.DeserializeObject<CustomData>(jsonString!);

                        // FindMainParts narrows the collected handles to main parts; only those
                        // get the manufacturer xrecord, whose key and value both come from
                        // AllSettings.
                        var mainObjs = MagiComUtils.GetMagiComUtilsInstance().FindMainParts(CollectedHandles!, true);
                        foreach (var handle in mainObjs)
                        {
                            _ = XDataUtils.SetXrecord(handle, AppName, MCCApp.AllSettings!.XRecordKeyManufacturerName!, MCCApp.AllSettings.ManufacturerName!);

                            // Accessory variables come only from the first product that has
                            // CustomData, even when up to three products were inserted, so every
                            // main part gets the same set.
                            if (jsonCustomData != null && jsonCustomData.Accessories != null && jsonCustomData.Accessories.Count > 0)
                            {
                                Dictionary<string, string> userVariables = jsonCustomData.Accessories.ToDictionary(a => a.Variable, a => a.Product);
                                MCUtils.SetUserVariables(handle, userVariables);
                            }
                        }
                    }
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }
    }
}

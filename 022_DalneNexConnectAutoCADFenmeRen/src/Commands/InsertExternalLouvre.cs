/*
 * Defines an AutoCAD command that inserts one external louvre chosen through product selection and
 * then tags the main parts of what was inserted. The constructor binds a ProductSelection to the
 * static FeatureInfo that AppSettings assigns, so AppSettings and MCCApp.AllSettings must be ready
 * before the command is created. StartPreOperation gives the selection the drawing's ventilation
 * systems. StartPostOperation checks the returned product data, runs the base insertion, and
 * writes the manufacturer xrecord and any accessory user variables onto each main part.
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
using DalneNex.Connect.Common.Interfaces;

namespace DalneNex.Connect.AutoCAD.FenmeRen.Commands
{
    public sealed class InsertExternalLouvre : InsertCommandBase
    {
        /// <summary>
        /// Info resolves to the static FeatureInfo, so a null FeatureInfo fails here at
        /// CollectObjectHandles. The flag is set on that one shared object, and StartPostOperation
        /// later reads CollectedHandles.
        /// </summary>
        public InsertExternalLouvre()
        {
            productSelection = new ProductSelection(MCCApp.AllSettings!, Info);
            InvokeOnFeatureCreated();

            Info.CollectObjectHandles = true;
        }

        public static string CommandName => CommandBase.GetCommandName(typeof(InsertExternalLouvre));
        public static ConnectFeatureInfo? FeatureInfo { get; set; }
        public override string CommandsName => CommandName;
        /// <summary>
        /// Every instance reads and writes the same static FeatureInfo, which
        /// AppSettings.InitializeAppSettings assigns.
        /// </summary>
        public override ConnectFeatureInfo Info { get => FeatureInfo!; set => FeatureInfo = value; }
        protected override string AppName => MCCApp.AllSettings!.AppName; // Must inherit AppName = CommonSettings.AppName = ApplicationSettings.AppName.

        [CommandMethod("MCCZenrilixInsertExternalLouvre")]
        public override void Execute() => base.Execute();

        public override bool StartPreOperation(params object[] parameters)
        {
            bool result = false;

            try
            {
                if (productSelection.Initialize(parameters))
                {
                    // This is reached only when Initialize accepts the parameters; any exception,
                    // including one from reading ventilation systems, makes the method return
                    // false.
                    ConnectionInfo.CreateSizeDatabase = true;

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

                // Exactly one product is accepted: any other count throws, the catch below turns
                // that into false, and base insertion is skipped.
                if (productSelection.ProductDataSet.ProductDataList.Count != 1)
                    throw new Exception();


                result = base.StartPostOperation(parameters!);
                if (result)
                {
                    // Add Magical or some other XDATA.
                    if (CollectedHandles?.Count > 0)
                    {
                        CustomData? jsonCustomData = null;
                        // Only the first product with non-empty CustomData is parsed; if no
                        // product has any, no accessory variables are written.
                        var jsonString = productSelection.ProductDataSet.ProductDataList.FirstOrDefault(pd => !string.IsNullOrEmpty(pd.CustomData))?.CustomData;
                        if (!string.IsNullOrEmpty(jsonString))
                            jsonCustomData = JsonConvert.DeserializeObject<CustomData>(jsonString!);

                        var mainObjs = MagiComUtils.GetMagiComUtilsInstance().FindMainParts(CollectedHandles!, true);
                        foreach (var handle in mainObjs)
                        {
                            _ = XDataUtils.SetXrecord(handle, AppName, MCCApp.AllSettings!.XRecordKeyManufacturerName!, MCCApp.AllSettings.ManufacturerName!);

                            if (jsonCustomData != null && jsonCustomData.Accessories != null && jsonCustomData.Accessories.Count > 0)
                            {
                                // ToDictionary throws on a duplicate or null Variable. That is
                                // caught below and the method returns false, although base
                                // insertion has already run.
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

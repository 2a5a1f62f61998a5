/*
 * Defines an AutoCAD insert command for a wall hood, built on a shared insert-command base. Before
 * insertion, StartPreOperation initializes the product selection from the command parameters and
 * attaches the ventilation systems to it as operation data. After the base post-operation
 * succeeds, StartPostOperation takes the handles collected during insertion and finds their main
 * parts. It stamps each main part with the manufacturer name as an xrecord under the app name.
 * When the selected product data carries JSON custom data with accessories, it also sets those
 * accessories on each part as user variables.
 */
using Autodesk.AutoCAD.Runtime;
using BelviLix.Plugins.CAD.Utils;
using BelviLix.Plugins.MagiCOM;
using DalneNex.Connect.AutoCAD.Utils;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Conversions;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.Product;
using RenriRix.Data;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace DalneNex.Connect.AutoCAD.FenmeRen.Commands
{
    public sealed class InsertWallHood : Connect.AutoCAD.Commands.InsertCommandBase
    {
        public static string CommandName => Connect.AutoCAD.Commands.CommandBase.GetCommandName(typeof(InsertWallHood));

        /// <summary>
        /// Static, so every instance of the command reads and writes the same feature info through
        /// Info.
        /// </summary>
        public static ConnectFeatureInfo FeatureInfo { get; set; }
        public override string CommandsName => CommandName;

        public override ConnectFeatureInfo Info
        {
            get => FeatureInfo;
            set => FeatureInfo = value;
        }

        protected override string AppName => ((CommonSettings)MCCApp.AllSettings).AppName;


        public InsertWallHood()
        {
            productSelection = new ProductSelection((ApplicationSettings)MCCApp.AllSettings, Info);

            InvokeOnFeatureCreated();

            // Turns on handle collection, which StartPostOperation later reads through
            // CollectedHandles.
            Info.CollectObjectHandles = true;
        }

        [CommandMethod("MCCZenrilixInsertWallHood")]
        public override void Execute()
        {
            base.Execute();
        }

        public override bool StartPreOperation(params object[] parameters)
        {
            var result = false;

            try
            {
                if (productSelection.Initialize(parameters))
                {
                    // Ventilation systems are attached only after Initialize succeeds; any
                    // exception from either step makes the method return false.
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
                {
                    return false;
                }

                // One or two product data entries are accepted; any other count throws here. This
                // is a plain System.Exception, so the AutoCAD-only catch below does not take it
                // and it leaves the method.
                if (productSelection.ProductDataSet.ProductDataList.Count == 0 || productSelection.ProductDataSet.ProductDataList.Count > 2)
                {
                    throw new System.Exception();
                }

                result = base.StartPostOperation(parameters);
                if (result)
                {
                    if (CollectedHandles?.Count > 0)
                    {
                        CustomData customDataObj = null;
                        // Only the first entry with non-empty custom data is used, so with two
                        // entries the second one's data is ignored when the first has some.
                        var customData = productSelection.ProductDataSet.ProductDataList.FirstOrDefault(pd => !string.IsNullOrEmpty(pd.CustomData))?.CustomData;
                        if (!string.IsNullOrEmpty(customData))
                        {
                            customDataObj = JsonConvert.DeserializeObject<CustomData>(customData);
                        }

                        var descendantsHandles = MagiComUtils.GetMagiComUtilsInstance().FindMainParts(CollectedHandles, true);
                        foreach (var handle in descendantsHandles)
                        {
                            XDataUtils.SetXrecord(handle, AppName, MCCApp.AllSettings.XRecordKeyManufacturerName, ((CommonSettings)MCCApp.AllSettings).ManufacturerName);
                            if (customDataObj != null && customDataObj.Accessories != null && customDataObj.Accessories.Count > 0)
                            {
                                // Maps each accessory's Variable to its Product. Two accessories
                                // with the same Variable make ToDictionary throw.
                                var userVariableDictionary = customDataObj.Accessories.ToDictionary(accessory => accessory.Variable, accessory => accessory.Product);
                                MCUtils.SetUserVariables(handle, userVariableDictionary);
                            }
                        }
                    }
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception)
            {
                result = false;
            }

            return result;
        }
    }
}

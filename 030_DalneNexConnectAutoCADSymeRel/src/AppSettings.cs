/*
 * Sets up this module's application settings: the app name, type, record key and manufacturer
 * name, nine registered command features, and the AutoCAD ribbon description with one button for
 * each feature. InitializeAppSettings works in a fixed order. The base settings setup runs first,
 * then the core values and feature registration, then the ribbon buttons, which read each
 * command's FeatureInfo. A feature-info pass over those buttons runs last. MCCApp loads this type
 * through LoadModule<AppSettings> and keeps the result in its static AllSettings, which it uses
 * for startup and later UI updates.
 */
using DalneNex.Connect.AutoCAD.SymeRel.Commands;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using System.Collections.Generic;
using System.Drawing;
using DalneNex.Connect.AutoCAD.SymeRel.Properties;
using System.Linq;
using RenriRix.Data;

namespace DalneNex.Connect.AutoCAD.SymeRel
{
    /// <summary>
    /// Settings object that MCCApp creates through LoadModule&lt;AppSettings&gt;; the ribbon
    /// buttons it builds are later refreshed through ApplyFeatureInfosToButtons.
    /// </summary>
    public class AppSettings : ApplicationSettings
    {
        /// <summary>
        /// Override entry point that passes only the update flag on, so a call through the base
        /// Initialize gets the same setup as a direct call to InitializeAppSettings.
        /// </summary>
        public override void Initialize(bool checkForUpdates, params object[] parameters)
        {
            InitializeAppSettings(checkForUpdates);
        }

        /// <summary>
        /// Initialize the settings for the module application.
        /// </summary>
        public void InitializeAppSettings(bool checkForUpdates)
        {
            // The base setup runs before the module-specific assignments below, so the values
            // assigned later in this method are the ones it leaves in place.
            InitializeApplicationSettings(checkForUpdates);

            #region Core ApplicationSettings

            // The display name ends with this assembly's version number after a space; every
            // button's ConnectionSettings later gets the same version value as PluginVersion.
            AppName = $"ETS Nord DalneNex Connect {GenericUtils.GetVersionNumber(System.Reflection.Assembly.GetExecutingAssembly())}";
            // ManufacturerName here is set apart from the manufacturerName argument passed to each
            // feature below, and the two strings differ in letter case.
            AppType = CommonSettings.ApplicationType.Manufacturer;
            XRecordKey = "HoodData";
            ManufacturerName = "ETS Nord";
            PlainUseSupported = false;

            // Each call gets a command's static FeatureInfo by ref, along with its feature key,
            // help key and command type. All nine calls pass dialogs: false, useToken: true and
            // the same manufacturer name. The ribbon block below reads FeatureInfo.Key from each
            // of these and Search.FeatureInfo.ManufacturerName for the panel name, so these calls
            // must stay before that block.
            InitializeFeature(ref Search.FeatureInfo, key: "SymeRelMCSTInsertHood", helpKey: "SymeRelMCSTInsertHoodHelp", commandType: typeof(Search), dialogs: false, useToken: true, manufacturerName: "ETS NORD");
            InitializeFeature(ref EditHood.FeatureInfo, key: "SymeRelMCSTEditHood", helpKey: "SymeRelMCSTEditHoodHelp", commandType: typeof(EditHood), dialogs: false, useToken: true, manufacturerName: "ETS NORD");
            InitializeFeature(ref ExportHood.FeatureInfo, key: "SymeRelMCSTExportHood", helpKey: "SymeRelMCSTEditHoodHelp", commandType: typeof(ExportHood), dialogs: false, useToken: true, manufacturerName: "ETS NORD");
            InitializeFeature(ref ImportHood.FeatureInfo, key: "SymeRelMCSTImportHood", helpKey: "SymeRelMCSTImportHoodHelp", commandType: typeof(ImportHood), dialogs: false, useToken: true, manufacturerName: "ETS NORD");
            InitializeFeature(ref MeasureAndInsert.FeatureInfo, key: "SymeRelMCSTMeasureAndInsert", helpKey: "SymeRelMCSTMeasureAndInsertHelp", commandType: typeof(MeasureAndInsert), dialogs: false, useToken: true, manufacturerName: "ETS NORD");

            // The four ventilation-ceiling features use keys that start with MCCSymeRel rather
            // than SymeRelMCST, and all four pass the measure-and-insert help key.
            InitializeFeature(ref InsertCeilingProduct.FeatureInfo, key: "MCCSymeRelCeilingProduct", helpKey: "SymeRelMCSTMeasureAndInsertHelp", commandType: typeof(InsertCeilingProduct), dialogs: false, useToken: true, manufacturerName: "ETS NORD");
            InitializeFeature(ref MeasureAndInsertCeilingProduct.FeatureInfo, key: "MCCSymeRelMeasureCeilingProduct", helpKey: "SymeRelMCSTMeasureAndInsertHelp", commandType: typeof(MeasureAndInsertCeilingProduct), dialogs: false, useToken: true, manufacturerName: "ETS NORD");
            InitializeFeature(ref ExportVentilationCeiling.FeatureInfo, key: "MCCSymeRelExportCeiling", helpKey: "SymeRelMCSTMeasureAndInsertHelp", commandType: typeof(ExportVentilationCeiling), dialogs: false, useToken: true, manufacturerName: "ETS NORD");
            InitializeFeature(ref ImportVentilationCeiling.FeatureInfo, key: "MCCSymeRelImportCeiling", helpKey: "SymeRelMCSTMeasureAndInsertHelp", commandType: typeof(ImportVentilationCeiling), dialogs: false, useToken: true, manufacturerName: "ETS NORD");

            // A single image is reused as the tooltip image of every button; each button's Image
            // and LargeImage use the separate 32x32 resource instead.
            var smallImage = Properties.Resources.SymeRel;

            #endregion

            #region AutoCAD settings

            // Ribbon description with a single tab, given both as TabName and as the only entry of
            // TabNames. The panel is named after Search's manufacturer name, and it holds nine
            // buttons in the same order as the feature registrations above. PanelId is the same
            // string as MCCApp.ManufacturerId. AssemblyName holds the file path from
            // Assembly.Location, not a short assembly name.
            AutoCADSettings = new AutoCADUISettings
            {
                TabName = "BelviLix Connect",
                TabNames = ["BelviLix Connect"],
                PanelName = Search.FeatureInfo.ManufacturerName,
                PanelId = "d85cf8c5-3a52-4de1-9a7f-152756ecd87b",
                AssemblyName = System.Reflection.Assembly.GetExecutingAssembly().Location,
                Buttons =
                    [
                        new AutoCADButton
                        {
                            // Each button links an AutoCAD command name to its feature key and to
                            // the full type name of its command class, so a new command needs a
                            // matching FeatureInfo registration above and a button here. Every
                            // button repeats the same long description, the same images, and a new
                            // ConnectionSettings that carries this assembly's version.
                            CommandName = Search.CommandName,
                            FeatureKey = Search.FeatureInfo.Key,
                            ButtonText = "Insert Hood",
                            ToolTip = "Configure ETS NORD kitchen hood and insert configured product to BelviLix.",
                            LongDescription = Resources.GenericSearchLongDescription,
                            ClassName = typeof(Search).FullName,
                            ToolTipImage = smallImage,
                            Image = Properties.Resources.SymeRel_32x32,
                            LargeImage = Properties.Resources.SymeRel_32x32,
                            ConnSettings = new ConnectionSettings { PluginVersion = GenericUtils.GetVersionNumber(System.Reflection.Assembly.GetExecutingAssembly()) }
                        },

                        new AutoCADButton
                        {
                            CommandName = EditHood.CommandName,
                            FeatureKey = EditHood.FeatureInfo.Key,
                            ButtonText = "Edit Hood",
                            ToolTip = "Select ETS NORD kitchen hood from the drawing and edit it in the configurator.",
                            LongDescription = Resources.GenericSearchLongDescription,
                            ClassName = typeof(EditHood).FullName,
                            ToolTipImage = smallImage,
                            Image = Properties.Resources.SymeRel_32x32,
                            LargeImage = Properties.Resources.SymeRel_32x32,
                            ConnSettings = new ConnectionSettings { PluginVersion = GenericUtils.GetVersionNumber(System.Reflection.Assembly.GetExecutingAssembly()) }
                        },
                        new AutoCADButton
                        {
                            CommandName = ExportHood.CommandName,
                            FeatureKey = ExportHood.FeatureInfo.Key,
                            ButtonText = "Export Hood",
                            ToolTip = "Select ETS NORD kitchen hood from the drawing and export it to a file.",
                            LongDescription = Resources.GenericSearchLongDescription,
                            ClassName = typeof(ExportHood).FullName,
                            ToolTipImage = smallImage,
                            Image = Properties.Resources.SymeRel_32x32,
                            LargeImage = Properties.Resources.SymeRel_32x32,
                            ConnSettings = new ConnectionSettings { PluginVersion = GenericUtils.GetVersionNumber(System.Reflection.Assembly.GetExecutingAssembly()) }
                        },
                        new AutoCADButton
                        {
                            CommandName = ImportHood.CommandName,
                            FeatureKey = ImportHood.FeatureInfo.Key,
                            ButtonText = "Import Hood",
                            ToolTip = "Import ETS NORD kitchen hood from file.",
                            LongDescription = Resources.GenericSearchLongDescription,
                            ClassName = typeof(ImportHood).FullName,
                            ToolTipImage = smallImage,
                            Image = Properties.Resources.SymeRel_32x32,
                            LargeImage = Properties.Resources.SymeRel_32x32,
                            ConnSettings = new ConnectionSettings { PluginVersion = GenericUtils.GetVersionNumber(System.Reflection.Assembly.GetExecutingAssembly()) }
                        },
                        new AutoCADButton
                        {
                            CommandName = MeasureAndInsert.CommandName,
                            FeatureKey = MeasureAndInsert.FeatureInfo.Key,
                            ButtonText = "Measure and Insert",
                            ToolTip = "Measure kitchen device group area(width & depth) and proceed to configure suitable hood for the area.",
                            LongDescription = Resources.GenericSearchLongDescription,
                            ClassName = typeof(MeasureAndInsert).FullName,
                            ToolTipImage = smallImage,
                            Image = Properties.Resources.SymeRel_32x32,
                            LargeImage = Properties.Resources.SymeRel_32x32,
                            ConnSettings = new ConnectionSettings { PluginVersion = GenericUtils.GetVersionNumber(System.Reflection.Assembly.GetExecutingAssembly()) }
                        },

                        new AutoCADButton
                        {
                            CommandName = InsertCeilingProduct.CommandName,
                            FeatureKey = InsertCeilingProduct.FeatureInfo.Key,
                            ButtonText = "Insert Ventilation Ceiling",
                            ToolTip = "Insert ventilation ceiling products",
                            LongDescription = Resources.GenericSearchLongDescription,
                            ClassName = typeof(InsertCeilingProduct).FullName,
                            ToolTipImage = smallImage,
                            Image = Properties.Resources.SymeRel_32x32,
                            LargeImage = Properties.Resources.SymeRel_32x32,
                            ConnSettings = new ConnectionSettings { PluginVersion = GenericUtils.GetVersionNumber(System.Reflection.Assembly.GetExecutingAssembly()) }
                        },
                        new AutoCADButton
                        {
                            CommandName = MeasureAndInsertCeilingProduct.CommandName,
                            FeatureKey = MeasureAndInsertCeilingProduct.FeatureInfo.Key,
                            ButtonText = "Measure & Insert Ventilation Ceiling",
                            ToolTip = "Measure Length and insert ventilation ceiling products",
                            LongDescription = Resources.GenericSearchLongDescription,
                            ClassName = typeof(MeasureAndInsertCeilingProduct).FullName,
                            ToolTipImage = smallImage,
                            Image = Properties.Resources.SymeRel_32x32,
                            LargeImage = Properties.Resources.SymeRel_32x32,
                            ConnSettings = new ConnectionSettings { PluginVersion = GenericUtils.GetVersionNumber(System.Reflection.Assembly.GetExecutingAssembly()) }
                        },
                        new AutoCADButton
                        {
                            CommandName = ExportVentilationCeiling.CommandName,
                            FeatureKey = ExportVentilationCeiling.FeatureInfo.Key,
                            ButtonText = "Export Ventilation Ceiling",
                            ToolTip = "Select ventilation ceiling products to be exported.",
                            LongDescription = Resources.GenericSearchLongDescription,
                            ClassName = typeof(ExportVentilationCeiling).FullName,
                            ToolTipImage = smallImage,
                            Image = Properties.Resources.SymeRel_32x32,
                            LargeImage = Properties.Resources.SymeRel_32x32,
                            ConnSettings = new ConnectionSettings { PluginVersion = GenericUtils.GetVersionNumber(System.Reflection.Assembly.GetExecutingAssembly()) }
                        },
                        new AutoCADButton
                        {
                            CommandName = ImportVentilationCeiling.CommandName,
                            FeatureKey = ImportVentilationCeiling.FeatureInfo.Key,
                            ButtonText = "Import Ventilation Ceiling",
                            ToolTip = "Import ventilation ceiling.",
                            LongDescription = Resources.GenericSearchLongDescription,
                            ClassName = typeof(ImportVentilationCeiling).FullName,
                            ToolTipImage = smallImage,
                            Image = Properties.Resources.SymeRel_32x32,
                            LargeImage = Properties.Resources.SymeRel_32x32,
                            ConnSettings = new ConnectionSettings { PluginVersion = GenericUtils.GetVersionNumber(System.Reflection.Assembly.GetExecutingAssembly()) }
                        }
                    ]
            };

            #endregion
            // Runs last because it reads AutoCADSettings.Buttons, which is only in place once the
            // block above has assigned AutoCADSettings.
            ApplyFeatureInfosToButtons();
        }

        /// <summary>
        /// Runs a feature-info pass over the ribbon buttons with a list that holds only
        /// Search.FeatureInfo, so the other eight commands' feature info is not part of this pass.
        /// </summary>
        public void ApplyFeatureInfosToButtons()
        {
            var featureInfos = new List<ConnectFeatureInfo>
            {
                Search.FeatureInfo,
            };
            // Reads AutoCADSettings.Buttons, so it depends on AutoCADSettings having been assigned
            // first, as InitializeAppSettings does just before calling it.
            ButtonUtils.ApplyOnlyDataChanges(AutoCADSettings.Buttons, featureInfos);
        }
    }
}

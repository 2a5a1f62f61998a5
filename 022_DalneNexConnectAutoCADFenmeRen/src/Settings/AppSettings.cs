/*
 * Builds this manufacturer's settings: names and xrecord keys, one feature info per insert
 * command, and the ribbon buttons that launch those commands. InitializeAppSettings first runs the
 * base initialization, then overwrites the identity values, then assigns each command's static
 * FeatureInfo, which the commands read through their Info property. The buttons read those
 * FeatureInfo keys, so the assignments must come before the button list is built.
 * ApplyFeatureInfosToButtons runs last, once AutoCADSettings exists.
 */
using System.Collections.Generic;
using System.Reflection;
using DalneNex.Connect.AutoCAD.FenmeRen.Commands;
using DalneNex.Connect.AutoCAD.FenmeRen.Properties;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common;


namespace DalneNex.Connect.AutoCAD.FenmeRen.Settings
{
    public class AppSettings : ApplicationSettings
    {
        public override void Initialize(bool checkForUpdates, params object[] parameters)
        {
            // The extra parameters are ignored.
            InitializeAppSettings(checkForUpdates);
        }

        public void InitializeAppSettings(bool checkForUpdates)
        {
            // This runs first so that the assignments below override whatever the base
            // initialization set.
            InitializeApplicationSettings(checkForUpdates);
            ManufacturerName = "Zenrilix";
            // The assembly version is appended, so the name is tied to the build. The insert
            // commands pass AppName as the xrecord application name.
            AppName = "Zenrilix BelviLix Connect " + GenericUtils.GetVersionNumber(Assembly.GetExecutingAssembly());
            AppType = ApplicationType.ABC;
            // With ManufacturerName "Zenrilix", this gives "BelviLixConnectZenrilix".
            XRecordKey = $"BelviLixConnect{ManufacturerName}";
            // The insert commands use this as the xrecord key and ManufacturerName as its value,
            // so both are the same string.
            XRecordKeyManufacturerName = ManufacturerName;
            PlainUseSupported = false;

            // Each feature info is built disabled and hidden, then stored in its command's static
            // FeatureInfo, so the command and its button share one instance.
            ConnectFeatureInfo extrenExhaust = new ConnectFeatureInfo()
            {
                IsEnabled = false,
                IsVisible = false,
                IsEnabledByDefault = false,
                Key = "FenmeRenMCSTInsertGrille",
                HelpKey = "FenmeRenMCSTInsertGrilleHelp",
                UseBelviLixDialogs = false,
                UseToken = true,
                CommandType = typeof(InsertExternalLouvre)
            };
            // From here on, InsertExternalLouvre.Info returns this object; a command constructed
            // before this line would find FeatureInfo null.
            InsertExternalLouvre.FeatureInfo = extrenExhaust;

            ConnectFeatureInfo roofDuc = new ConnectFeatureInfo()
            {
                IsEnabled = false,
                IsVisible = false,
                IsEnabledByDefault = false,
                Key = "FenmeRenMCSTInsertRoofCowl",
                HelpKey = "FenmeRenMCSTInsertRoofCowlHelp",
                UseBelviLixDialogs = false,
                UseToken = true,
                CommandType = typeof(InsertRoofHood)
            };
            InsertRoofHood.FeatureInfo = roofDuc;

            ConnectFeatureInfo wallHood = new ConnectFeatureInfo()
            {
                IsEnabled = false,
                IsVisible = false,
                IsEnabledByDefault = false,
                Key = "FenmeRenMCSTInsertWallCover",
                HelpKey = "FenmeRenMCSTInsertWallCoverHelp",
                UseBelviLixDialogs = false,
                UseToken = true,
                CommandType = typeof(InsertWallHood)
            };
            InsertWallHood.FeatureInfo = wallHood;

            // All three buttons share one tooltip image.
            var toolTipBitmap = Properties.Resources.logo_mcst_zenrilix;

            // PanelId uses the same string as MCCApp.ManufacturerId, and the panel is named after
            // the ManufacturerName set above.
            AutoCADSettings = new AutoCADUISettings()
            {
                TabName = "BelviLix Connect",
                TabNames = ["BelviLix Connect"],
                PanelName = ManufacturerName,
                PanelId = "f63a06a7-d7cc-4a38-b70d-f4b2b2870b32",
                AssemblyName = Assembly.GetExecutingAssembly().Location,
                Buttons = new List<AutoCADButton>
                {
                    new()
                    {
                        // CommandName and ClassName are derived from the command type, and
                        // FeatureKey links the button to the FeatureInfo assigned above.
                        CommandName = InsertExternalLouvre.CommandName,
                        FeatureKey = InsertExternalLouvre.FeatureInfo.Key!,
                        ButtonText = "Insert External Louvre",
                        ToolTip = "Search External louvres with Zenrilix Selection Tool and insert selected product to project.",
                        LongDescription = string.Empty,
                        ClassName = typeof(InsertExternalLouvre).FullName!,

                        ToolTipImage = toolTipBitmap,
                        Image = Properties.Resources.Grills_icon_16x16,
                        LargeImage = Properties.Resources.Grills_icon_32x32,

                        ConnSettings = new ConnectionSettings() { PluginVersion = GenericUtils.GetVersionNumber(Assembly.GetExecutingAssembly()) }
                    },
                    new()
                    {
                        CommandName = InsertRoofHood.CommandName,
                        FeatureKey = InsertRoofHood.FeatureInfo.Key!,
                        ButtonText = "Insert Roof Hood",
                        ToolTip = "Search Roof hoods and Roof ducts with Zenrilix Selection Tool and insert selected product to project.",
                        LongDescription = string.Empty,
                        ClassName = typeof(InsertRoofHood).FullName!,

                        ToolTipImage = toolTipBitmap,
                        Image = Properties.Resources.Roof_cowls_icon_16x16,
                        LargeImage = Properties.Resources.Roof_cowls_icon_32x32,

                        ConnSettings = new ConnectionSettings() { PluginVersion = GenericUtils.GetVersionNumber(Assembly.GetExecutingAssembly()) }
                    },
                    new()
                    {
                        CommandName = InsertWallHood.CommandName,
                        FeatureKey = InsertWallHood.FeatureInfo.Key!,
                        ButtonText = "Insert Wall Hood",
                        ToolTip = "Search Wall hoods with Zenrilix Selection Tool and insert selected product to project.",
                        LongDescription = string.Empty,
                        ClassName = typeof(InsertWallHood).FullName!,

                        ToolTipImage = toolTipBitmap,
                        Image = Properties.Resources.Wall_device_icon_16x16,
                        LargeImage = Properties.Resources.Wall_device_icon_32x32,

                        ConnSettings = new ConnectionSettings() { PluginVersion = GenericUtils.GetVersionNumber(Assembly.GetExecutingAssembly()) }
                    }
                }
            };

            // This must run after AutoCADSettings is assigned, because it reads
            // AutoCADSettings.Buttons.
            ApplyFeatureInfosToButtons();
        }

        public void ApplyFeatureInfosToButtons()
        {
            // Gathers the current static FeatureInfo of each of the three commands; if one has not
            // been set yet, a null entry is passed on.
            var featureInfos = new List<ConnectFeatureInfo>()
            {
                InsertExternalLouvre.FeatureInfo,
                InsertRoofHood.FeatureInfo,
                InsertWallHood.FeatureInfo
            };

            ButtonUtils.ApplyOnlyDataChanges(AutoCADSettings.Buttons, featureInfos);
        }
    }
}

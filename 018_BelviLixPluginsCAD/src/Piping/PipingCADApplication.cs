/*
 * Hooks the piping application into AutoCAD. The constructor wires in CAD-specific service and
 * connection objects, loads platform settings and subscribes to document activation and
 * destruction. Initialize, which AutoCAD calls through IExtensionApplication when it loads the
 * assembly, starts telemetry. The pump commands first pass through InitializeApp, which shows an
 * error box and stops them unless the project check succeeds. Platform settings are re-read
 * whenever a document is activated, and the ribbon tab order is saved to the registry through
 * RibbonApplication whenever a document is destroyed.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Runtime;
using BelviLix.Plugins.Application.Piping;
using BelviLix.Plugins.CAD.ACAD;
using BelviLix.Plugins.CAD.Ribbon;
using BelviLix.Plugins.Common;
using BelviLix.Plugins.MagiCOM;
using BelviLix.Plugins.Statistics;
using System;
using System.Windows;
using Autodesk.Windows;
using RibbonApplication = BelviLix.Plugins.CAD.Ribbon.RibbonApplication;

namespace BelviLix.Plugins.CAD.Piping
{
    public class PipingCADApplication : PipingApplication, IExtensionApplication
    {
        public PipingCADApplication(string pluginName) : base(pluginName)
        {
            PipingService = new PipingCADService();
            PipingConnModule = new PipingCADConnectionModule();
            // Settings are read here so they exist before any document event fires;
            // DocumentActivated reads them again later.
            PlatformSettings = PlatformSettings.Set(MagiComUtils.GetMagiComUtilsInstance().ReadPlatformSettings());

            // The handlers go on the process-wide document manager, so each constructed instance
            // adds its own pair of subscriptions.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentActivated +=
                DocumentActivated;
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentDestroyed += DocumentDestroyed;
        }

        public TelemetryServer TelemetryServer { get; set; } = TelemetryServer.GoogleAnalytics;

        public virtual void Initialize()
        {
            // The enum is passed as its integer value, so reordering or renumbering the
            // TelemetryServer members changes what InitializeTelemetry receives.
            InitializeTelemetry((int)TelemetryServer);
        }

        public virtual void Terminate()
        {
        }

        /// <summary>
        /// This command name is the string that the legacy tab's Show Plugins button sends, so
        /// pressing that button ends up in ActivatePluginsTab.
        /// </summary>
        [CommandMethod(RibbonApplication.ShowPluginsCommand)]
        public static void ActivateConnectTabCommand() => RibbonApplication.ActivatePluginsTab();

        public override void CommandInsertPumpProduct()
        {
            // Returns before the base command runs when the check fails; by then the user has
            // already seen the error box.
            if (!InitializeApp()) return;
            base.CommandInsertPumpProduct();
        }

        public override void CommandViewPumpProduct(string userPrompt)
        {
            if (!InitializeApp()) return;
            base.CommandViewPumpProduct(userPrompt);
        }

        public override List<BelviLixProjectSystem> GetPipingSystems()
        {
            // Systems are combined in a fixed order: heating and cooling first, then sprinkler,
            // then water.
            List<BelviLixProjectSystem> systems = new List<BelviLixProjectSystem>();
            systems.AddRange(CADSystemsService.GetPipingHeatingAndCoolingSystems());
            systems.AddRange(CADSystemsService.GetSprinklerSystems());
            systems.AddRange(CADSystemsService.GetWaterSystems());
            return systems;
        }

        public override string GetProductHyperlink(string id)
        {
            return MagiComUtils.GetMagiComUtilsInstance().GetPartHyperlink(id);
        }

        /// <summary>
        /// Init plugin application.
        /// If belviLixRequired=true, checks that a project is open and that the BelviLix version is 2022 or later.
        /// Displays error message if preconditions do not match
        /// </summary>
        /// <param name="belviLixRequired">True for commands that require open BelviLix project.</param>
        private bool InitializeApp(bool belviLixRequired = true)
        {
            try
            {
                // With belviLixRequired false the check is skipped; otherwise any exception raised
                // by the check itself also lands in the catch below.
                if (!belviLixRequired || MagiComUtils.GetMagiComUtilsInstance().IsBelviLixAndProjectLoaded(2022_00_00))
                    return true;

                string message = "Correct BelviLix version and open project is required for this operation." +
                    Environment.NewLine + "Two latest BelviLix versions supported.";
                // The failure is thrown only to reach the shared catch, so a failed check and an
                // error inside the check both end in one error box and a false result.
                throw new System.Exception(message);
            }
            catch (System.Exception ex)
            {
                // The null-conditional keeps a missing CustomerData from throwing inside the
                // catch.
                MessageBox.Show(ex.Message, CustomerData?.MessageBoxCaption, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }

        private void DocumentActivated(object sender, DocumentCollectionEventArgs args)
        {
            // Activations that carry no document keep the previous settings.
            if (args.Document != null)
                PlatformSettings = PlatformSettings.Set(MagiComUtils.GetMagiComUtilsInstance().ReadPlatformSettings());
        }

        private void DocumentDestroyed(object sender, DocumentDestroyedEventArgs args)
        {
            try
            {
                // SaveTabOrderInfo throws when either BelviLix tab is missing; closing a document
                // must not fail for that.
                RibbonApplication.SaveTabOrderInfo();
            }
            catch
            {
                // ignore
            }
        }
    }
}

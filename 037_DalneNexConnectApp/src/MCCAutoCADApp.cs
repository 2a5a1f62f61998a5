/*
 * Starts the Connect add-in inside AutoCAD and manages its ribbon. Initialize sets up the
 * controller runtime, telemetry and settings, then builds one module per manufacturer and hands
 * the loaded modules to a UI manager. Ribbon events and registry flags decide whether each
 * manufacturer panel is shown. Panels are saved whenever a document closes. The single instance
 * lives in a static field, so the static AutoCAD command can reach the UI manager; Initialize must
 * run before that command or the event handlers can do anything.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using RenriRix;
using RenriRix.Data;
using RenriRix.Data.Config;
using DalneNex.Connect.App.Managers.UI;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.Enums;
using DalneNex.Connect.Common.Interfaces;
using DalneNex.Connect.App.Settings;
using DalneNex.Connect.AutoCAD;
using DalneNex.Connect.AutoCAD.Utils;
using BelviLix.Plugins.CAD.Utils;
using Microsoft.Win32;
using Welvidor.WPFAPI.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalneNex.Connect.App
{
    /// <summary>
    /// Only one instance can exist; the constructor registers it as Instance and refuses a second
    /// one.
    /// </summary>
    public sealed class MCCAutoCADApp : MCCPlatformAppBase
    {
        /// <summary>
        /// Filled in the fixed order of the initializer list in LoadAppModules, and then passed to
        /// the AutoCAD UI manager.
        /// </summary>
        private List<IConnectModule> Apps { get; } = new List<IConnectModule>();
        /// <summary>
        /// Re-entrancy flag for ComponentManagerItemInitialized, so that a UI update does not start
        /// again while one is running.
        /// </summary>
        private bool handlingItemInitializedEvent = false;

        protected override ConfigParameter ConfigParameter => AutoCADAppSettings.ConfigParameter;

        /// <summary>
        /// Exposes AllSettings to the base class; it stays null until Initialize creates it.
        /// </summary>
        protected override CommonSettings AllCommonSettings => AllSettings;

        public AutoCADAppSettings AllSettings { get; private set; }
        public static MCCAutoCADApp Instance { get; private set; }

        public MCCAutoCADApp()
        {
            // The static command LoadCui reaches the app through Instance, so a second object
            // would take over that reference.
            if (Instance != null)
            {
                throw new ApplicationException("Attempting to create second instance of the application!");
            }

            Instance = this;
        }

        public void Initialize()
        {
            try
            {
                // Marks all calls below as coming from Connect code; the finally block clears the
                // flag even when initialization fails.
                ConfigManager.IsInsideConnectCode = true;

                ErrorUtils.LogMessage($"Initialize for {AssemblyUtils.GetApplicationTitle()}");
                InitTimer.Start();

                // The runtime has to be in place before telemetry, settings and the config manager
                // are set up, because they come later in this method.
                InitializeControllerRuntime();

                DalneNex.Connect.Common.TelemetryManager.Initialize();

                // Settings, the about box and module loading run inside this scope, so they are
                // created under the language that MCUtils returns.
                using (new CultureSettings(MCUtils.GetLanguage()))
                {
                    AllSettings = new AutoCADAppSettings();
                    versionNumber = ACADUtils.GetAutoCADYear().ToString();
                    InitializeAboutBox();

                    ConfigManager.DialogTitle = AllSettings.AppName;

                    // This sets LoadUIOnIdle, which LoadModulesAndFeatures reads next, so the
                    // order of these two calls matters.
                    TryInitializeConfigManager(LoadUIOnIdle, false);

                    if (AllSettings.CheckForUpdates)
                    {
                        // The update check is started and its task discarded, so startup does not
                        // wait for it.
                        _ = AllSettings.PluginUpdater.TryCheckForUpdateAsync();
                    }

                    LoadModulesAndFeatures();
                    Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentDestroyed += DocumentManager_DocumentDestroyed;
                }

                // Subscribed only after the modules and UIManager exist, because the handler calls
                // UIManager.
                ComponentManager.ItemInitialized += ComponentManagerItemInitialized;

                InitTimer.Stop();
                ErrorUtils.LogMessage($"Connect initialized in time {InitTimer.Elapsed}.");
            }
            catch (System.Exception ex)
            {
                ex.HandleError(ConnectErrorLevel.Critical, true);
            }
            finally
            {
                ConfigManager.IsInsideConnectCode = false;
            }
        }

        /// <summary>
        /// Builds the runtime description that the config manager uses for temp folder naming,
        /// dialog titles and reports.
        /// </summary>
        private void InitializeControllerRuntime()
        {
            ControllerRuntimeInfo runtimeInfo = new ControllerRuntimeInfo
            {
                TempDirName = "BelviLix Connect for AutoCAD " + AssemblyUtils.GetVersionStr(),
                DialogTitle = "BelviLix Connect " + AssemblyUtils.GetVersionStr(),
                EOWPNamePrefix = "mcca",
                Application = AutoCADAppSettings.TryGetApplicationInfoForReport(),
                BelviLix = AutoCADAppSettings.TryGetBelviLixInfoForReport(),
                Platform = AutoCADAppSettings.TryGetPlatformInfoForReport(),
            };

            // For major versions of 100 or more, the last two digits are added to the prefix; for
            // example, Major 124 gives "24" and the prefix becomes "mcca24". Lower or missing
            // versions keep "mcca".
            if (runtimeInfo.Platform?.Version != null && runtimeInfo.Platform.Version.Major >= 100)
            {
                string majorVersionStr = runtimeInfo.Platform.Version.Major.ToString();

                runtimeInfo.EOWPNamePrefix += majorVersionStr.Substring(majorVersionStr.Length - 2, 2);
            }

            ConfigManager.InitializeRuntime(runtimeInfo);
            ConfigManager.General.PanelVisibilityModified += HandlePanelVisibilityChanged;
        }

        /// <summary>
        /// Removes only the ribbon subscription; the DocumentDestroyed handler added in Initialize
        /// stays attached.
        /// </summary>
        public void Terminate()
        {
            ComponentManager.ItemInitialized -= ComponentManagerItemInitialized;
        }

        private void ComponentManagerItemInitialized(object sender, RibbonItemEventArgs args)
        {
            try
            {
                // If the event concerns a Connect or manufacturer item, or the Connect tab is not
                // yet loaded and visible, the whole UI is refreshed. Otherwise, only the
                // visibility of the panel that holds the item is reapplied.
                if (MCCAppBase.ContainsDalneNexOrBelviLixCloudOrBelviLixConnect(args) ||
                    !UIManager.IsRibbonTabLoadedAndVisible())
                {
                    // The flag stops a nested call on this thread from running TryUpdateUI again;
                    // the finally block resets it even if the update throws.
                    if (!handlingItemInitializedEvent)
                    {
                        try
                        {
                            handlingItemInitializedEvent = true;

                            if (ComponentManager.Ribbon != null)
                            {
                                UIManager.TryUpdateUI();
                            }
                        }
                        finally
                        {
                            handlingItemInitializedEvent = false;
                        }
                    }
                }
                else if (UIManager.IsRibbonTabLoadedAndVisible())
                {
                    // First throws if no tab has this title; the catch below reports it. A panel
                    // is matched when any of its source items has the Id of the initialized item.
                    RibbonPanel panel = ComponentManager.Ribbon.Tabs.First(x => x.Title == "BelviLix Connect")
                        .Panels.FirstOrDefault(x => x.Source.Items.Any(y => y.Id == args.Item.Id));

                    if (panel != null)
                    {
                        SetPanelVisibility(panel);
                    }
                }
            }
            catch (System.Exception ex)
            {
                ErrorUtils.HandleError(ex, true);
            }
        }

        /// <summary>
        /// Reads the panel's manufacturer GUID from its source Id and applies the visibility stored
        /// in the registry. With no usable GUID, key or value, the panel keeps its current
        /// visibility.
        /// </summary>
        private void SetPanelVisibility(RibbonPanel item)
        {
            Guid id = Guid.Empty;
            bool guidParsed = false;

            // Only these Id lengths are parsed. 32 and 36 are a whole GUID without or with
            // hyphens. 65 and 69 use the first 32 characters, and 73 uses the first 36. For
            // example, a 69-character Id is parsed from its first 32 characters. Any other length
            // leaves guidParsed false.
            switch (item.Source.Id.Length)
            {
                case 32: //  123e4567e89b12d3a456426614174000
                case 36:
                    guidParsed = Guid.TryParse(item.Source.Id, out id);
                    break;
                case 65:
                case 69:
                    guidParsed = Guid.TryParse(item.Source.Id.Substring(0, 32), out id);
                    break;
                case 73:
                    guidParsed = Guid.TryParse(item.Source.Id.Substring(0, 36), out id);
                    break;
            }

            // The key is opened read-only, and there is one subkey for each platform type of the
            // runtime.
            RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(@"Software\Welvidor Oy\Manufacturer Apps\Visibility\" +
                ConfigManager.Runtime.Platform.Type.ToString(), false);

            if (guidParsed && registryKey != null && registryKey.GetValueNames().Contains(id.ToString()))
            {
                // A stored value of 1 shows the panel, and any other value, such as 0, hides it.
                // The default 1 only applies if the value disappears after the name check.
                int isVisible = (int)registryKey.GetValue(id.ToString(), 1);
                item.IsVisible = isVisible == 1;
            }
        }

        private void HandlePanelVisibilityChanged(ManufacturerData obj)
        {
            // A manufacturer GUID that cannot be parsed is ignored.
            if (Guid.TryParse(obj.ManufacturerGuid, out Guid id))
            {
                AutoCADUI.TogglePanelVisibility(id);
            }
        }

        private void LoadModulesAndFeatures()
        {
            List<ConnectFeatureInfo> featureInfos = null;

            // When the UI loads on idle, no feature infos are read now and modules get null.
            // UpdateConfigAndUI(true) is then run after the UI manager has been created.
            if (!LoadUIOnIdle)
            {
                featureInfos = ConfigManager.Feature.GetFeatures<ConnectFeatureInfo>();
            }

            LoadAppModules(featureInfos);
            UIManager = new AutoCADUIManager(Apps);

            if (LoadUIOnIdle)
            {
                UpdateConfigAndUI(true);
            }
        }

        /// <summary>
        /// Registers the feature hub with the "FeatureInfo" function name and the IConnectFeature
        /// contract; it runs at the end of LoadAppModules.
        /// </summary>
        protected override void InitializeFeatureHub()
        {
            string functionName = "FeatureInfo";
            Type functionInterfaceType = typeof(IConnectFeature);

            base.InitializeFeatureHub(functionName, functionInterfaceType);
        }

        private void LoadAppModules(List<ConnectFeatureInfo> featureInfos)
        {
            List<Func<List<ConnectFeatureInfo>, IConnectModule>> connectAppInitializerDelegates = new List<Func<List<ConnectFeatureInfo>, IConnectModule>>()
            {
                fi => TryInitializeWelvidorAppModule(fi),
                fi => TryInitializeGenericAppModule(fi),
                fi => TryInitializeTalleLorAppModule(fi),
                fi => TryInitializeDalnebexAppModule(fi),
                fi => TryInitializeEvsarioAppModule(fi),
                fi => TryInitializeBratanoAppModule(fi),
                fi => TryInitializeSymeRelAppModule(fi),
                fi => TryInitializeBrinebexAppModule(fi),
                fi => TryInitializeZalvevelAppModule(fi),
                fi => TryInitializeFenmeRenAppModule(fi),
                fi => TryInitializeCaldalixAppModule(fi),
                fi => TryInitializeBratevelAppModule(fi),
                fi => TryInitializeManufacturerTemplateAppModule(fi),
            };

            // Each initializer runs in turn; a module that returns null is skipped. An exception,
            // such as one thrown by a module constructor before TryInitializeAppModule's own try,
            // is logged as a caution and loading goes on with the next module.
            foreach (Func<List<ConnectFeatureInfo>, IConnectModule> f in connectAppInitializerDelegates)
            {
                try
                {
                    IConnectModule result = f(featureInfos);

                    if (result != null)
                        Apps.Add(result);
                }
                catch (System.Exception ex)
                {
                    ErrorUtils.LogMessage(ex.ToString(), ConnectErrorLevel.Caution);
                }
            }

            TryInitReloadButtonLinks();
            InitializeFeatureHub();
        }

        /// <summary>
        /// AutoCAD command that reruns the ribbon update through the registered instance.
        /// </summary>
        [CommandMethod("MCCAppReloadCUI")]
        public static void LoadCui()
        {
            Instance.UIManager.TryUpdateUI();
        }

        private IConnectModule TryInitializeWelvidorAppModule(List<ConnectFeatureInfo> featureInfos)
        {
            return TryInitializeAppModule(new DalneNex.Connect.AutoCAD.Welvidor.MCCApp(), featureInfos);
        }

        private IConnectModule TryInitializeManufacturerTemplateAppModule(List<ConnectFeatureInfo> featureInfos)
        {
            return TryInitializeAppModule(new DalneNex.Connect.AutoCAD.ManufacturerTemplate.MCCApp(), featureInfos);
        }

        private IConnectModule TryInitializeCaldalixAppModule(List<ConnectFeatureInfo> featureInfos)
        {
            return TryInitializeAppModule(new DalneNex.Connect.AutoCAD.Caldalix.MCCApp(), featureInfos);
        }

        private IConnectModule TryInitializeBratevelAppModule(List<ConnectFeatureInfo> featureInfos)
        {
            return TryInitializeAppModule(new DalneNex.Connect.AutoCAD.Bratevel.MCCApp(), featureInfos);
        }

        private IConnectModule TryInitializeTalleLorAppModule(List<ConnectFeatureInfo> featureInfos)
        {
            return TryInitializeAppModule(new DalneNex.Connect.AutoCAD.TalleLor.MCCApp(), featureInfos);
        }

        private IConnectModule TryInitializeGenericAppModule(List<ConnectFeatureInfo> featureInfos)
        {
            return TryInitializeAppModule(new DalneNex.Connect.AutoCAD.Generic.MCCApp(), featureInfos);
        }

        private IConnectModule TryInitializeDalnebexAppModule(List<ConnectFeatureInfo> featureInfos)
        {
            return TryInitializeAppModule(new DalneNex.Connect.AutoCAD.Dalnebex.MCCApp(), featureInfos);
        }

        private IConnectModule TryInitializeEvsarioAppModule(List<ConnectFeatureInfo> featureInfos)
        {
            return TryInitializeAppModule(new DalneNex.Connect.AutoCAD.Evsario.MCCApp(), featureInfos);
        }

        private IConnectModule TryInitializeBratanoAppModule(List<ConnectFeatureInfo> featureInfos)
        {
            return TryInitializeAppModule(new DalneNex.Connect.AutoCAD.Bratano.MCCApp(), featureInfos);
        }

        private IConnectModule TryInitializeBrinebexAppModule(List<ConnectFeatureInfo> featureInfos)
        {
            return TryInitializeAppModule(new DalneNex.Connect.AutoCAD.Brinebex.MCCApp(), featureInfos);
        }

        private IConnectModule TryInitializeSymeRelAppModule(List<ConnectFeatureInfo> featureInfos)
        {
            return TryInitializeAppModule(new DalneNex.Connect.AutoCAD.SymeRel.MCCApp(), featureInfos);
        }

        private IConnectModule TryInitializeZalvevelAppModule(List<ConnectFeatureInfo> featureInfos)
        {
            return TryInitializeAppModule(new DalneNex.Connect.AutoCAD.Zalvevel.MCCApp(), featureInfos);
        }

        private IConnectModule TryInitializeFenmeRenAppModule(List<ConnectFeatureInfo> featureInfos)
        {
            return TryInitializeAppModule(new DalneNex.Connect.AutoCAD.FenmeRen.MCCApp(), featureInfos);
        }

        /// <summary>
        /// Gives a module only the feature infos whose ModuleKey matches its Key; a null list stays
        /// null. The module is returned even when InitializeOnStartup reports false. In that case
        /// its changes and startup UI are not applied. Any exception is handled and yields null, so
        /// the module is not added to Apps.
        /// </summary>
        public IConnectModule TryInitializeAppModule(MCCAppBase appModule, List<ConnectFeatureInfo> featureInfos)
        {
            try
            {
                if (appModule == null)
                {
                    return null;
                }

                featureInfos = featureInfos?
                    .Where(f => f.ModuleKey == appModule.Key)
                    .ToList();

                if (appModule.InitializeOnStartup(false))
                {
                    // The module's commands take the configured feature infos, as its buttons do.
                    appModule.ApplyChanges(featureInfos);
                    appModule.InitializeModuleUIOnStartup(featureInfos);
                }

                return appModule;
            }
            catch (System.Exception ex)
            {
                ex.HandleError(true);
                return null;
            }
        }

        /// <summary>
        /// Creates a module from its full type name. It returns null unless the object implements
        /// both IConnectModule and IExtensionApplication and is an MCCAppBase. Type.GetType is
        /// asked to throw when the type cannot be found, so that failure is handled below as Fatal.
        /// The result of InitializeOnStartup is ignored, and no feature infos are applied.
        /// </summary>
        public Tuple<IConnectModule, IExtensionApplication> TryLoadAppModule(string appModuleClassFullName)
        {
            try
            {
                object obj = Activator.CreateInstance(Type.GetType(appModuleClassFullName, true));
                var x = new Tuple<IConnectModule, IExtensionApplication>(obj as IConnectModule,
                    obj as IExtensionApplication);

                if (x.Item1 == null || x.Item2 == null)
                {
                    return null;
                }

                if (x.Item1 is MCCAppBase mccAppBase)
                {
                    mccAppBase.InitializeOnStartup(false);
                }
                else
                {
                    return null;
                }

                return x;
            }
            catch (System.Exception ex)
            {
                ex.HandleError(ConnectErrorLevel.Fatal, ConnectErrorCode.GeneralFailure, true);
                return null;
            }
        }

        private void DocumentManager_DocumentDestroyed(object sender, DocumentDestroyedEventArgs e)
        {
            // Saves the user's ribbon layout each time any document is closed.
            AutoCADUI.SaveUserLayout();
        }
    }
}

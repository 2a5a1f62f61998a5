using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using DalneNex.Connect.App.Managers.UI;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Commands;
using DalneNex.Connect.Common.Data;
using RenriRix;
using RenriRix.Data;
using RenriRix.Data.Config;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace DalneNex.Connect.App
{
    /// <summary>
    /// Base of the Connect app of a CAD platform: configuration, about box, the modules' UI, the feature hub and the
    /// reload command's links.
    /// </summary>
    public abstract class MCCPlatformAppBase
    {
        /// <summary>
        /// What the app asks the configuration for.
        /// </summary>
        protected abstract ConfigParameter ConfigParameter { get; }

        protected abstract CommonSettings AllCommonSettings { get; }

        /// <summary>
        /// The loader assembly that created the app.
        /// </summary>
        public Assembly Loader { get; set; }

        protected Stopwatch InitTimer { get; } = new Stopwatch();

        /// <summary>
        /// Version of the platform (e.g. the AutoCAD year).
        /// </summary>
        protected string versionNumber;

        /// <summary>
        /// True when the configuration is not loaded at start: the modules then build their UI from their defaults,
        /// and the configuration and UI are updated when the platform is idle.
        /// </summary>
        protected bool LoadUIOnIdle { get; private set; }

        protected AutoCADUIManager UIManager { get; set; }

        protected FeatureHub FeatureHub { get; private set; }

        protected void InitializeAboutBox()
        {
            ConfigManager.AboutInfo = new AboutAppInfo
            {
                Title = AllCommonSettings.AppName,
                Version = GenericUtils.GetVersionNumber(GetType().Assembly),
                Description = versionNumber
            };
        }

        /// <summary>
        /// Loads the configuration now, unless loadOnIdle; when it cannot be had online now, LoadUIOnIdle is set.
        /// </summary>
        protected bool TryInitializeConfigManager(bool loadOnIdle, bool showErrors)
        {
            try
            {
                if (!loadOnIdle && ConfigManager.TrySetupConfig(ConfigParameter))
                {
                    LoadUIOnIdle = false;
                    return true;
                }
            }
            catch (Exception ex)
            {
                if (showErrors)
                    ex.HandleError();
                else
                    ErrorUtils.LogMessage(ex.ToString(), Common.Enums.ConnectErrorLevel.Warning);
            }
            LoadUIOnIdle = true;
            return false;
        }

        /// <summary>
        /// Loads the configuration again and gives the modules their configured features, then rebuilds the UI; on
        /// idle, once when the platform is next idle. Without configured features (e.g. the fallback configuration)
        /// the modules keep theirs.
        /// </summary>
        protected bool UpdateConfigAndUI(bool onIdle)
        {
            if (onIdle)
            {
                EventHandler handler = null;
                handler = (sender, e) =>
                {
                    AcadApp.Idle -= handler;
                    UpdateConfigAndUI(false);
                };
                AcadApp.Idle += handler;
                return true;
            }

            try
            {
                ConfigManager.TrySetupConfig(ConfigParameter);
                var features = ConfigManager.Feature.GetFeatures<ConnectFeatureInfo>();
                if (features.Count == 0)
                    return UIManager.TryUpdateUI();
                return UIManager.TryUpdateFeaturesAndUI(features);
            }
            catch (Exception ex)
            {
                ex.HandleError();
                return false;
            }
        }

        protected abstract void InitializeFeatureHub();

        /// <summary>
        /// Starts the feature hub with every feature class of the loaded assemblies: a non-abstract class that implements
        /// functionInterfaceType and holds its feature info in the static property functionName.
        /// </summary>
        protected void InitializeFeatureHub(string functionName, Type functionInterfaceType)
        {
            var features = new Dictionary<string, Type>();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                catch (Exception)
                {
                    continue;
                }
                foreach (var type in types.Where(t => !t.IsAbstract && functionInterfaceType.IsAssignableFrom(t)))
                {
                    var info = type.GetProperty(functionName, BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as FeatureData
                        ?? type.GetField(functionName, BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as FeatureData;
                    if (!string.IsNullOrEmpty(info?.Key) && !features.ContainsKey(info.Key))
                        features.Add(info.Key, type);
                }
            }
            FeatureHub = new FeatureHub(features, AllCommonSettings.PluginUpdater);
        }

        /// <summary>
        /// Links the reload command to this app: reloading loads the configuration and rebuilds the UI.
        /// </summary>
        protected bool TryInitReloadButtonLinks()
        {
            try
            {
                ReloadCommandLogic.ReloadRequested = () => UpdateConfigAndUI(false);
                return true;
            }
            catch (Exception ex)
            {
                ErrorUtils.LogMessage(ex.ToString(), Common.Enums.ConnectErrorLevel.Warning);
                return false;
            }
        }
    }
}

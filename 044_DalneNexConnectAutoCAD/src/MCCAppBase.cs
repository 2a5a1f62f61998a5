using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Windows;
using BelviLix.Plugins.CAD.Utils;
using BelviLix.Plugins.MagiDefines;
using DalneNex.Connect.AutoCAD.Utils;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.Enums;
using DalneNex.Connect.Common.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Globalization;
using System.Reflection;
using System.Windows;

namespace DalneNex.Connect.AutoCAD
{
	/// <summary>
	/// Main class for DalneNex AutoCAD plugin. By default, named "MCCApp" in ACAD.
	/// </summary>
	public abstract class MCCAppBase : ConnectModuleBase, IConnectModule
	{
		/// <summary>
		/// Whether currently handles ComponentManager.ItemInitialized event
		/// </summary>
		protected bool handlingItemInitializedEvent = false;

		/// <summary>
		/// Instance of <see cref="AutoCADUI"/> class
		/// </summary>
		protected AutoCADUI acadUI;

		/// <summary>
		/// Version of AutoCAD. 
		/// </summary>
		protected string versionNumber;

		#region ConnectModuleBase/IConnectModule implementation

		/// <summary>
		/// Constructor relating ConnectModuleBase implementation.
		/// </summary>
		protected MCCAppBase() { }

		/// <summary>
		/// Load module and initialize as settings-info.
		/// When successfull updates IsLoaded property to true after this call ends.
		/// Goes also through IConnectFeature classes and prepares those for
		/// later initing when corresponding IConnectFeature methods are invoked.
		/// </summary>
		/// <typeparam name="T">Type of application settings to initiate to.</typeparam>
		/// <param name="appSettings">Settings to init according to given - nullable in case of error.</param>
		public override void LoadModule<T>(bool checkForUpdates, out T appSettings, params object[] parameters)
		{
			// The AutoCAD year is stored as text for later use by the module.
			versionNumber = ACADUtils.GetAutoCADYear().ToString();

			CultureInfo cultureInfo = new(Autodesk.AutoCAD.Runtime.SystemObjects.DynamicLinker.ProductLcid);

			//Set culture so that DalneNex settings and commands gets loaded correctly 
			using (CultureSettings session = new(MCUtils.GetBelviLixLanguage()))
			{
				// Settings are created and initialized inside the BelviLix language culture so that
				// localized settings and commands load in that language; the culture ends with the
				// block.
				appSettings = (T)Activator.CreateInstance(typeof(T));
				appSettings.Initialize(checkForUpdates);
			}

            // The calling assembly is searched for features, so this must be invoked from the
            // assembly that holds them.
            InitializeFeatureListForModule(Assembly.GetCallingAssembly());
			// Set only after settings and features loaded; an exception above leaves the module
			// unloaded.
			IsLoaded = true;
		}

		/// <summary>
		/// Initializes feature list for this module.
		/// </summary>
		/// <param name="assembly">Assembly to search connect features from.</param>
		private void InitializeFeatureListForModule(Assembly assembly)
        {
			InitializeFeatureListForModule<IConnectFeature>(assembly);
        }

        #endregion

        #region IConnectModule implementation

        /// <summary>
        /// Initialize module on startup.
        /// </summary>
        /// <param name="checkForUpdates">Whether to check for updates.</param>
        /// <returns>Initialization succeeded or no.</returns>
        public abstract bool InitializeOnStartup(bool checkForUpdates);

        /// <summary>
        /// Initialize User Interface on startup for given features.
        /// </summary>
        /// <param name="featureInfos">Features to initialize User Interface for.</param>
        /// <returns>Initialization succeeded or no.</returns>
        public abstract bool InitializeModuleUIOnStartup(List<ConnectFeatureInfo> featureInfos = null);

        /// <summary>
        /// Initialize and update User Interface according to given settings.
        /// </summary>
        /// <returns>Initialization succeeded or no.</returns>
        public bool InitializeModuleUIOnStartup(ApplicationSettings allSettings)
        {
            try
            {
				using CultureSettings session = new(MCUtils.GetBelviLixLanguage());

                // The UI object is created even without a ribbon, so later calls such as
                // TryUpdateModuleUI find it present.
                acadUI = new AutoCADUI(allSettings.AutoCADSettings);

                // The ribbon may not exist yet at startup; the tab is then created later from the
                // ribbon item event.
                if (ComponentManager.Ribbon != null)
                {
                    acadUI.CreateUI();
                }
            }
            catch (Exception e)
            {
                // Errors are logged and reported as a failed start rather than propagated to
                // AutoCAD.
                e.HandleError(ConnectErrorCode.UI_CREATION_ERROR);
                return false;
            }
            return true;
        }

		/// <summary>
		/// Attempts to re-create ribbon-tab/button set.
		/// Does not throw exceptions.
		/// </summary>
		/// <returns>Succeeded.</returns>
		public bool TryUpdateModuleUI()
        {
			try
			{
				using CultureSettings session = new(MCUtils.GetBelviLixLanguage());

				// Throws if startup UI creation never assigned the UI object; that case is
				// swallowed and reported as false.
				acadUI.CreateUI();
				return true;
			}
			catch (Exception) { }
			return false;
		}

        // Terminate method for ACAD module
        public void Terminate()
        {
        }

        /// <summary>
        /// Event handler for the ComponentManager.ItemInitialized event.
        /// Handles sender and arguments and initializes and creates DalneNex UI
        /// -> Ribbon Tab &amp; Ribbon buttons.
        /// </summary>
        /// <param name="sender">Caller object.</param>
        /// <param name="args">Passed arguments.</param>
        protected virtual void ComponentManagerItemInitialized(object sender, RibbonItemEventArgs args)
        {
            // Make sure no event handling loop, if user switches to and from DalneNex tab several tims rapidly
            if (ContainsDalneNexOrBelviLixCloudOrBelviLixConnect(args) && !handlingItemInitializedEvent)
            {
                // The flag keeps a reentrant event raised while the UI is rebuilt from starting
                // another rebuild.
                handlingItemInitializedEvent = true;

                if (ComponentManager.Ribbon != null)
                {
                    acadUI.CreateUI();
                }

                // If CreateUI throws, the flag stays set and later events are ignored.
                handlingItemInitializedEvent = false;
            }
        }

		/// <summary>
		/// Checks if given <see cref="RibbonItemEventArgs"/> contains DalneNex or BelviLix{s}Cloud in it.
		/// </summary>
		/// <param name="args">Arguments to check. Contains <see cref="RibbonItemEventArgs.Item"/>,
		/// a <see cref="RibbonItem"/> instance with <see cref="RibbonItem.Name"/> and <see cref="RibbonItem.Text"/></param>
		/// <returns>Bool value to indicate is given args containing DalneNex or BelviLixCloud</returns>
		public static bool ContainsDalneNexOrBelviLixCloudOrBelviLixConnect(RibbonItemEventArgs args)
		{
			// Either the item name or its display text may carry the product name.
			return args?.Item != null && (ContainsDalneNexOrBelviLixCloudOrBelviLixConnect(args.Item.Name) || ContainsDalneNexOrBelviLixCloudOrBelviLixConnect(args.Item.Text));
		}

        /// <summary>
        /// Checks if given string value contains DalneNex or BelviLix{s}Cloud
        /// </summary>
        /// <param name="value">String value to check</param>
        /// <returns>Bool value to indicate is value containing DalneNex or BelviLixCloud</returns>
        public static bool ContainsDalneNexOrBelviLixCloudOrBelviLixConnect(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // Lower-casing and removing spaces lets "BelviLix Cloud" and "Belvilix connect" both
                // match.
                value = value.ToLower().Replace(" ", "");
                return value.Contains("dalnenex") || value.Contains("belvilixcloud") || value.Contains("belvilixconnect");
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Query whether our ribbon tab exists or not.
        /// </summary>
        /// <returns>Ribbon tabs/module exists.</returns>
        public override bool IsRibbonTabVisible() => acadUI.RibbonTabsExist(true);
    }
}

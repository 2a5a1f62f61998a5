namespace BelviLix.PluginManager.PluginManagerLib.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("BelviLix.PluginManager.PluginManagerLib.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Plugin Manager.
        /// </summary>
        public static string ApplicationName {
            get {
                return ResourceManager.GetString("ApplicationName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Checking available plug-ins....
        /// </summary>
        public static string CheckingPlugins {
            get {
                return ResourceManager.GetString("CheckingPlugins", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Checking updates....
        /// </summary>
        public static string CheckingUpdates {
            get {
                return ResourceManager.GetString("CheckingUpdates", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Downloading plug-in .
        /// </summary>
        public static string DownloadingPlugin {
            get {
                return ResourceManager.GetString("DownloadingPlugin", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to is downloaded and ready to install..
        /// </summary>
        public static string DownloadReady {
            get {
                return ResourceManager.GetString("DownloadReady", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Errors when installing the file .
        /// </summary>
        public static string ErrorsWhenInstallingFile {
            get {
                return ResourceManager.GetString("ErrorsWhenInstallingFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Errors when updating the file .
        /// </summary>
        public static string ErrorsWhenUpdatingFile {
            get {
                return ResourceManager.GetString("ErrorsWhenUpdatingFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installing.
        /// </summary>
        public static string Install {
            get {
                return ResourceManager.GetString("Install", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installation complete.
        /// </summary>
        public static string InstallationComplete {
            get {
                return ResourceManager.GetString("InstallationComplete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The installation was interrupted..
        /// </summary>
        public static string InstallationProcessInterrupted {
            get {
                return ResourceManager.GetString("InstallationProcessInterrupted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installing completed with errors.
        /// </summary>
        public static string InstallingCompleteWithErrors {
            get {
                return ResourceManager.GetString("InstallingCompleteWithErrors", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to is installed. Restart BelviLix for AutoCAD to use it..
        /// </summary>
        public static string NotificationRestartMcAca {
            get {
                return ResourceManager.GetString("NotificationRestartMcAca", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to is installed. Restart BelviLix for Revit to use it..
        /// </summary>
        public static string NotificationRestartMcRevit {
            get {
                return ResourceManager.GetString("NotificationRestartMcRevit", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Plug-in.
        /// </summary>
        public static string Plugin {
            get {
                return ResourceManager.GetString("Plugin", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Close AutoCAD before you install the update..
        /// </summary>
        public static string RestartAcadBeforePluginUpdate {
            get {
                return ResourceManager.GetString("RestartAcadBeforePluginUpdate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to is updated. Restart BelviLix for AutoCAD before using it..
        /// </summary>
        public static string RestartMcAcaBeforeUsingPlugin {
            get {
                return ResourceManager.GetString("RestartMcAcaBeforeUsingPlugin", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to is updated. Restart BelviLix for Revit before using it..
        /// </summary>
        public static string RestartMcRevitBeforeUsingPlugin {
            get {
                return ResourceManager.GetString("RestartMcRevitBeforeUsingPlugin", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Close Revit before you install the update..
        /// </summary>
        public static string RestartRevitBeforePluginUpdate {
            get {
                return ResourceManager.GetString("RestartRevitBeforePluginUpdate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to was installed successfully..
        /// </summary>
        public static string SuccessfulInstalled {
            get {
                return ResourceManager.GetString("SuccessfulInstalled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Updating completed with errors.
        /// </summary>
        public static string UpdatingCompleteWithErrors {
            get {
                return ResourceManager.GetString("UpdatingCompleteWithErrors", resourceCulture);
            }
        }
    }
}

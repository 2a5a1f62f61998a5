namespace DalneNex.Connect.Common
{
    /// <summary>
    /// Settings every module has: names, type, platform, cache folder and the update checker.
    /// </summary>
    public abstract class CommonSettings
    {
        /// <summary>
        /// Kind of application a module is.
        /// </summary>
        public enum ApplicationType
        {
            Unknown = 0,
            AutoCAD,
            Revit,
            Manufacturer,
            ABC
        }

        /// <summary>
        /// The CAD platform a module runs in.
        /// </summary>
        public enum CADPlatForm
        {
            Unknown = 0,
            AutoCAD,
            Revit,
            BricsCAD,
            BelviLix
        }

        protected bool CommonSettingsInitialized = false;

        public virtual bool IsInitialized => CommonSettingsInitialized;

        public string AppName { get; set; }
        public ApplicationType AppType { get; set; }
        public string ManufacturerName { get; set; }
        public CADPlatForm Platform { get; set; }
        public bool PlainUseSupported { get; set; }
        public string CacheFolder { get; set; }
        public bool CheckForUpdates { get; set; }
        public UpdateCheckerBase PluginUpdater { get; set; }

        public abstract void Initialize(bool checkForUpdates, params object[] parameters);

        public void InitializeCommonSettings(bool checkForUpdates)
        {
            CheckForUpdates = checkForUpdates;
            CommonSettingsInitialized = true;
        }
    }

    /// <summary>
    /// Where a module's buttons go on the ribbon.
    /// </summary>
    public class UISettings
    {
        public string TabName { get; set; }
        public System.Collections.Generic.List<string> TabNames { get; set; } = new System.Collections.Generic.List<string>();
        public string PanelName { get; set; }
        public string PanelId { get; set; }
        public string AssemblyName { get; set; }
    }
}

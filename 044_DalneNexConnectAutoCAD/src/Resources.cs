/*
 * Looks up the add-on's user texts through one lazily created ResourceManager over the
 * "DalneNex.Connect.AutoCAD.Resources" resources of this assembly, with each static property
 * reading its key under Culture. Every property asks the manager again on each access, so setting
 * Culture changes the texts returned from then on; a key the resources lack gives null instead of
 * a text.
 */
using System.Globalization;
using System.Resources;

namespace DalneNex.Connect.AutoCAD
{
    /// <summary>
    /// The texts of the module layer and its modules (Resources.resx; it was not in the first commit, its texts are
    /// written from the names and uses).
    /// </summary>
    public class Resources
    {
        /// <summary>
        /// Holds the single manager shared by all the text properties once the ResourceManager
        /// property has been read.
        /// </summary>
        private static ResourceManager resourceManager;

        /// <summary>
        /// The ??= builds the manager on the first read only and reuses it afterwards; the base
        /// name has to equal the full name of the embedded resources (namespace plus file name), or
        /// every lookup fails.
        /// </summary>
        public static ResourceManager ResourceManager =>
            resourceManager ??= new ResourceManager("DalneNex.Connect.AutoCAD.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// While null, lookups use the calling thread's current UI culture and fall back to the
        /// neutral resources when that culture has no entry.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static string AboutApp => ResourceManager.GetString("AboutApp", Culture);

        public static string AboutAppTooltip => ResourceManager.GetString("AboutAppTooltip", Culture);

        public static string BelviLixNotLoaded => ResourceManager.GetString("BelviLixNotLoaded", Culture);

        public static string ConnectToEPJProject => ResourceManager.GetString("ConnectToEPJProject", Culture);

        public static string ConnectToMEPProject => ResourceManager.GetString("ConnectToMEPProject", Culture);

        public static string Contact => ResourceManager.GetString("Contact", Culture);

        public static string ContactTooltip => ResourceManager.GetString("ContactTooltip", Culture);

        public static string ErrorGetBelviLixDatasetFailed => ResourceManager.GetString("ErrorGetBelviLixDatasetFailed", Culture);

        public static string ErrorToAddProduct => ResourceManager.GetString("ErrorToAddProduct", Culture);

        public static string ErrorToAddProductToEPJ => ResourceManager.GetString("ErrorToAddProductToEPJ", Culture);

        public static string ErrorToAddProductToMEP => ResourceManager.GetString("ErrorToAddProductToMEP", Culture);

        public static string GenericSearch => ResourceManager.GetString("GenericSearch", Culture);

        public static string GenericSearchLongDescription => ResourceManager.GetString("GenericSearchLongDescription", Culture);

        public static string GenericSearchToolTip => ResourceManager.GetString("GenericSearchToolTip", Culture);

        /// <summary>
        /// MCUtils.IsBelviLixLoaded shows this text when the add-on is not loaded or is older than
        /// the asked minimum version and showError is set.
        /// </summary>
        public static string InstallBelviLixVersion => ResourceManager.GetString("InstallBelviLixVersion", Culture);

        public static string MissingQPD => ResourceManager.GetString("MissingQPD", Culture);

        public static string OnlineHelp => ResourceManager.GetString("OnlineHelp", Culture);

        public static string OnlineHelpTooltip => ResourceManager.GetString("OnlineHelpTooltip", Culture);

        public static string Reload => ResourceManager.GetString("Reload", Culture);

        public static string ReloadTooltip => ResourceManager.GetString("ReloadTooltip", Culture);

        public static string Settings => ResourceManager.GetString("Settings", Culture);

        public static string SettingsTooltip => ResourceManager.GetString("SettingsTooltip", Culture);

        public static string Tools => ResourceManager.GetString("Tools", Culture);
    }
}

using System.Globalization;
using BelviLix.Plugins.MagiCOM;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Enums;

namespace DalneNex.Connect.AutoCAD.Utils
{
    /// <summary>
    /// Helpers over AutoCAD and the BelviLix add-on: languages and the add-on's version check.
    /// </summary>
    public static partial class MCUtils
    {
        /// <summary>
        /// AutoCAD's user interface language.
        /// </summary>
        public static CultureInfo GetLanguage() =>
            CultureInfo.GetCultureInfo(Autodesk.AutoCAD.Runtime.SystemObjects.DynamicLinker.ProductLcid);

        /// <summary>
        /// The language (culture name) of the open BelviLix project; AutoCAD's language when the add-on reports none.
        /// </summary>
        public static string GetBelviLixLanguage()
        {
            var settings = MagiComUtils.GetMagiComUtilsInstance().ReadPlatformSettings();
            if (settings != null && settings.TryGetValue("Language", out var language) && !string.IsNullOrEmpty(language))
            {
                try
                {
                    return CultureInfo.GetCultureInfo(language).Name;
                }
                catch (CultureNotFoundException)
                {
                }
            }
            return GetLanguage().Name;
        }

        public static bool IsBelviLixLoaded(bool showError) => IsBelviLixLoaded(0, showError);

        /// <summary>
        /// Whether BelviLix of at least the version (yyyymmdd) is loaded; with showError the user is asked to install a
        /// newer one.
        /// </summary>
        public static bool IsBelviLixLoaded(int minimumVersion, bool showError)
        {
            bool loaded = MagiComUtils.GetMagiComUtilsInstance().IsBelviLixLoaded(minimumVersion);
            if (!loaded && showError)
            {
                ErrorUtils.ShowErrorMessage(Resources.InstallBelviLixVersion, ConnectErrorCode.BelviLixNotLoaded);
            }
            return loaded;
        }
    }
}

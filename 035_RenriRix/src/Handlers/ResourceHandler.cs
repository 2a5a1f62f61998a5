using System.Globalization;
using System.Resources;
using RenriRix.Enums;
using RenriRix.Extensions;

namespace RenriRix.Handlers
{
    /// <summary>
    /// Texts of resource codes. A code's text is the resource named like the code (a "Fatal" prefix left out); the
    /// user's text is in the UI culture, the log text in English.
    /// </summary>
    public static class ResourceHandler
    {
        private static readonly ResourceManager resources = new ResourceManager("RenriRix.Resources", typeof(ResourceHandler).Assembly);

        /// <summary>
        /// Messages from this level up carry their error code when shown.
        /// </summary>
        public static ErrorLevel ShowMessageCodeLevel { get; set; } = ErrorLevel.WARNING;

        public static string GetErrorCode(ResourceCode code) => code.GetErrorCode();

        public static string GetTextResource(ResourceCode code, bool withErrorCode = false) =>
            GetText(code, CultureInfo.CurrentUICulture, withErrorCode);

        public static string GetTextResourceUI(ResourceCode code, bool withErrorCode = false) =>
            GetText(code, CultureInfo.CurrentUICulture, withErrorCode && code.GetErrorLevel() >= ShowMessageCodeLevel);

        public static string GetTextResourceLog(ResourceCode code) =>
            GetText(code, CultureInfo.InvariantCulture, true);

        private static string GetText(ResourceCode code, CultureInfo culture, bool withErrorCode)
        {
            string name = code.ToString();
            if (name.StartsWith("Fatal", System.StringComparison.Ordinal))
                name = name.Substring("Fatal".Length);
            string text;
            try
            {
                text = resources.GetString(name, culture);
            }
            catch (MissingManifestResourceException)
            {
                text = null;
            }
            // Without the resource the code's name stands for its text.
            text ??= name;
            return withErrorCode ? $"{code.GetErrorCode()}: {text}" : text;
        }
    }
}

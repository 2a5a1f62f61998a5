using System;
using System.Threading;

namespace BelviLix.AutoDesign.Common.Utils
{
    /// <summary>
    /// Gets or sets language setting for the current instance of app, 
    /// uses given culture for culture and UI culture while retaining 
    /// previous settings for culture and UI culture until the instance 
    /// is disposed. Use this with using() or null the dispose when restoring
    /// back to previous values.
    /// </summary>
    public class CultureSettings : IDisposable
    {
        /// <summary>
        /// Used when the requested culture cannot be created.
        /// </summary>
        private const string FallbackCulture = "en";
        /// <summary>
        /// Set, if there was an exception while retaining previous culture info.
        /// </summary>
        public Exception SetLanguageException { get; private set; }

        /// <summary>
        /// Active culture for the app
        /// </summary>
        public System.Globalization.CultureInfo ActiveCulture { get; private set; }

        /// <summary>
        /// Active ui culture for the app
        /// </summary>
        public System.Globalization.CultureInfo ActiveUICulture { get; private set; }

        /// <summary>
        /// Contains previous culture info
        /// </summary>
        public System.Globalization.CultureInfo PreviousCulture { get; private set; }

        /// <summary>
        /// Contains previous ui culture info
        /// </summary>
        public System.Globalization.CultureInfo PreviousUICulture { get; private set; }

        /// <summary>
        /// True, if there was an exception while retaining previous UI culture info.
        /// </summary>
        public bool LocalizationFailed => SetLanguageException != null;

        /// <summary>
        /// Selects and stores current culture for the app. Won't throw.
        /// </summary>
        /// <param name="culture">Language to use, for example "fi" or "fi-FI", neutral cultures are prefered.</param>
        public CultureSettings(string culture)
        {
            // No culture is applied and the previous cultures are not captured, so Dispose
            // restores nothing.
            if (string.IsNullOrWhiteSpace(culture))
            {
                SetLanguageException = new ArgumentNullException(nameof(culture));
                return;
            }

            // Captured before any change so that Dispose can restore them.
            this.PreviousCulture = Thread.CurrentThread.CurrentCulture;
            this.PreviousUICulture = Thread.CurrentThread.CurrentUICulture;

            TrySetLanguage(culture);
        }

        /// <summary>
        /// Attempts to set the given language as current culture and UI culture of the Thread.
        /// If it fails, current culture is set as given fallback, by default in English.
        /// </summary>
        /// <param name="culture">Language culture string, for example "fi" or "fi-FI"</param>
        /// <returns>True if successful</returns>
        public bool TrySetLanguage(string culture)
        {
            // A failure is recorded, but the thread has already been switched to the fallback
            // culture.
            if (!TrySetLanguage(culture, out Exception ex))
            {
                SetLanguageException = ex;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Attempts to set the given language as current culture and UI culture of the Thread.
        /// If it fails, current culture is set as given fallback, by default in English.
        /// </summary>
        /// <param name="culture">Language culture string, for example "fi" or "fi-FI"</param>
        /// <param name="exception">Exception occurred, or null if succeeded</param>
        /// <returns>True if successful</returns>
        bool TrySetLanguage(string culture, out Exception exception)
        {
            try
            {
                SetLanguage(culture);
                exception = null;
                return true;
            }
            catch (Exception error)
            {
                exception = error;
            }

            // On fail fallback
            SetLanguage(FallbackCulture);

            return false;
        }

        /// <summary>
        /// Sets the given language as current culture and UI culture of the Thread.
        /// May throw.
        /// </summary>
        /// <param name="culture">Language culture string, for example "fi" or "fi-FI"</param>
        public void SetLanguage(string culture)
        {
            // Only the neutral part is used, so "fi-FI" becomes "fi" and region formats are never
            // applied.
            if (culture.Contains("-"))
            {
                culture = culture.Split('-')[0];
            }
            // Throws CultureNotFoundException for an unknown name. Null input throws a
            // NullReferenceException on Contains.
            SetLanguage(new System.Globalization.CultureInfo(culture));
        }

        /// <summary>
        /// Sets the given language as current culture and UI culture of the Thread.
        /// </summary>
        /// <param name="culture">Language culture</param>
        void SetLanguage(System.Globalization.CultureInfo culture)
        {
            // Changes only the calling thread, and culture and UI culture are always set to the
            // same value.
            Thread.CurrentThread.CurrentCulture = culture;
            this.ActiveCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            this.ActiveUICulture = culture;
        }

        /// <summary>
        /// Restore previous cultures to the app.
        /// </summary>
        public void Dispose()
        {
            // Both are null only when the constructor returned early, and then the current
            // cultures are left as they are.
            if (PreviousCulture != null && PreviousUICulture != null)
            {
                Thread.CurrentThread.CurrentCulture = PreviousCulture;
                Thread.CurrentThread.CurrentUICulture = PreviousUICulture;
            }
        }
    }
}

using System;
using System.Globalization;
using System.Threading;

namespace DalneNex.Connect.Common
{
    /// <summary>
    /// Runs code in a language: the thread's culture and UI culture are set for the lifetime of the object and put back
    /// when it is disposed. An empty or unknown language leaves the cultures as they are.
    /// </summary>
    public sealed class CultureSettings : IDisposable
    {
        private readonly CultureInfo previousCulture;
        private readonly CultureInfo previousUICulture;

        public CultureSettings(string language)
            : this(TryGetCulture(language))
        {
        }

        public CultureSettings(CultureInfo culture)
        {
            previousCulture = Thread.CurrentThread.CurrentCulture;
            previousUICulture = Thread.CurrentThread.CurrentUICulture;
            if (culture != null)
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        private static CultureInfo TryGetCulture(string language)
        {
            if (string.IsNullOrEmpty(language))
                return null;
            try
            {
                return CultureInfo.GetCultureInfo(language);
            }
            catch (CultureNotFoundException)
            {
                return null;
            }
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = previousCulture;
            Thread.CurrentThread.CurrentUICulture = previousUICulture;
        }
    }
}

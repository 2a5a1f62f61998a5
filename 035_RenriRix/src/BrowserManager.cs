using RenriRix.Enums;

namespace RenriRix
{
    /// <summary>
    /// Owner of the product-selection browser window. There is an instance only while such a window exists.
    /// </summary>
    public class BrowserManager
    {
        private static BrowserManager instance;

        public static bool HasInstance => instance != null;

        public static BrowserManager Instance => instance;

        /// <summary>
        /// Shows a message in the open browser window's info bar; false when no window can show it.
        /// </summary>
        public bool ShowMessage(string message, ErrorLevel level) => false;
    }
}

using System.Windows.Controls;
using EO.WebBrowser;

namespace RenriRix.Views
{
    /// <summary>
    /// The page of the browser window that shows the product page.
    /// </summary>
    public class WebBrowserView : Page
    {
        public WebBrowserView(WebView webView)
        {
            WebView = webView;
            Title = "WebBrowser";
        }

        public WebView WebView { get; }
    }
}

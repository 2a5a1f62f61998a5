using System.Windows;

namespace RenriRix.Views
{
    /// <summary>
    /// The browser window: a frame that shows the active view (product page, settings, multi insert) and an info bar.
    /// </summary>
    public partial class MainWindowView : Window
    {
        public MainWindowView()
        {
            InitializeComponent();
        }

        public Window Window => this;

        public bool IsCloseButtonEnabled { get; set; } = true;

        public bool ShowCloseButton { get; set; } = true;
    }
}

using System.Windows.Controls;
using RenriRix.Enums;
using RenriRix.Extensions;
using RenriRix.ViewModels;
using RenriRix.Views;

namespace RenriRix.Handlers
{
    /// <summary>
    /// Owner of the browser window; the window is made on first use, on the thread that asks for it (the UI thread).
    /// </summary>
    public class WindowManager
    {
        private static readonly object instanceLock = new object();
        private static WindowManager instance;
        private MainWindowView mainWindowView;

        public static WindowManager Instance
        {
            get
            {
                lock (instanceLock)
                    return instance ??= new WindowManager();
            }
        }

        public MainWindowView MainWindowView
        {
            get
            {
                lock (instanceLock)
                    return mainWindowView ??= new MainWindowView();
            }
        }

        /// <summary> The window's view model, made with its settings page on first use. </summary>
        public MainWindowViewModel MainWindowViewModel { get; private set; }

        /// <summary> Shows the window on the given view (the settings at their general page, a given page as that view); false when there is no such view. </summary>
        public bool ShowView(AppView view, Page page = null)
        {
            var window = MainWindowView;
            if (MainWindowViewModel == null)
            {
                MainWindowViewModel = new MainWindowViewModel(window.Dispatcher, window);
                window.DataContext = MainWindowViewModel;
                var settings = new SettingsView(window.Dispatcher);
                settings.ViewModel.Navigate(SettingsSubView.General, false, false);
                MainWindowViewModel.SetOrAddView(AppView.Settings, settings);
            }
            if (page != null)
                MainWindowViewModel.SetOrAddView(view, page);
            if (!MainWindowViewModel.TryNavigate(view, true))
                return false;
            window.Show();
            return true;
        }
    }
}

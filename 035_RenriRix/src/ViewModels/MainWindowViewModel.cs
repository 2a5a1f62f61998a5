/*
 * Drives the main window's toolbar, info popup and closing behaviour, on top of the
 * page-navigation base class. The constructor creates the toolbar commands, which read and flip
 * the WindowButtonsMaximized flag. After each navigation or toggle, every public RelayCommand
 * property is found by reflection and its CanExecute is re-queried. Each Closing event consumes a
 * one-shot action set through SetNextClosingAction, falling back to hiding the window. ShowMessage
 * marshals to the dispatcher to colour a label and place it in a popup along the bottom of the
 * window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Threading;
using RenriRix.Data;
using RenriRix.Enums;
using RenriRix.Extensions;
using RenriRix.Factories;
using RenriRix.Handlers;
using RenriRix.Utils;
using RenriRix.Views;

namespace RenriRix.ViewModels
{
    public class MainWindowViewModel : ViewModelWithNavigationBase
    {
        /// <summary>
        /// Used whenever no override is pending, so a plain close only hides the window.
        /// </summary>
        private static ClosingActionType defaultWindowClosingAction = ClosingActionType.HIDE;
        /// <summary>
        /// Holds the override for the next Closing event only; the WindowClosingAction getter
        /// resets it after reading.
        /// </summary>
        private ClosingActionType nextClosingAction = defaultWindowClosingAction;
        /// <summary>
        /// Public and static, and read by each new instance's property initializers, so changing it
        /// affects only view models created afterwards.
        /// </summary>
        public static bool WindowButtonsMaximizedInitialValue = true;
        private readonly object lockShowMessage = new object();

        /// <summary>
        /// Reading has a side effect: it returns the pending action and restores the default, so
        /// one SetNextClosingAction call applies to exactly one close. For example,
        /// SetNextClosingAction(CLOSE) lets the next close through, and the close after that hides
        /// again.
        /// </summary>
        private ClosingActionType WindowClosingAction
        {
            get
            {
                ClosingActionType action = nextClosingAction;
                ClearNextClosingAction();
                return action;
            }
        }

        internal void SetNextClosingAction(ClosingActionType action)
        {
            nextClosingAction = action;
        }

        /// <summary>
        /// Withdraws a pending action before any Closing event consumes it.
        /// </summary>
        internal void ClearNextClosingAction()
        {
            nextClosingAction = defaultWindowClosingAction;
        }

        private MainWindowView View { get; set; }
        private SettingsView SettingsView { get; set; }
        /// <summary>
        /// Null until a SettingsView has been registered through SetOrAddView.
        /// </summary>
        private SettingsViewModel SettingsViewModel
        {
            get { return SettingsView?.ViewModel; }
        }
        private WebBrowserView BrowserView { get; set; }

        /// <summary>
        /// Navigator comes from the view's frame and may be null, in which case navigation does not
        /// refresh the commands. The view itself must be non-null, because Closing is subscribed
        /// unconditionally below.
        /// </summary>
        public MainWindowViewModel(Dispatcher dispatcher, MainWindowView view) : base(dispatcher, view?.ActiveViewContrainer?.NavigationService)
        {
            View = view;
            if (Navigator != null) Navigator.Navigated += NavigatorOnNavigated;

            MaximizeButtonsCommand = new RelayCommand(MaximizeButtonsCanExecute, MaximizeButtonsExecute);
            MinimizeButtonsCommand = new RelayCommand(MinimizeButtonsCanExecute, MinimizeButtonsExecute);
            BackCommand = new RelayCommand(BackCanExecute, BackExecute);
            SettingsCommand = new RelayCommand(SettingsCanExecute, SettingsExecute);
            AboutCommand = new RelayCommand(AboutCanExecute, AboutExecute);
            HelpCommand = new RelayCommand(HelpCanExecute, HelpExecute);
            // Exit hooks go to the WPF application when one exists, otherwise to the process.
            if (Application.Current != null)
                Application.Current.Exit += OnExit;
            else
                AppDomain.CurrentDomain.ProcessExit += CurrentDomainOnProcessExit;
            View.Closing += WindowOnClosing;
        }

        public static string WindowMaximizeButtonsTooltip
        {
            get { return Resources.WindowShowButtons; }
        }

        public static string WindowMinimizeButtonsTooltip
        {
            get { return Resources.WindowHideButtons; }
        }

        public static string WindowSettingsTooltip
        {
            get {return Resources.WindowSettings; }
        }

        public static string WindowBackTooltip
        {
            get { return Resources.WindowBack; }
        }

        public static string WindowAboutTooltip
        {
            get { return Resources.WindowAbout; }
        }

        public static string WindowHelpTooltip
        {
            get { return Resources.WindowHelp; }
        }

        /// <summary>
        /// This flag and AdditionalButtonsGridVisibility both start from the static initial value,
        /// and the maximize and minimize commands change them together.
        /// </summary>
        public bool WindowButtonsMaximized { get; set; } = WindowButtonsMaximizedInitialValue;

        /// <summary>
        /// True once the settings menu singleton exists.
        /// </summary>
        private bool SettingsInitialzied => SettingsMenuManager.Instance != null;

        private bool SettingsFeatureIsEnabled
        {
            get
            {
                // Fallback config values hide the settings button whatever the feature entry says.
                if (ConfigManager.Loader.UseConfigFallbackValues) return false;
                FeatureData feature = ConfigManager.Feature.GetFeature("DalneNexSettings");
                return (feature != null && feature.IsEnabled && feature.IsVisible);
            }
        }

        /// <summary>
        /// The button is also hidden while Settings or MultiInsert is already the active view.
        /// </summary>
        private bool ShowSettingsButton => (SettingsFeatureIsEnabled && SettingsInitialzied && ActiveViewKey != AppView.Settings.ToString() && ActiveViewKey != AppView.MultiInsert.ToString());

        public Visibility AdditionalButtonsGridVisibility { get; set; } = WindowButtonsMaximizedInitialValue ? Visibility.Visible : Visibility.Collapsed;

        public Visibility WindowAboutButtonVisibility => Visibility.Visible;

        /// <summary>
        /// Shown only for the four listed view keys, and only when the configured URL for that view
        /// parses. Any other view key collapses the button.
        /// </summary>
        public Visibility WindowHelpButtonVisibility
        {
            get
            {
                try
                {
                    DalneNexUrl url = DalneNexUrl.DalneNexHelp;
                    if (ActiveViewKey == AppView.WebBrowser.ToString())
                        url = DalneNexUrl.DalneNexHelp;
                    else if (ActiveViewKey == AppView.Settings.ToString())
                        url = DalneNexUrl.DalneNexSettingsHelp;
                    else if (ActiveViewKey == AppView.MultiInsert.ToString())
                        url = DalneNexUrl.DalneNexMultiInsertHelp;
                    else if (ActiveViewKey == AppView.TalleLorHelp.ToString())
                        url = DalneNexUrl.TalleLorHelp;
                    else
                        return Visibility.Collapsed;
                    string urlStr = ConfigManager.Endpoint.GetUrl(url);
                    // With RelativeOrAbsolute, relative strings are accepted too; a null string
                    // fails and leaves the button collapsed.
                    if (Uri.TryCreate(urlStr, UriKind.RelativeOrAbsolute, out Uri uri))
                        return Visibility.Visible;
                }
                catch (Exception e)
                {
                    // A failing config lookup is logged, and the button falls back to collapsed.
                    ErrorHandler.LogError(e);
                }

                return Visibility.Collapsed;
            }
        }

        public Visibility WindowSettingsButtonVisibility => ShowSettingsButton ? Visibility.Visible : Visibility.Collapsed;

        public Visibility WindowBackButtonVisibility => CanGoBack ? Visibility.Visible : Visibility.Collapsed;

        public Visibility MaximizeWindowButtonsVisibility => WindowButtonsMaximized ? Visibility.Collapsed : Visibility.Visible;

        public Visibility MinimizeWindowButtonsVisibility => WindowButtonsMaximized ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Parents the window to the process's main window; failures are logged as warnings and
        /// never propagate to the caller.
        /// </summary>
        internal void TryInitOwner()
        {
            try
            {
                ErrorHandler.LogError("Attempting to set parent for Connect's main window.", ErrorLevel.INFO);
                WindowUtil.SetParentWindowHandle(View, WindowUtil.GetProcessMainWindow());
                ErrorHandler.LogError("Main window parent set successful.", ErrorLevel.INFO);
            }
            catch (Exception e)
            {
                ErrorHandler.LogError("Failed to initialize the owner of the window. " + e, ErrorLevel.WARNING);
            }
        }

        internal void TryClearOwner()
        {
            try
            {
                ErrorHandler.LogError("Attempting to clear parent for Connect's main window.", ErrorLevel.INFO);
                WindowUtil.ClearParentWindowHandle(View);
                ErrorHandler.LogError("Main window parent cleared successfully.", ErrorLevel.INFO);
            }
            catch (Exception e)
            {
                ErrorHandler.LogError("Failed to clear the owner of the window. " + e, ErrorLevel.WARNING);
            }
        }

        public void SetOrAddView(AppView key, Page view)
        {
            SetOrAddView(key.ToString(), view);
        }

        /// <summary>
        /// Besides the base registration, keeps typed references to the browser and settings pages.
        /// The 'as' cast leaves a reference null if the page registered under that key is of
        /// another type.
        /// </summary>
        public override void SetOrAddView(string key, Page view)
        {
            base.SetOrAddView(key, view);
            if (key == AppView.WebBrowser.ToString())
                BrowserView = view as WebBrowserView;
            else if (key == AppView.Settings.ToString())
                SettingsView = view as SettingsView;
        }

        public void ShowMessage(string msg, ErrorLevel lvl = ErrorLevel.INFO)
        {
            // Dispatcher.Invoke runs the label updates on the UI thread while the caller blocks
            // until they finish; the lock is taken on the UI thread so it never waits on it.
            Dispatcher.Invoke(() =>
            {
                lock (lockShowMessage)
                {
                    switch (lvl)
                    {
                        case ErrorLevel.FATAL:
                            View.InfoLabel.Background = Brushes.Red;
                            break;
                        case ErrorLevel.ERROR:
                            View.InfoLabel.Background = Brushes.LightCoral;
                            break;
                        case ErrorLevel.WARNING:
                            View.InfoLabel.Background = Brushes.Orange;
                            break;
                        case ErrorLevel.INFO:
                            View.InfoLabel.Background = Brushes.LightBlue;
                            break;
                        default:
                            // An unlisted level throws inside Dispatcher.Invoke, so the exception
                            // reaches the caller and the label keeps its old content.
                            throw new ArgumentOutOfRangeException(nameof(lvl), lvl, null);
                    }
                    View.InfoLabel.Content = msg;
                    View.InfoLabel.Width = View.Window.ActualWidth;
                    // The popup spans the window width and its top sits 30 units plus the label
                    // height above the bottom edge. For example, ActualHeight 600 and label Height
                    // 40 give a top of 600 - 30 - 40 = 530.
                    View.InfoPopup.PlacementRectangle = new Rect(new Point(0, View.Window.ActualHeight - 30 - View.InfoLabel.Height), new Size(View.Window.ActualWidth, View.InfoLabel.Height));
                    // The popup is closed rather than opened while the view is hidden, so a
                    // message sent then is not shown later.
                    if (View.IsVisible)
                        View.InfoPopup.IsOpen = true;
                    else
                        View.InfoPopup.IsOpen = false;
                }
            });
        }

        /// <summary>
        /// Each navigation can change CanGoBack, so all commands are re-queried.
        /// </summary>
        private void NavigatorOnNavigated(object sender, NavigationEventArgs navigationEventArgs)
        {
            RaiseCanExecuteChangedForAllCommands();
        }

        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            Key key = e.Key;
        }

        /// <summary>
        /// Escape closes the window only when no other handler took the key and the window is
        /// visible, active and shows an enabled close button. The close then runs through
        /// WindowOnClosing, so by default the window is only hidden.
        /// </summary>
        private void OnEscDownHandler(object sender, KeyEventArgs e)
        {
            if (!e.Handled && e.Key == Key.Escape && View.IsVisible && View.IsActive && View.IsCloseButtonEnabled && View.ShowCloseButton)
                View.Close();
        }

        private void WindowOnClosing(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
        {
            // Consumes the pending closing action, so the next close returns to the default.
            ClosingActionType closingAction = WindowClosingAction;
            ErrorHandler.LogError($"Connect main window is closing (closing action type = {closingAction}).", ErrorLevel.INFO);
            switch (closingAction)
            {
                case ClosingActionType.KEEPOPEN:
                    ErrorHandler.LogError("Keeping main window open.", ErrorLevel.INFO);
                    // KEEPOPEN cancels the close, then hides and reshows the window.
                    cancelEventArgs.Cancel = true;
                    View.Window.Hide();
                    View.Window.Show();
                    break;
                case ClosingActionType.HIDE:
                    ErrorHandler.LogError("Hiding main window.", ErrorLevel.INFO);
                    // HIDE cancels the close and leaves the window hidden but alive.
                    cancelEventArgs.Cancel = true;
                    View.Window.Hide();
                    break;
                case ClosingActionType.CLOSE:
                    // Only CLOSE leaves the event uncancelled.
                    ErrorHandler.LogError("Closing main window.", ErrorLevel.INFO);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static void CurrentDomainOnProcessExit(object sender, EventArgs eventArgs)
        {
        }

        private static void OnExit(object sender, ExitEventArgs exitEventArgs)
        {
        }

        private List<RelayCommand> relayCommands;
        /// <summary>
        /// Collects the public properties whose declared type is exactly RelayCommand and drops
        /// null values. Properties declared as a subtype or as another command type are not
        /// matched.
        /// </summary>
        private List<RelayCommand> GetRelayCommands()
        {
            return
            GetType().GetProperties().Where(p => p.PropertyType == typeof(RelayCommand)).ToList().ConvertAll(p => p.GetValue(this) as RelayCommand).Where(p => p != null).ToList();
        }

        private void RaiseCanExecuteChangedForAllCommands()
        {
            // Built once and cached, so the list holds only the commands already assigned when
            // this first runs.
            if (relayCommands == null) relayCommands = GetRelayCommands();

            foreach (RelayCommand cmd in relayCommands)
                cmd.RaiseCanExecuteChanged();
        }

        // CONTROLS
        // Maximize Window Buttons Button
        private void MaximizeButtonsExecute(object parameter)
        {
            AdditionalButtonsGridVisibility = Visibility.Visible;
            WindowButtonsMaximized = true;
            // A null property name tells bindings that every property changed, which refreshes all
            // visibility properties derived from the flag.
            OnPropertyChanged(null);
            RaiseCanExecuteChangedForAllCommands();
        }

        private bool MaximizeButtonsCanExecute(object parameter)
        {
            return !WindowButtonsMaximized;
        }

        public RelayCommand MaximizeButtonsCommand { get; }

        //// Minimize Window Buttons Button
        private void MinimizeButtonsExecute(object parameter)
        {
            // Reverses MaximizeButtonsExecute; the two commands' CanExecute results are always
            // opposite.
            AdditionalButtonsGridVisibility = Visibility.Collapsed;
            WindowButtonsMaximized = false;
            OnPropertyChanged(null);
            RaiseCanExecuteChangedForAllCommands();
        }

        private bool MinimizeButtonsCanExecute(object parameter)
        {
            return WindowButtonsMaximized;
        }

        public RelayCommand MinimizeButtonsCommand { get; }

        //// Back Button
        private void BackExecute(object parameter)
        {
            // Each toolbar action repeats this guard, so nothing happens while the button grid is
            // collapsed.
            if (!WindowButtonsMaximized) return;

            NavigateBackward();
            RaiseCanExecuteChangedForAllCommands();
        }

        private bool BackCanExecute(object parameter)
        {
            return CanGoBack;
        }

        public RelayCommand BackCommand { get; }

        //// Settings Button
        private void SettingsExecute(object parameter)
        {
            if (!WindowButtonsMaximized) return;

            // Resets the settings page to its General tab before it is shown; nothing happens here
            // if no settings page is registered.
            SettingsViewModel?.Navigate(SettingsSubView.General, false, false);

            this.TryNavigate(AppView.Settings, true);
        }

        private bool SettingsCanExecute(object parameter)
        {
            return true;
        }

        public RelayCommand SettingsCommand { get; }

        //// About Button
        private void AboutExecute(object parameter)
        {
            if (!WindowButtonsMaximized) return;
            try
            {
                // Failures opening the dialog are handed to the error handler instead of
                // propagating from the command.
                AboutBoxManager.ShowAboutDialogFromFrame();
            }
            catch (Exception e)
            {
                ErrorHandler.HandleError(e, true);
            }
        }

        private bool AboutCanExecute(object parameter)
        {
            return true;
        }

        public RelayCommand AboutCommand { get; }


        //// Help Button
        private void HelpExecute(object parameter)
        {
            if (!WindowButtonsMaximized) return;
            try
            {
                // Without a network connection, this throws an exception that the catch below
                // reports.
                if (!InternetUtils.HasNetworkConnection()) throw MCCExceptionFactory.CreateMCCException(ResourceCode.WarningNoInternet);

                string url;

                if (ActiveViewKey == AppView.Settings.ToString())
                    url = ConfigManager.Endpoint.GetUrl(DalneNexUrl.DalneNexSettingsHelp.ToString());
                else if (ActiveViewKey == AppView.MultiInsert.ToString())
                    url = ConfigManager.Endpoint.GetUrl(DalneNexUrl.DalneNexMultiInsertHelp.ToString());
                else
                {
                    // Other views use the help page for the feature currently shown in the
                    // browser, if there is one.
                    string key = BrowserManager.Instance.CurrentFeatureKey;
                    url = !string.IsNullOrEmpty(key) ? ConfigManager.Endpoint.GetFeatureHelpUrl(key) : null;
                }
                // An empty or missing URL falls back to the default help page.
                url = string.IsNullOrEmpty(url) ? ConfigManager.Endpoint.GetDefaultHelpUrl() : url;
                url.TryLaunchInDefaultBrowser(ControllerFeatureHandler.ControllerHelpFeature);
            }
            catch (Exception e)
            {
                ErrorHandler.HandleError(e, true);
            }
        }

        private bool HelpCanExecute(object parameter)
        {
            return true;
        }

        public RelayCommand HelpCommand { get; }
    }
}

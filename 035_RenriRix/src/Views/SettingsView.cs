using System.Windows.Controls;
using System.Windows.Threading;
using RenriRix.Enums;
using RenriRix.ViewModels;

namespace RenriRix.Views
{
    /// <summary>
    /// The settings page of the browser window: a frame that shows the settings sub-page of its view model.
    /// </summary>
    public class SettingsView : Page
    {
        public SettingsView(Dispatcher dispatcher)
        {
            var frame = new Frame { NavigationUIVisibility = System.Windows.Navigation.NavigationUIVisibility.Hidden };
            Content = frame;
            ViewModel = new SettingsViewModel(dispatcher, frame.NavigationService);
            ViewModel.SetOrAddView(SettingsSubView.General.ToString(), new Page { DataContext = ViewModel.General, Title = RenriRix.Resources.SettingsGeneralTitle });
            ViewModel.SetOrAddView(SettingsSubView.Proxy.ToString(), new Page { DataContext = ViewModel.Proxy, Title = RenriRix.Resources.SettingsProxyTitle });
            DataContext = ViewModel;
            Title = AppView.Settings.ToString();
        }

        public SettingsViewModel ViewModel { get; }
    }
}

/*
 * The main plug-in window. It builds an UpdateItemsVM around itself and the host's PluginLoader,
 * binds it as DataContext, and once loaded sets the news links and starts the plug-in list. A
 * click on a row's button hands that row's model to the view model for download, and hyperlinks
 * open through the shell. GridRowVisibility shows or hides a grid row by switching its height
 * between one star and zero.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using BelviLix.PluginManager.PluginManagerWPF.Models;
using BelviLix.PluginManager.PluginManagerWPF.ViewModels;

namespace BelviLix.PluginManager.PluginManagerWPF.Views
{
    /// <summary>
    /// The plug-in list: news, the plug-ins of the update server with Install/Update buttons, download progress.
    /// </summary>
    public partial class UpdateItemsWPF : Window
    {
        private readonly UpdateItemsVM viewModel;

        public UpdateItemsWPF(PluginLoader pluginLoader)
        {
            InitializeComponent();
            // PluginRow is set before the view model is built, so it already exists when the view
            // model receives this window.
            PluginRow = new GridRowVisibility(pluginRowDefinition);
            viewModel = new UpdateItemsVM(this, pluginLoader) { SettingsStorage = new SettingsStorage() };
            DataContext = viewModel;
            // The work is deferred to Loaded so it runs once the window's visual tree exists, not
            // inside the constructor.
            Loaded += (sender, e) =>
            {
                viewModel.SetUrisForNews();
                viewModel.ActivateUpdateItems();
            };
        }

        /// <summary>
        /// The row of the plug-in list, hidden while the list is read.
        /// </summary>
        public GridRowVisibility PluginRow { get; }

        private void PluginButton_Click(object sender, RoutedEventArgs e)
        {
            // A row's DataContext is its PluginLocalizDisplayModel. An installed plug-in, or a
            // sender with another DataContext, does nothing.
            if (((FrameworkElement)sender).DataContext is PluginLocalizDisplayModel model && model.PluginStatus != SettingsStorage.PluginStatus.Installed)
            {
                viewModel.DownloadPlugin(model);
            }
        }

        private void OpenLink(object sender, RequestNavigateEventArgs e)
        {
            // UseShellExecute true lets Windows open the link with its default handler. Handled
            // stops further processing of the navigation.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }

        private void Close_Click(object sender, RoutedEventArgs e) => Close();
    }

    public class GridRowVisibility
    {
        private readonly RowDefinition row;

        public GridRowVisibility(RowDefinition row)
        {
            this.row = row;
        }

        public bool Visible
        {
            // Any positive height counts as visible, whatever its unit.
            get => row.Height.Value > 0;
            // Showing the row always sets one star, not any earlier height.
            set => row.Height = value ? new GridLength(1, GridUnitType.Star) : new GridLength(0);
        }
    }
}

/*
 * Copies the view model's shared SettingsStorage into the dialog's fields on opening. Only on OK
 * are the fields written back and the settings file saved. Save writes all four elements, so
 * NewsLocation is kept as it was loaded.
 */
using System.Windows;
using BelviLix.PluginManager.PluginManagerWPF.ViewModels;

namespace BelviLix.PluginManager.PluginManagerWPF.Views
{
    /// <summary>
    /// Edits the plug-in manager settings (update server, download folder, auto start) and saves them.
    /// </summary>
    public partial class ChangeSettingsWPF : Window
    {
        private readonly UpdateItemsVM viewModel;

        public ChangeSettingsWPF(UpdateItemsVM viewModel)
        {
            InitializeComponent();
            this.viewModel = viewModel;
            UpdateLocationTextBox.Text = viewModel.SettingsStorage.UpdateLocation;
            InstallPathTextBox.Text = viewModel.SettingsStorage.PluginInstallPath;
            AutoStartCheckBox.IsChecked = viewModel.SettingsStorage.AutoStart;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            viewModel.SettingsStorage.UpdateLocation = UpdateLocationTextBox.Text;
            // The setter adds a missing directory separator, so C:\Plugins becomes C:\Plugins\,
            // while an empty box stays empty.
            viewModel.SettingsStorage.PluginInstallPath = InstallPathTextBox.Text;
            // An unset (null) check box counts as false.
            viewModel.SettingsStorage.AutoStart = AutoStartCheckBox.IsChecked == true;
            viewModel.SettingsStorage.Save();
            // Setting DialogResult closes the window and makes ShowDialog return true.
            DialogResult = true;
        }
    }
}

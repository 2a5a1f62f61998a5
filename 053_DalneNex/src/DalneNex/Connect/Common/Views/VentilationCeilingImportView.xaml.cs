/*
 * Window of the ceiling import dialog. It shows the level picker only on Revit when levels are
 * given, and it lets the view model close it with a dialog result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DalneNex.Connect.Common.ViewModels;

namespace DalneNex.Connect.Common.Views
{
    /// <summary>
    /// Interaction logic for VentilationCeilingImportView.xaml. The level is chosen only on Revit.
    /// </summary>
    public partial class VentilationCeilingImportView : Window
    {
        public VentilationCeilingImportView(VentilationCeilingImportViewModel viewModel, CommonSettings.CADPlatForm platform, List<KeyValuePair<string, string>> levels = null)
        {
            InitializeComponent();
            // Both conditions are needed: levels passed on another platform still fill the list
            // but stay hidden.
            var levelVisibility = platform == CommonSettings.CADPlatForm.Revit && levels != null ? Visibility.Visible : Visibility.Collapsed;
            LevelLabel.Visibility = levelVisibility;
            LevelDropDown.Visibility = levelVisibility;
            if (levels != null)
            {
                // The levels are sorted by key and the first one is preselected.
                LevelDropDown.ItemsSource = levels.OrderBy(l => l.Key);
                LevelDropDown.SelectedIndex = 0;
            }
            viewModel.CloseWindow = result =>
            {
                // DialogResult can be set only on a window opened with ShowDialog.
                DialogResult = result;
                Close();
            };
            DataContext = viewModel;
        }
    }
}

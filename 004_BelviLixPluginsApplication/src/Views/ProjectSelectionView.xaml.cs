/*
 * Shows a project chooser whose two buttons record the choice on the view model given to the
 * constructor. Each button then closes the window with a true dialog result, so the caller reads
 * ProjectStatus after ShowDialog returns.
 */
using BelviLix.Plugins.Application.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace BelviLix.Plugins.Application.Views
{
    /// <summary>
    /// Interaction logic for ProjectSelectionView.xaml
    /// </summary>
    public partial class ProjectSelectionView : Window
    {


        public ProjectSelectionView(ProjectSelectionViewModel viewmodel)
        {
            InitializeComponent();
            DataContext = viewmodel;
        }

        private void CreateProject_Click(object sender, RoutedEventArgs e)
        {

            // DataContext holds the view model set in the constructor.
            ProjectSelectionViewModel vm = DataContext as ProjectSelectionViewModel;

            vm.ProjectStatus = ProjectSelection.Create;
            DialogResult = true;
            Close();
        }

        private void OpenProject_Click(object sender, RoutedEventArgs e)
        {

            // This is the same lookup as CreateProject_Click; only the stored choice differs.
            ProjectSelectionViewModel vm = DataContext as ProjectSelectionViewModel;

            vm.ProjectStatus = ProjectSelection.Open;
            DialogResult = true;
            Close();

        }
      
    }
}

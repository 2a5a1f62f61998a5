/*
 * Window of the ceiling insert dialog: it hands the view model a closing delegate that sets the
 * dialog result, then binds to it.
 */
using System.Windows;
using DalneNex.Connect.Common.ViewModels;

namespace DalneNex.Connect.Common.Views
{
    /// <summary>
    /// Interaction logic for VentilationCeilingProductsView.xaml
    /// </summary>
    public partial class VentilationCeilingProductsView : Window
    {
        public VentilationCeilingProductsView(VentilationCeilingProductsViewModel viewModel)
        {
            InitializeComponent();
            // The window must be opened with ShowDialog, or setting DialogResult fails.
            viewModel.CloseWindow = result =>
            {
                DialogResult = result;
                Close();
            };
            DataContext = viewModel;
        }
    }
}

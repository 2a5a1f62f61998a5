/*
 * A WPF dialog bound to the pump pipework view model that closes with a positive result when OK is
 * clicked.
 */
using System.Windows;
using BelviLix.Plugins.Application.ViewModels;

namespace BelviLix.Plugins.Application.Views
{
    /// <summary>
    /// Interaction logic for PumpPipeworkSelectionView.xaml
    /// </summary>
    public partial class PumpPipeworkSelectionView : Window
    {
        public PumpPipeworkSelectionView(ref PumpPipeworkSelectionViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void BtnOKClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true makes ShowDialog return true.
            DialogResult = true;
            Close();
        }
    }
}

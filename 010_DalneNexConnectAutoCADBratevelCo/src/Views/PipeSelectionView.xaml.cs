using System.Windows;

namespace DalneNex.Connect.AutoCAD.Bratevel.Views
{
    /// <summary>
    /// The pipe dialog of the pipe insert command (series, size, centre height and distance of the pipes).
    /// </summary>
    public partial class PipeSelectionView : Window
    {
        public PipeSelectionView(PipeSelectionViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}

/*
 * Window with no logic of its own beyond loading its XAML layout.
 */
using System.Windows;

namespace DalneNex.Connect.Common.Views
{
    /// <summary>
    /// Interaction logic for DistributionBoxInsertView.xaml
    /// </summary>
    public partial class DistributionBoxInsertView : Window
    {
        public DistributionBoxInsertView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows;

namespace DalneNex.Connect.Common.Views
{
    /// <summary>
    /// Interaction logic for SystemSelectionDialog.xaml
    /// </summary>
    public partial class SystemSelectionDialog : Window
    {
        /// <summary>
        /// Dialog with only its layout; it has no code-behind logic.
        /// </summary>
        public SystemSelectionDialog()
        {
            InitializeComponent();
        }
    }
}

/*
 * A WPF search control whose value box accepts only digits, because typed text is marked handled
 * unless it is entirely digits.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BrowserControlLib
{
    /// <summary>
    /// Interaction logic for NumericBoundarySearchParamUC.xaml
    /// </summary>
    public partial class NumericBoundarySearchParamUC : UserControl
    {
        public NumericBoundarySearchParamUC()
        {
            InitializeComponent();
        }

        private void ValueTxtBx_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // For example, "5" passes, while "-", "." or "" is blocked.
            e.Handled = !(CValidationRules.StringContainsOnlyNumbers(e.Text));
        }
    }
}

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BrowserControlLib
{
    /// <summary>
    /// Common User Control for the first three comparison types (Less than, Greater than, and Value a ~ b) 
    /// </summary>
    public partial class SearchParamCommonUC : UserControl
    {
        public SearchParamCommonUC()
        {
            InitializeComponent();
        }

        private void ValueTxtBx_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Rejects any typed text that contains one of the forbidden search characters.
            e.Handled = CValidationRules.ContainsIllegalCharactersForSearchParams(e.Text);
        }

        private void Value1TxtBx_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus goes to the first empty box, and the second box is chosen only while it is
            // visible.
            if (string.IsNullOrEmpty(Value1TxtBx.Text))
            {
                Value1TxtBx.Focus();
            }
            else if (string.IsNullOrEmpty(Value2TxtBx.Text) && Value2TxtBx.Visibility == Visibility.Visible)
            {
                Value2TxtBx.Focus();
            }
        }
    }
}

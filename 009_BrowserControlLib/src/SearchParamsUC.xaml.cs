/*
 * A quick-search box that shows gray default text until the user types. Focus events clear and
 * restore that text, Enter runs the search button's command, and illegal characters are blocked as
 * they are typed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace BrowserControlLib
{
  public partial class SearchParamsUC : UserControl
  {

    /// <summary>
    /// Default text to show in control until something is typed 
    /// </summary>
    private string m_DefaultText;

    public SearchParamsUC()
    {
      InitializeComponent();
    }
    
    private void quickSearchTxtBx_TextChanged(object sender, TextChangedEventArgs e)
    {
      // Whatever text the box holds at the first change is cached as the default and compared
      // against from then on.
      if (m_DefaultText == null) { m_DefaultText = quickSearchTxtBx.Text; }

      if (quickSearchTxtBx.Text != m_DefaultText)
      {
        quickSearchTxtBx.Style = this.Resources["normalSearchBox"] as Style;
      }
      else
      {
        quickSearchTxtBx.Style = this.Resources["graySearchBox"] as Style;
      }
    }

    private void quickSearchTxtBx_LostFocus(object sender, RoutedEventArgs e)
    {
      if (quickSearchTxtBx.Text.Length == 0)
      {                   
        // Restoring the default text fires TextChanged, which switches the box back to the gray
        // style.
        quickSearchTxtBx.Text = m_DefaultText;
      }
    }

    private void quickSearchTxtBx_GotFocus(object sender, RoutedEventArgs e)
    {
      if (quickSearchTxtBx.Text == m_DefaultText)
      {
        // Clearing the text fires TextChanged, which applies the normal style before the user
        // types.
        quickSearchTxtBx.Text = "";
      }
    }

    private void quickSearchTxtBx_KeyUp(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Return || e.Key == Key.Enter)
      {
        searchButton.Command.Execute(null);
      }
    }

    /// <summary>
    /// Setting Handled to true cancels the typed input, so rejected characters never reach the box.
    /// </summary>
    private void quickSearchTxtBx_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      {
        // Validate the 'quickSearch' textbox for illegal characters
        e.Handled = CValidationRules.ContainsIllegalCharactersForSearchParams(e.Text);
      }
    }

  }
}

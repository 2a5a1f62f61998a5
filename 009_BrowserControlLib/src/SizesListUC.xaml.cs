using System.Windows;
using System.Windows.Controls;


namespace BrowserControlLib
{
  /// <summary>
  /// Interaction logic for SizesListUC.xaml
  /// </summary>
  public partial class SizesListUC : UserControl
  {
    public SizesListUC()
    {
      // The layout is defined entirely in the XAML. This only loads it.
      InitializeComponent();
    }
  }
}

/*
 * A WPF user control that loads its XAML and exposes its inner list box, listBox1, to callers.
 */
using System.Windows;
using System.Windows.Controls;


namespace BrowserControlLib
{
  /// <summary>
  /// Interaction logic for ProductsListUC.xaml
  /// </summary>
  public partial class ProductsListUC : UserControl
  {
    public ListBox ItemsListBox 
    {
      get { return listBox1; }
    }

    public ProductsListUC()
    {
      InitializeComponent();
    }

  }
}

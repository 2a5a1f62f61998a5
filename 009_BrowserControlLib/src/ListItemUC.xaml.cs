/*
 * A WPF user control whose only code loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

using BrowserControlLib;

namespace BrowserControlLib
{
  public partial class ListItemUC : UserControl
  {
    public ListItemUC()
    {
      InitializeComponent();
    }
  }
}

/*
 * A WPF wrapper that places a caller-supplied search control into grid1 at row 1, column 0 and
 * exposes it through ChildControl.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrowserControlLib
{
    /// <summary>
    /// Interaction logic for SearchParamContainerUC.xaml
    /// </summary>
    public partial class SearchParamContainerUC : UserControl
    {
        Control m_ChildControl;
        public Control ChildControl
        {
            get
            {
                return m_ChildControl;
            }
        }
        public SearchParamContainerUC(Control childControl)
        {
            InitializeComponent();

            m_ChildControl = childControl;
            grid1.Children.Add(childControl);
            // Row and column are attached properties, so setting them after Add still positions
            // the child.
            Grid.SetRow(childControl, 1);
            Grid.SetColumn(childControl, 0);
        }
    }
}

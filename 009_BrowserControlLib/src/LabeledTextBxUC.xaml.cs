/*
 * A WPF control that pairs a label with widthTxtBx; when the control itself gets focus, onGotFocus
 * hands focus on to that text box.
 */
using System;

using System.Windows;
using System.Windows.Controls;

namespace BrowserControlLib
{
    /// <summary>
    /// Interaction logic for LabeledTextBxUC.xaml
    /// </summary>
    public partial class LabeledTextBxUC : UserControl
    {
        public LabeledTextBxUC()
        {
            InitializeComponent();
        }

        protected void onGotFocus(Object sender, RoutedEventArgs e)
        {
            widthTxtBx.Focus();
        }
    }
}

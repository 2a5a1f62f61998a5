/*
 * A WPF control for choosing a shape and entering its sizes through two LabeledTextBxUC instances
 * for width and height. Changing the shape combo box swaps the illustration, and on load focus
 * moves to the first visible size box that is empty or "0".
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace BrowserControlLib
{
    /// <summary>
    /// Interaction logic for ShapeSizeParamUC.xaml
    /// </summary>
    public partial class ShapeSizeParamUC : UserControl
    {
        public ShapeSizeParamUC()
        {
            InitializeComponent();
        }

        private void Shape_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BitmapImage bmpImg = new BitmapImage();
            bmpImg.BeginInit();
            // Index 0 shows the diameter picture; any other index, including -1 with no selection,
            // shows the rectangle.
            if (shapeCmBx.SelectedIndex == 0) bmpImg.UriSource = new Uri("/BrowserControlLib;component/Resources/Diameter.png", UriKind.Relative);
            else bmpImg.UriSource = new Uri("/BrowserControlLib;component/Resources/Rectangle.png", UriKind.Relative);
            bmpImg.EndInit();
            image1.Source = bmpImg;
        }

        protected void onLoaded(Object sender, RoutedEventArgs e)
        {
            // Width is checked first; a visible width of "0" takes focus even when height is also
            // empty.
            if (String.IsNullOrEmpty(widthLTB.widthTxtBx.Text) || widthLTB.widthTxtBx.Text == "0")
            {
                if (widthLTB.Visibility == Visibility.Visible)
                {
                    widthLTB.Focus();
                    return;
                }
            }
            if (String.IsNullOrEmpty(heightLTB.widthTxtBx.Text) || heightLTB.widthTxtBx.Text == "0")
            {
                if (heightLTB.Visibility == Visibility.Visible)
                {
                    heightLTB.Focus();
                    return;
                }
            }
        }
    }
}

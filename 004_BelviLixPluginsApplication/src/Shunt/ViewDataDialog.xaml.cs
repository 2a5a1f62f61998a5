/*
 * Shows a list of shunt product data rows with the customer's logo, and can copy the rows to the
 * clipboard as tab-separated text. The same test runs at construction and at copy time: if every
 * row's Count is the empty string, the first grid column is hidden and the copy leaves out the
 * Count column. Otherwise all three columns are shown and copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Welvidor.WPFAPI.Converters;
using BelviLix.Plugins.Models.Shunt;

namespace BelviLix.Plugins.Application.Shunt
{
    /// <summary>
    /// Interaction logic for ViewDataDialog.xaml
    /// </summary>
    public partial class ViewDataDialog : Window
    {
        public List<ProductInfoItem> ProductInfoList { get; private set; }

        public ViewDataDialog(string applicationName, System.Drawing.Image customerLogo, List<ProductInfoItem> productInfoList)
        {
            InitializeComponent();
            Title = $"{applicationName} - Shunt technical data";
            ProductInfoList = productInfoList;
            listView.ItemsSource = ProductInfoList;
            // Only an exact empty string counts here; a null Count keeps the first column visible.
            // Width 0 hides the column without removing it from the view.
            if(ProductInfoList.All(i => i.Count == string.Empty))
            {
                if(listView.View is GridView gridView) gridView.Columns[0].Width = 0d;
            }
            // Turns the System.Drawing image into a WPF ImageSource; if the converter returns
            // another type, the `as` cast leaves the logo empty.
            var imageConverter = new ImageToImageSource();
            CustomerLogo.Source = imageConverter.Convert(customerLogo, null, null, null) as System.Windows.Media.ImageSource;
        }

        private void CloseBtnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void CopyToClipboardBtnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var fileStringBuilder = new StringBuilder();
                
                // The header row comes first, then one row per item; an item "Flow" with value "2"
                // becomes "Flow\t2\r\n" in the two-column form. The \r\n line ends let spreadsheet
                // tools paste each row onto its own line.
                if(ProductInfoList.All(i => i.Count == string.Empty))
                {
                    string columnsFormatString = "{0}\t{1}\r\n";
                    fileStringBuilder.AppendFormat(columnsFormatString, "Item", "Value");
                    foreach(var productInfo in ProductInfoList)
                    {
                        fileStringBuilder.AppendFormat(columnsFormatString, productInfo.Item, productInfo.Value);
                    }
                }
                else
                {
                    string columnsFormatString = "{0}\t{1}\t{2}\r\n";
                    fileStringBuilder.AppendFormat(columnsFormatString, "Count", "Item", "Value");
                    foreach(var productInfo in ProductInfoList)
                    {
                        fileStringBuilder.AppendFormat(columnsFormatString, productInfo.Count, productInfo.Item, productInfo.Value);
                    }
                }
                // Any exception thrown while building or setting the text lands in the catch and
                // is shown in an error box instead of the success message.
                Clipboard.SetText(fileStringBuilder.ToString());
                MessageBox.Show("Data copied to clipboard.", "Copy to clipboard", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "Copy to clipboard", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}

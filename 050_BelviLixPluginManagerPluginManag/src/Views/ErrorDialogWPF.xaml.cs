/*
 * A window defined by its XAML; the code behind only loads that markup.
 */
using System.Windows;

namespace BelviLix.PluginManager.PluginManagerWPF.Views
{
    public partial class ErrorDialogWPF : Window
    {
        public ErrorDialogWPF()
        {
            InitializeComponent();
        }
    }
}

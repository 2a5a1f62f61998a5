/*
 * Modal WPF dialog that asks the user for a supply and a return heating system from two combo
 * boxes. The caller passes in the two lists. The chosen systems' IDs are exposed through read-only
 * properties once the dialog ends with OK.
 */
using System.Collections.Generic;
using System.Windows;

namespace BelviLix.Plugins.Application.Shunt
{
    /// <summary>
    /// Interaction logic for SystemSelectionDialogRevit.xaml
    /// </summary>
    public partial class SystemSelectionDialogRevit : Window
    {
        /// <summary>
        /// Stays null unless OK is pressed with a selection; callers should check the dialog result
        /// before reading it.
        /// </summary>
        public string SupplySystemId { get; private set; }
        public string ReturnSystemId { get; private set; }

        public SystemSelectionDialogRevit(string applicationName, List<BelviLixProjectSystem> heatingSystemsSupply,
                                                                  List<BelviLixProjectSystem> heatingSystemsReturn)
        {
            InitializeComponent();
            Title = $"{applicationName} - System selection";
            HeatingSystemsSupplyCombo.ItemsSource = heatingSystemsSupply;
            HeatingSystemsReturnCombo.ItemsSource = heatingSystemsReturn;
        }

        private void BtnOKClick(object sender, RoutedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is chosen, so both boxes must have a selection
            // before OK succeeds.
            if (HeatingSystemsSupplyCombo.SelectedIndex >= 0 &&
                HeatingSystemsReturnCombo.SelectedIndex >= 0)
            {
                var supplySystem = HeatingSystemsSupplyCombo.SelectedItem as BelviLixProjectSystem;
                var returnSystem = HeatingSystemsReturnCombo.SelectedItem as BelviLixProjectSystem;

                // The `as` cast yields null for an item that is not a BelviLixProjectSystem, which
                // leaves that ID unset even though the dialog reports success.
                if (supplySystem != null)
                {
                    SupplySystemId = supplySystem.ID;
                }

                if (returnSystem != null)
                {
                    ReturnSystemId = returnSystem.ID;
                }

                // A true DialogResult makes the caller's ShowDialog return true; Cancel only
                // closes the window, so ShowDialog then returns false.
                DialogResult = true;
                Close();
            }
            else
            {
                // The dialog stays open after this message so the user can finish selecting.
                MessageBox.Show("Please the select the supply and return systems first.", 
                                "Systems for the primary circuit");
            }
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}

/*
 * Modal dialog that shows a DeviceGroupArea for entering measurements and reports how it was
 * closed. The constructor binds the area and adapts labels and controls to the group type.
 * ShowView blocks until a button handler stores an action and closes the window, then returns that
 * action. The measurement boxes accept typed digits only.
 */
using DalneNex.Connect.Common.Models;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;

namespace DalneNex.Connect.Common.Views
{
    /// <summary>
    /// Interaction logic for DeviceGroupMeasure.xaml
    /// </summary>
    public partial class DeviceGroupMeasure : Window
    {
        public enum DeviceGroupType
        {
            KitchenHoodGroup = 1,
            VentilationCeilingGroup = 2,
            OUTDOORHOOD = 3,
            /// <summary>
            /// These aliases share values with the group members, so passing KitchenHood or
            /// VENTCEILING reaches the same switch case as the matching group value.
            /// </summary>
            KitchenHood = KitchenHoodGroup,
            VentilationCeiling = VentilationCeilingGroup,
            VENTCEILING = VentilationCeilingGroup
        }

        public enum DeviceGroupAction
        {
            Cancelled = 1,
            Accepted = 2,
            MeasureAgain = 3
        }

        /// <summary>
        /// Starts as Cancelled, so closing the window without pressing any button reports
        /// Cancelled.
        /// </summary>
        private DeviceGroupAction action = DeviceGroupAction.Cancelled;

        public DeviceGroupMeasure(DeviceGroupArea area, DeviceGroupType groupType)
        {
            InitializeComponent();

            DataContext = area;

            // OUTDOORHOOD matches no case, so it keeps the layout and title defined in the XAML.
            switch (groupType)
            {
                case DeviceGroupType.KitchenHoodGroup:
                    HoodTypeCombo.Visibility = Visibility.Visible;
                    InstTypeLabel.Visibility = Visibility.Visible;
                    SelectDevices.Visibility = Visibility.Hidden;
                    break;
                case DeviceGroupType.VentilationCeilingGroup:
                    HoodTypeCombo.Visibility = Visibility.Hidden;
                    InstTypeLabel.Visibility = Visibility.Hidden;
                    SelectDevices.Visibility = Visibility.Visible;
                    Title = "Ventilation Ceiling - Measures";
                    LengthLabel.Content = "Ceiling Length:";
                    WidthLabel.Content = "Ceiling Width:";
                    break;
            }
        }

        /// <returns>The action chosen when the dialog was closed</returns> 
        public DeviceGroupAction ShowView()
        {
            ShowDialog();
            return action;
        }

        private void AcceptButton_Click(object sender, RoutedEventArgs e)
        {
            action = DeviceGroupAction.Accepted;
            Close();
        }

        private void MeasureButton_Click(object sender, RoutedEventArgs e)
        {
            action = DeviceGroupAction.MeasureAgain;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            action = DeviceGroupAction.Cancelled;
            Close();
        }

        private void WidthLength_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+");
            // The input is blocked if the typed text holds any non-digit, so "7" passes and "." or
            // "-" is rejected. Only the newly typed text is checked, not the whole box.
            e.Handled = regex.IsMatch(e.Text);
        }
    }
}

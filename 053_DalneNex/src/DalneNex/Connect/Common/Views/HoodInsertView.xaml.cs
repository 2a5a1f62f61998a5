/*
 * Modal dialog for editing a KitchenHood before insertion, with controls that depend on the CAD
 * platform and on whether the hood is being imported. The constructor chooses the visible controls
 * and, for imports, resolves the selected extract and supply systems. It then fills the level
 * choices and the bottom and top heights, and binds the hood. The two height boxes keep each other
 * in step through the hood's Height. ShowHoodView hands back the hood only when Insert passed
 * validation.
 */
using BelviLix.Plugins;
using DalneNex.Connect.Common.Enums;
using DalneNex.Connect.Common.Models;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace DalneNex.Connect.Common.Views
{
    /// <summary>
    /// Interaction logic for HoodInsertView.xaml
    /// </summary>
    public partial class HoodInsertView : Window
    {
        public KitchenHood Hood { get; set; }
        /// <summary>
        /// Set only by an Insert that passes validation; closing any other way leaves it false.
        /// </summary>
        private bool insertOperation = false;
        private CommonSettings.CADPlatForm platform;

        /// <summary>
        /// Level selection is shown only for Revit imports, the user code and hood text only for
        /// BelviLix, and assembly creation only for Revit.
        /// </summary>
        public HoodInsertView(KitchenHood hood, CommonSettings.CADPlatForm platform, bool isImport = false, List<KeyValuePair<string, string>> levels = null)
        {
            Hood = hood;

            this.platform = platform;

            InitializeComponent();

            Visibility levelVisibility = Visibility.Hidden;
            if (this.platform == CommonSettings.CADPlatForm.Revit)
            {
                levelVisibility = isImport ? Visibility.Visible : Visibility.Hidden;
            }

            LevelLabel.Visibility = levelVisibility;
            LevelDropDown.Visibility = levelVisibility;
            var userCodeVisibility = (platform == CommonSettings.CADPlatForm.BelviLix) ? Visibility.Visible : Visibility.Hidden;
            UserCodeLabel.Visibility = userCodeVisibility;
            UserCodeText.Visibility = userCodeVisibility;
            AddHoodTextCheckbox.Visibility = (platform == CommonSettings.CADPlatForm.BelviLix) ? Visibility.Visible : Visibility.Hidden;
            CreateAssemblyCheckbox.Visibility = (platform == CommonSettings.CADPlatForm.Revit) ? Visibility.Visible : Visibility.Hidden;

            if (isImport)
            {
                UserCodeText.Text = hood.UserCode;
                if (hood.ExtractSystems != null)
                {
                    if (hood.SelectedExtractSystem != null)
                    {
                        // FirstOrDefault on an empty list returns null, so .UserCode is read null-safely here.
                        var systemsDiffer = hood.ExtractSystems.FirstOrDefault()?.UserCode != hood.UserCode;
                        
                        // If the first system's user code differs from the hood's, the first
                        // system replaces the selection. Otherwise the earlier selection is looked
                        // up by ID, and Find yields null when no system has that ID. For example,
                        // a hood code "A" with a first system code "B" selects the first system.
                        Hood.SelectedExtractSystem = systemsDiffer ? hood.ExtractSystems.FirstOrDefault() : hood.ExtractSystems.Find(s => s.ID == hood.SelectedExtractSystem.ID);
                    }
                    else
                    {
                        Hood.SelectedExtractSystem = hood.ExtractSystems.FirstOrDefault();
                    }
                }

                if (hood.SupplySystems != null)
                {
                    if (hood.SelectedSupplySystem != null && hood.SupplySystems != null)
                    {
                        var systemsDiffer = hood.SupplySystems.FirstOrDefault()?.UserCode != hood.UserCode;

                        Hood.SelectedSupplySystem = systemsDiffer ? hood.SupplySystems.FirstOrDefault() : hood.SupplySystems.Find(s => s.ID == hood.SelectedSupplySystem.ID);
                    }
                    else
                    {
                        Hood.SelectedSupplySystem = hood.SupplySystems.FirstOrDefault();
                    }
                }
            }

            if (levels != null)
            {
                // Levels are sorted by key, and the first one is preselected whenever the list has
                // any entries.
                LevelDropDown.ItemsSource = levels.OrderBy(l => l.Key);
                LevelDropDown.SelectedIndex = 0;
            }

            // A new hood with no bottom level starts at its installation height: an installation
            // height of 2000 and a height of 600 give a bottom of 2000 and a top of 2600.
            if (!isImport && hood.BottomLevelOfTheHood == 0)
            {
                BottomLevelValue.Text = hood.InstallationHeight.ToString(System.Globalization.CultureInfo.InvariantCulture);
                TopLevelValue.Text = (hood.InstallationHeight + Hood.Height).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                BottomLevelValue.Text = hood.BottomLevelOfTheHood.ToString();
                TopLevelValue.Text = (Hood.TopLevelOfTheHood).ToString();
            }

            // Bound after the selections and heights are set, so the controls first read the
            // resolved values.
            DataContext = Hood;
        }

        /// <summary>
        /// Blocks until the window closes, then returns true with the edited hood only after a
        /// valid Insert, and otherwise returns false and null.
        /// </summary>
        public bool ShowHoodView(out KitchenHood hood)
        {
            ShowDialog();
            if (insertOperation)
            {
                hood = Hood;
                return true;
            }

            hood = null;
            return false;
        }

        private void ButtonInsert_Click(object sender, RoutedEventArgs e)
        {
            if (IsValid())
            {
                insertOperation = true;
                Close();
            }
            else
            {
                // MissingValue names a single field, so the message reports at most one gap at a
                // time.
                ErrorUtils.ShowInfoMessage("Please fill in the " + MissingValue() + " field.");
            }
        }

        private bool IsValid()
        {
            return MissingValue() == "";
        }

        private string MissingValue()
        {
            // The checks run in order and each later hit overwrites the earlier one, so when
            // several fields are empty the last check wins. For example, an empty user code
            // together with an empty extract system reports "Extract system".
            string missingValue = "";
            if ((platform == CommonSettings.CADPlatForm.BelviLix) && Hood.UserCode == string.Empty)
            { 
                missingValue = "User Code";
            }

            // The level is checked only while its drop-down is shown, which happens for Revit
            // imports.
            if (LevelDropDown.Visibility == Visibility.Visible && platform == CommonSettings.CADPlatForm.Revit)
            {
                if (string.IsNullOrEmpty(Hood.SelectedLevel))
                {
                    missingValue = "Level";
                }
            }

            if (Hood.ExtractSystemID == string.Empty)
            {
                missingValue = "Extract system";
            }

            // A supply system is required only when the hood includes a supply device.
            if(Hood.IncludesSupplyDevice && Hood.SupplySystemID == string.Empty)
            {
                missingValue = "Supply system";
            }

            return missingValue;
        }

        private void TopLevelValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text that does not parse, such as an empty box, leaves the hood unchanged.
            if (int.TryParse(TopLevelValue.Text, out int topLevel))
            {
                Hood.TopLevelOfTheHood = topLevel;
                // Top and bottom stay Height apart, so a top of 2500 with a height of 600 sets the
                // bottom to 1900. Writing the other box raises its own TextChanged handler, which
                // derives the same top value back.
                Hood.BottomLevelOfTheHood = topLevel - Hood.Height;
                BottomLevelValue.Text = (Hood.BottomLevelOfTheHood).ToString();
            }
        }

        private void BottomLevelValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (int.TryParse(BottomLevelValue.Text, out int bottomLevel))
            {
                Hood.BottomLevelOfTheHood = bottomLevel;
                Hood.TopLevelOfTheHood = bottomLevel + Hood.Height;
                TopLevelValue.Text = (Hood.TopLevelOfTheHood).ToString();
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing here leaves insertOperation false, so ShowHoodView reports no hood.
            Close();
        }

        private void TopLevelValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only digits can be typed, so no minus sign or decimal point reaches the parse in the
            // TextChanged handlers.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void BottomLevelValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }
    }
}

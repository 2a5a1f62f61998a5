/*
 * Backs a general settings page. It reads the market area, the update-check choice and the
 * selection-tool feature list from ConfigManager, exposes them as bindable values, and writes user
 * changes back through three commands. Almost all state is static, so every instance shares the
 * selected values, and each constructor run overwrites them from the current configuration. The
 * selection commands read the static value rather than their parameter, so the bound property has
 * to be updated before its command runs. ResetSettings rebuilds FeatureData on its own and decides
 * whether the selection-tool list is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using RenriRix.Data;

namespace RenriRix.ViewModels
{
    public class GeneralSettingsViewModel : ViewModelBase
    {
        #region Texts

        public static string TitleText => Resources.SettingsGeneralTitle;
        public static string CheckForUpdatesLabel => Resources.LabelCheckForUpdates;
        public static string MarketAreaSelectionLabel => Resources.LabelMarketAreaSelection;

        public static string SelectionToolToggleDescriptionLabel => Resources.LabelSelectionToolToggleDescription;

        #endregion Texts

        #region Constructors

        public GeneralSettingsViewModel(Dispatcher dispatcher)
            : base(dispatcher)
        {
            // Each command's CanExecute returns true unconditionally, so these commands never
            // disable their bound controls.
            SelectionToolToggleCommand = new RelayCommand(SelectionToolToggleCanExecute, SelectionToolToggleExecute);
            MarketAreaSelectionChangedCommand = new RelayCommand(MarketAreaSelectionChangedCanExecute, MarketAreaSelectionChangedExecute);
            UpdateSelectionChangedCommand = new RelayCommand(UpdateSelectionChangedCanExecute, UpdateSelectionChangedExecute);

            // The market area picker stays collapsed for IsBelviLixUser users and is shown for
            // everyone else.
            if (!ConfigManager.Runtime.IsBelviLixUser)
            {
                MarketAreaVisibility = Visibility.Visible;
            }
            // The picker starts on the name of the configured market area, and MarketAreas below
            // supplies the names it offers.
            SelectedMarketArea = ConfigManager.General.MarketArea.Name;

            // Maps the stored enum to its display text. There is no default branch, so an unlisted
            // value leaves SelectedUpdateOptions as it was. On first use that is the Everytime
            // text from its initializer.
            switch(ConfigManager.General.UpdateChoice)
            {
                case Enums.UpdateChoiceEnum.Everytime:
                    SelectedUpdateOptions = Resources.UpdateOptionsEverytime;
                    break;
                case Enums.UpdateChoiceEnum.EveryWeek:
                    SelectedUpdateOptions = Resources.UpdateOptionsEveryWeek;
                    break;
                case Enums.UpdateChoiceEnum.EveryMonth:
                    SelectedUpdateOptions = Resources.UpdateOptionsEveryMonth;
                    break;
                case Enums.UpdateChoiceEnum.DoNotCheck:
                    SelectedUpdateOptions = Resources.UpdateOptionsDoNotCheck;
                    break;
            }

            // GetMarketAreas is called now, but the Select is deferred. Names are projected from
            // the returned collection each time the sequence is enumerated.
            MarketAreas = ConfigManager.General.GetMarketAreas().Select(x => x.Name);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Rebuilds FeatureData from the configured feature list and reapplies the saved visibility
        /// flags. It then shows the selection-tool list if there are features or ribbon items.
        /// </summary>
        public void ResetSettings()
        {
            // Keeps one feature per ManufacturerName, the first in list order. For example,
            // features A1 and A2 (manufacturer A) and B1 (manufacturer B) reduce to A1 and B1.
            List<FeatureData> features = GetSelectionToolFeatureData().ToList()
                                                                      .GroupBy(p => p.ManufacturerName)
                                                                      .Select(g => g.First())
                                                                      .ToList();

            // For each saved visibility entry, every kept feature with the same ModuleKey takes
            // its IsVisible value. The null-conditional skips this step when no visibilities were
            // saved.
            ConfigManager.General.FeatureVisibilities?.ForEach(x =>
               {
                   features.FindAll(y => y.ModuleKey == x.ModuleKey)
                           .ForEach(z => z.IsVisible = x.IsVisible);
               });

            FeatureData = features;

            // The list stays visible while either collection has entries, so manufacturers in
            // RibbonItems alone are enough to show it.
            if (FeatureData.Count != 0 || RibbonItems.Count != 0)
                SelectionToolListVisibility = Visibility.Visible;
            else
                SelectionToolListVisibility = Visibility.Collapsed;
        }

        static IEnumerable<FeatureData> GetSelectionToolFeatureData()
        {
            // Only features that belong to some group appear in the selection tool, and features
            // in the group keyed Insert are left out.
            return ConfigManager.Config.FeaturesList.Where(x => x.FeatureGroupKey is not null).Where(x => x.FeatureGroupKey != "Insert");
        }
        #endregion Methods

        #region SelectionToolToggleCommand

        /// <summary>
        /// The runtime type of the parameter picks the overload, either a single feature or a whole
        /// manufacturer. Any other type, including null, is ignored.
        /// </summary>
        private void SelectionToolToggleExecute(object parameter)
        {
            if (parameter is FeatureData feature)
            {
               ConfigManager.General.ToggleSelectionToolVisibility(feature);
            }

            if (parameter is ManufacturerData manufacturer)
            {
                ConfigManager.General.ToggleSelectionToolVisibility(manufacturer);
            }

        }

        static bool SelectionToolToggleCanExecute(object parameter)
        {
            return true;
        }

        public RelayCommand SelectionToolToggleCommand
        {
            get;
        }

        #endregion SelectionToolToggleCommand

        #region MarketAreaSelectionChangedCommand

        /// <summary>
        /// Ignores its parameter and saves whatever SelectedMarketArea holds when the command is
        /// invoked.
        /// </summary>
        static void MarketAreaSelectionChangedExecute(object parameter)
        {
            ConfigManager.General.SetMarketArea(SelectedMarketArea);
        }

        bool MarketAreaSelectionChangedCanExecute(object parameter)
        {
            return true;
        }

        public RelayCommand MarketAreaSelectionChangedCommand
        {
            get;
        }

        #endregion MarketAreaSelectionChangedCommand

        #region UpdateSelectionChangedCommand

        private static void UpdateSelectionChangedExecute(object parameter)
        {
            // Turns the displayed option text back into the enum by removing spaces and parsing
            // case-insensitively. The choice is saved only when the result parses as an
            // UpdateChoiceEnum value; otherwise the configuration is left unchanged.
            if (Enum.TryParse(typeof(Enums.UpdateChoiceEnum), SelectedUpdateOptions.Replace(" ", ""), true, out var updateChoice))
            {
                ConfigManager.General.SetUpdateChoice((Enums.UpdateChoiceEnum)updateChoice);
            }
        }

        private bool UpdateSelectionChangedCanExecute(object parameter)
        {
            return true;
        }

        public RelayCommand UpdateSelectionChangedCommand { get; }

        #endregion UpdateSelectionChangedCommand

        #region Properties

        /// <summary>
        /// Only the count of this collection is read in this class, by ResetSettings.
        /// </summary>
        public static ObservableCollection<ManufacturerData> RibbonItems { get; set; } = new ObservableCollection<ManufacturerData>();
        /// <summary>
        /// Stays null until ResetSettings first runs.
        /// </summary>
        public static List<FeatureData> FeatureData { get; set; }

        public static Visibility SelectionToolListVisibility { get; set; } = Visibility.Collapsed;
        
        public static Visibility MarketAreaVisibility { get; set; } = Visibility.Collapsed;
        public static IEnumerable<string> MarketAreas { get; set; }
        public static string SelectedMarketArea { get; set; }

        /// <summary>
        /// A static field, so its text is built once when the type is initialized and is not
        /// recomputed in this class. DateTime.MinValue means no recorded check and shows the Never
        /// text. Any other date is formatted as day, abbreviated month name and four-digit year.
        /// </summary>
        public static string UpdateLastCheckedLabel = $"{Resources.LabelUpdateLastChecked}: {(ConfigManager.General.LastUpdateDate == DateTime.MinValue ? Resources.GeneralTextNever : ConfigManager.General.LastUpdateDate.ToString("d MMM yyyy"))}";

        /// <summary>
        /// Holds the same display texts the constructor's switch assigns, so any option chosen here
        /// can be parsed back by UpdateSelectionChangedExecute.
        /// </summary>
        public static IEnumerable<string> UpdateOptions { get; set; } = new List<string>() { Resources.UpdateOptionsEverytime,
                                                                                            Resources.UpdateOptionsEveryWeek,
                                                                                            Resources.UpdateOptionsEveryMonth,
                                                                                            Resources.UpdateOptionsDoNotCheck,
                                                                                          };

        public static string SelectedUpdateOptions { get; set; } = Resources.UpdateOptionsEverytime;

        #endregion Properties
    }
}

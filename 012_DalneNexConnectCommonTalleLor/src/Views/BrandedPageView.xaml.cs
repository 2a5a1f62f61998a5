/*
 * Builds the branded page: one fixed-size button per visible, enabled branded feature, sorted by
 * name, plus up to five recently used buttons restored from the CommandRecentlyUsed setting. Every
 * button runs the view model's BrandedSearchCommand with its feature key. The constructor then
 * subscribes to RecentlyUsedButtonsFeatureInfos and mirrors each add, move and remove into the
 * recently used panel on the dispatcher thread, holding that panel at five buttons. Typing in the
 * search box hides main buttons whose names lack the text, and resizing the page sets both wrap
 * panels to the page width.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using BelviLix.Plugins;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.TalleLor.Controls;
using DalneNex.Connect.Common.TalleLor.Properties;
using DalneNex.Connect.Common.TalleLor.ViewModels;
using RenriRix;
using RenriRix.Controls;
using RenriRix.Enums;
using RenriRix.ViewModels;

namespace DalneNex.Connect.Common.TalleLor.Views
{
    public partial class BrandedPageView : Page
    {
        public BrandedPageViewModel BrandedPageVM { get; set; }

        public BrandedPageView()
        {
            this.InitializeComponent();
            // The view model takes the page's dispatcher and must exist before the calls below use
            // it.
            this.BrandedPageVM = new BrandedPageViewModel(this.Dispatcher);
            this.BrandedPageTitle.Content = Common.Resources.BrandedPageTitle;
            this.BrandedSearchRecentlyUsedLabel.Content = Common.Resources.BrandedPageRecentlyUsedLabel + ":";
            this.BrandedPageSearchLabel.Content = Common.Resources.BrandedPageSearchLabel + ":";                                                     

            List<ConnectFeatureInfo> features = this.BrandedPageVM.GetBrandedFeatureInfos().ToList();
            // Sorted by FeatureName so the buttons appear alphabetically; the whole sorted list,
            // hidden features included, is kept for the key check on recently used entries.
            features = features.OrderBy(x => x.FeatureName).ToList();
            for (int i = 0; i < features.Count; i++)
            {
                if (features[i].IsVisible && features[i].IsEnabled)
                {
                    this.BrandedButtonWrapPanel.Children.Add(this.CreateButton(features[i]));
                }
            }
            String ButtonJSon = null;
            // The setting holds the recently used list as JSON; when it is missing or empty this
            // block is skipped and the collection is created empty further down.
            if (SettingsManager.TryGetSetting(Setting.CommandRecentlyUsed, out ButtonJSon) && !string.IsNullOrEmpty(ButtonJSon))
            {
                this.BrandedPageVM.RecentlyUsedButtonsFeatureInfos = JSonSerializeUtils.DeserializeObject<ObservableCollection<ConnectFeatureInfo>>(ButtonJSon);
                if (this.BrandedPageVM.RecentlyUsedButtonsFeatureInfos.Count > 0)
                {
                    // Only the first five stored entries are examined, and an entry that fails the
                    // checks is skipped, not replaced; with six stored entries where the second is
                    // disabled, buttons come from entries 1, 3, 4 and 5.
                    for (int i = 0; i < this.BrandedPageVM.RecentlyUsedButtonsFeatureInfos.Count && i < 5; i++)
                    {
                        // An entry is shown only if its stored flags say visible and enabled and
                        // its Key matches a branded feature from ConfigManager.
                        if (this.BrandedPageVM.RecentlyUsedButtonsFeatureInfos[i].IsVisible &&
                            this.BrandedPageVM.RecentlyUsedButtonsFeatureInfos[i].IsEnabled &&
                            features.Count(x => x.Key == this.BrandedPageVM.RecentlyUsedButtonsFeatureInfos[i].Key) > 0)
                        {
                            this.BrandedRecentlyUsedButtonWrapPanel.Children.Add(this.CreateButton(this.BrandedPageVM.RecentlyUsedButtonsFeatureInfos[i]));
                            // The recently used row is shown and sized to its content only once a
                            // button has actually been added.
                            this.BrandedSearchRecentlyUsedGrid.Visibility = System.Windows.Visibility.Visible;
                            this.BrandedPageGrid.RowDefinitions[0].Height = System.Windows.GridLength.Auto;
                        }
                    }
                }
                else
                {
                    // An empty stored list collapses the recently used row to zero height.
                    this.BrandedSearchRecentlyUsedGrid.Visibility = System.Windows.Visibility.Collapsed;
                    this.BrandedPageGrid.RowDefinitions[0].Height = new System.Windows.GridLength(0);
                }
            }
            // The collection must exist so the handler below can be attached even when nothing was
            // stored.
            if (this.BrandedPageVM.RecentlyUsedButtonsFeatureInfos == null)
            {
                this.BrandedPageVM.RecentlyUsedButtonsFeatureInfos =
                    new ObservableCollection<ConnectFeatureInfo>();
            }
            this.BrandedPageVM.RecentlyUsedButtonsFeatureInfos.CollectionChanged +=
                (_, args) =>
                {
                    // Each change is passed through Dispatcher.Invoke so the panel is updated on
                    // the page's thread even when the collection changes on another thread;
                    // Replace, Reset and any other action are ignored.
                    switch (args.Action)
                    {
                        case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                            this.Dispatcher.Invoke(() =>
                            {
                                // The button is built from the item at the reported index but is
                                // inserted at the front of the panel, whatever that index is.
                                this.AddToRecentlyUsed(this.BrandedPageVM.RecentlyUsedButtonsFeatureInfos[args.NewStartingIndex]);
                            });
                            break;
                        case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                            this.Dispatcher.Invoke(() =>
                            {
                                // Only the old index is used: the button there moves to the front,
                                // whatever the new index is.
                                this.MoveInRecentlyUsed(args.OldStartingIndex);
                            });
                            break;
                        case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                            this.Dispatcher.Invoke(() =>
                            {
                                this.RemoveFromRecentlyUsed(args.OldStartingIndex);
                            });
                            break;
                        default:
                            break;
                    }
                };
        }
        /// <summary>
        /// Holds the panel and the collection at five: a sixth button drops the entry at position 5
        /// from both, and removing it from the collection raises a nested Remove event that reaches
        /// RemoveFromRecentlyUsed.
        /// </summary>
        private void AddToRecentlyUsed(ConnectFeatureInfo feature)
        {
            this.BrandedRecentlyUsedButtonWrapPanel.Children.Insert(0, this.CreateButton(feature));
            if (this.BrandedRecentlyUsedButtonWrapPanel.Children.Count > 5)
            {
                this.BrandedRecentlyUsedButtonWrapPanel.Children.RemoveAt(5);
                this.BrandedPageVM.RecentlyUsedButtonsFeatureInfos.RemoveAt(5);
            }
            // Adding a button makes the recently used row visible even if the row was collapsed at
            // load.
            this.BrandedSearchRecentlyUsedGrid.Visibility = System.Windows.Visibility.Visible;
            this.BrandedPageGrid.RowDefinitions[0].Height = System.Windows.GridLength.Auto;
        }
        private void MoveInRecentlyUsed(int index)
        {
            System.Windows.UIElement child = this.BrandedRecentlyUsedButtonWrapPanel.Children[index];
            this.BrandedRecentlyUsedButtonWrapPanel.Children.RemoveAt(index);
            this.BrandedRecentlyUsedButtonWrapPanel.Children.Insert(0, child);
        }
        private void RemoveFromRecentlyUsed(int index)
        {
            // The trim in AddToRecentlyUsed has already removed the panel child by the time the
            // collection reports the removal.
            if (index < 0 || index >= this.BrandedRecentlyUsedButtonWrapPanel.Children.Count)
            {
                return;
            }
            this.BrandedRecentlyUsedButtonWrapPanel.Children.RemoveAt(index);
        }
        private CustomImageButton CreateButton(ConnectFeatureInfo feature)
        {
            // Null names and keys become empty strings, so the search filter and the command
            // receive a string for every button.
            CustomImageButton button = new CustomImageButton() { Content = feature.FeatureName ?? "" };
            button.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            button.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            button.Source = feature.IconUrl;
            // All buttons share one command; the key in CommandParameter is what
            // CommandButtonsExecute uses to find the feature.
            button.Command = this.BrandedPageVM.BrandedSearchCommand;
            button.CommandParameter = feature.Key ?? "";
            button.BorderThickness = new System.Windows.Thickness(0, 0, 1, 1);
            button.Padding = new System.Windows.Thickness(3);
            // The fixed 200 by 140 size gives every cell in the wrap panels the same size, so each
            // line holds as many whole buttons as fit in the page width.
            button.Height = 140;
            button.Width = 200;
            return button;
        }

        private void BrandedPageView_OnSizeChanged(
            object sender,
            System.Windows.SizeChangedEventArgs e)
        {
            BrandedPageView pageView = sender as BrandedPageView;
            if (pageView is null)
            {
                return;
            }

            // Setting both panels to the page's width gives AlignableWrapPanel a finite width to
            // wrap against.
            this.BrandedButtonWrapPanel.Width = pageView.ActualWidth;
            this.BrandedRecentlyUsedButtonWrapPanel.Width = pageView.ActualWidth;
        }

        private void TextBoxBase_OnTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (!(sender is TextBox textBox))
            {
                return;
            }

            // Case-insensitive substring match on the button text: non-matching buttons are
            // collapsed, then matching ones are made visible, and empty text matches every button.
            // Collapsed buttons measure to zero size, so the wrap panel closes the gaps. The
            // recently used panel is not filtered.
            this.BrandedButtonWrapPanel.Children
                .OfType<CustomImageButton>()
                .Except(this.BrandedButtonWrapPanel.Children.OfType<CustomImageButton>()
                    .Where(x => x.Content.ToString().ToLower().Contains(textBox.Text.ToLower()))
                    .ToList())
                .ToList()
                .ForEach(b => b.Visibility = System.Windows.Visibility.Collapsed);

            this.BrandedButtonWrapPanel.Children.OfType<CustomImageButton>()
                .Where(x => x.Content.ToString().ToLower().Contains(textBox.Text.ToLower()))
                .ToList()
                .ForEach(b => b.Visibility = System.Windows.Visibility.Visible);
        }
    }
}

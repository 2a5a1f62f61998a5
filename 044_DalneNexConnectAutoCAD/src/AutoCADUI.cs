/*
 * Builds the plugin's AutoCAD ribbon UI from the settings: it finds or creates the configured tabs
 * and a panel, adds or updates a button for each setting, and groups buttons of one feature into a
 * split button. Buttons that share a stack key also get small copies laid out in row panels.
 * CreateUI drives one whole pass, calling the private helpers in this order: tooltip image
 * scaling, tab lookup, panel lookup or insertion, button creation or update, stacking, then
 * registry-based panel visibility. Items already on the panel are matched by Id and reused, and
 * row panels from earlier passes are hidden before new ones are added. Per-user registry values
 * keep the tab order choice, written by SaveUserLayout, and panel visibility, read by the static
 * SetPanelVisibilities and TogglePanelVisibility.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.Windows;
using DalneNex.Connect.AutoCAD.Extensions;
using DalneNex.Connect.AutoCAD.Utils;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Enums;
using DalneNex.Connect.Common.Utils;
using RenriRix;
using RenriRix.Enums;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using Brush = System.Windows.Media.Brush;
using Color = System.Windows.Media.Color;
using Orientation = System.Windows.Controls.Orientation;
using Thickness = System.Windows.Thickness;

namespace DalneNex.Connect.AutoCAD
{
    public class AutoCADUI
    {
        private static System.Uri defaultHelpUri = ConfigManager.Endpoint.GetDefaultHelpUri();
        /// <summary>
        /// Supplies tab names, panel name and Id, and the button list; every instance method reads
        /// it, and the constructor sets it before CreateUI can run.
        /// </summary>
        private AutoCADUISettings Settings { get; set; }

        /// <summary>
        /// Tab that receives the panel. It starts as an unattached tab from the constructor and
        /// CreateRibbonTab replaces it with the tab for the last name in Settings.TabNames; if the
        /// ribbon is null it stays unattached.
        /// </summary>
        private RibbonTab ribbonTab;
        /// <summary>
        /// Tab that was active before CreateRibbonTab ran; CreateRibbonPanel activates ribbonTab
        /// while inserting and then restores this one.
        /// </summary>
        private RibbonTab activeTab;

        private bool firstCreateUI = true;
        /// <summary>
        /// Lets the capture of pre-existing panel item Ids happen only on the first CreateUI call
        /// made after the ribbon reports it is loaded; calls made earlier leave it true.
        /// </summary>
        private bool firstCreateUIWhenComponentManagerHasLoaded = true;
        /// <summary>
        /// Ids of panel items that CreateUI leaves visible even though no settings button owns
        /// them; only the one-time capture fills it.
        /// </summary>
        private List<string> existingRibbonItems = new List<string>();
        /// <summary>
        /// Id of the tab that the Connect tab is moved in front of, captured on the first move. It
        /// is static so the static SaveUserLayout can find that tab; while it is null
        /// SaveUserLayout writes nothing.
        /// </summary>
        private static string belvilixRibbonTabId;

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCADUI"/> class, providing the custom settings.
        /// </summary>
        /// <param name="settings">The custom settings</param>
        public AutoCADUI(AutoCADUISettings settings)
        {
            ButtonUtils.Use2022TooltipSize();
            this.Settings = settings;

            ribbonTab = new RibbonTab();
        }

        /// <summary>
        /// Records 1 or 0 under a per-platform HKEY_CURRENT_USER key: 1 if the user has put the
        /// other tab before the Connect tab, else 0. CreateUI reads that value to decide whether to
        /// reorder the tabs.
        /// </summary>
        public static void SaveUserLayout()
        {
            var controllerRoot = $"HKEY_CURRENT_USER\\Software\\Welvidor Oy\\DalneNex Connect\\UI\\";
            var configRegistryPath = controllerRoot + ConfigManager.Runtime.Platform.Type;
            var ribbon = ComponentManager.Ribbon;
            if (ribbon == null || belvilixRibbonTabId == null)
            {
                return;
            }
            // IndexOf gives -1 for a tab that is not found; the null-conditional makes the index
            // null when Tabs is null.
            var connectTabIndex = ribbon.Tabs?.IndexOf(ribbon.Tabs?.FirstOrDefault(tab => !string.IsNullOrEmpty(tab.Name) && tab.Name.Equals("BelviLix Connect")));
            var belvilixTabIndex = ribbon.Tabs?.IndexOf(
                ribbon.Tabs?.FirstOrDefault(
                    tab => !string.IsNullOrEmpty(tab.Id) &&
                    tab.Id.Contains(belvilixRibbonTabId) &&
                    !tab.Id.Contains("Connect")));

            // Comparisons with null are false but two nulls compare equal, so a null Tabs
            // collection also returns here without writing.
            if (connectTabIndex < 0 || belvilixTabIndex < 0 || connectTabIndex == belvilixTabIndex)
            {
                //tabs dont exist or indentified incorrectly, dont save.
                return;
            }
            // Example: with the Connect tab at index 2 and the other tab at index 1, the user has
            // dragged it back in front, so 1 is written. With the other tab after Connect, 0 is
            // written. An int passed to Registry.SetValue is stored as a DWORD, which CreateUI
            // casts back to int.
            Registry.SetValue(configRegistryPath, "UserModifiedTabLayout", (belvilixTabIndex < connectTabIndex) ? 1 : 0);
        }


        /// <summary>
        /// Attach buttons to existing ribbon tabs and panels or create new ones. Called once when AutoCAD is initializing.
        /// </summary>
        public void CreateUI()
        {
            if (firstCreateUI)
            {
                firstCreateUI = false;
            }
            // Runs first so the buttons built below already use the resized tooltip bitmaps; a
            // failure is only logged and the pass goes on.
            TryFixTooltipLogoSize();

            //Create (new) tab & panel for buttons
            CreateRibbonTab();
            // Depends on CreateRibbonTab having run, because the panel is looked up in, or
            // inserted into, the ribbonTab it chose. The returned panel may already hold items
            // from an earlier pass.
            var panel = CreateRibbonPanel();

            // Snapshot of the panel's top-level items before anything is added. The hiding and
            // matching below work only on this list, so items added during this pass are never
            // hidden by it.
            var allButtonInRowItems = panel.Source.Items.ToList();
            var inRowSplitButtons = allButtonInRowItems.Where(item => item is RibbonSplitButton).ToList().ConvertAll(item => (RibbonSplitButton)item);
            var inRowButtons = allButtonInRowItems.Where(item => item is RibbonButton).ToList().ConvertAll(item => (RibbonButton)item);
            // Maps each settings button to the top-level items whose Id equals its ButtonName, so
            // existing buttons are updated instead of duplicated.
            var buttonDictionary = new Dictionary<AutoCADButton, HashSet<RibbonItem>>(); //AdWindows.RibbonButton OR AdWindows.RibbonSplitButton

            foreach (var button in Settings.Buttons)
            {
                buttonDictionary.Add(button, new HashSet<RibbonItem>(allButtonInRowItems.Where(item => item.Id == button.ButtonName)));
            }

            if (firstCreateUIWhenComponentManagerHasLoaded && ComponentManager.Ribbon != null && ComponentManager.Ribbon.IsLoaded && ComponentManager.Ribbon.Tabs != null)
            {
                // Items matching no settings button. If there are any, every Id in the same panel
                // on the Connect tab is recorded so those items stay visible on later passes.
                var existingItems = allButtonInRowItems.Except(buttonDictionary.Values.SelectMany(v => v)).ToList();
                if (existingItems.Count > 0)
                {
                    ErrorUtils.LogMessage($"Existing ribbon items found in: {panel.Source.Title}");

                    var connectTab = ComponentManager.Ribbon.Tabs.FirstOrDefault(tab => !string.IsNullOrEmpty(tab.Name) && tab.Name.Equals("BelviLix Connect"));
                    if (connectTab != null)
                    {
                        // Finds the panel with the same Source.Id on the Connect tab; First throws
                        // if that tab has no such panel.
                        var existingPanelItems = connectTab.Panels.First(x => x.Source.Id == panel.Source.Id).Source.Items;
                        var thisPanelItems = existingPanelItems.Select(x => x.Id).ToList();
                        // List.Remove drops only the first empty Id; any further empty Ids stay in
                        // the list.
                        thisPanelItems.Remove("");
                        existingRibbonItems.AddRange(thisPanelItems);
                    }
                }
                firstCreateUIWhenComponentManagerHasLoaded = false;
            }

            // hide items if not created by us.
            foreach (var item in allButtonInRowItems)
            {
                // Every snapshot item whose Id was not recorded is hidden and disabled, including
                // buttons from earlier passes. The group loop below turns matched buttons back on
                // from their settings.
                if (!existingRibbonItems.Contains(item.Id))
                {
                    item.IsVisible = false;
                    item.IsEnabled = false;
                }
            }
            // Value written by SaveUserLayout; if it is missing, the layout was never saved and
            // the tabs may be reordered.
            var keyAllTabsModified = Registry.GetValue(
                                    $"HKEY_CURRENT_USER\\Software\\Welvidor Oy\\DalneNex Connect\\UI\\{ConfigManager.Runtime.Platform.Type}",
                                    "UserModifiedTabLayout",
                                    null);
            bool hasUserModifiedTabLayout = false;

            if (keyAllTabsModified != null && (int)keyAllTabsModified == 1)
            {
                hasUserModifiedTabLayout = true;
            }

            // Only move BELVILIX tab after BelviLix connect tab is user has not modified something
            if (!hasUserModifiedTabLayout)
            {
                var ribbon = ComponentManager.Ribbon;
                if (ribbon is { Tabs: { } })
                {
                    var connectTabIndex = ribbon.Tabs?.IndexOf(ribbon.Tabs?.FirstOrDefault(tab => !string.IsNullOrEmpty(tab.Name) && tab.Name.Equals("BelviLix Connect")));
                    // This lookup matches "BELVILIX" in the Id, while SaveUserLayout matches the Id
                    // captured on line 157.
                    var belvilixTabIndex = ribbon.Tabs?.IndexOf(ribbon.Tabs?.FirstOrDefault(tab => !string.IsNullOrEmpty(tab.Id) && tab.Id.Contains("BELVILIX") && !tab.Id.Contains("Connect")));

                    // Moves only when both tabs are found and the Connect tab lies to the right.
                    // Example: other tab at 2, Connect at 5: Connect is removed and inserted at 2,
                    // so it ends directly before the other tab, which shifts to 3.
                    if (belvilixTabIndex.HasValue && connectTabIndex.HasValue &&
                        belvilixTabIndex.Value != -1 && connectTabIndex.Value != -1 &&
                        connectTabIndex > belvilixTabIndex)
                    {
                        // Captured only on the first move and then kept, so SaveUserLayout can
                        // look the tab up by this exact Id.
                        if (string.IsNullOrEmpty(belvilixRibbonTabId))
                        {
                            belvilixRibbonTabId = ribbon.Tabs[belvilixTabIndex.Value].Id;
                        }

                        var item = ribbon.Tabs[connectTabIndex.Value];
                        ribbon.Tabs.Remove(item);
                        ribbon.Tabs.Insert(belvilixTabIndex.Value, item);
                    }
                }
            }
            if (panel != null)
            {
                var buttonGroups = Settings.GetButtonGroups();
                var buttonStacks = new Dictionary<string, HashSet<InRowItemData>>();

                var hiddenExistingInRowItemsAvailableForStacks = new HashSet<InRowItemData>();
                foreach (var group in buttonGroups)
                {
                    var buttons = group.Value;
                    var splitButtonName = ButtonUtils.FeatureKeyToButtonName(group.Key);
                    // A split button from an earlier pass is found by the Id derived from the
                    // feature key. A one-button group also reuses such a split button if one
                    // exists.
                    RibbonSplitButton? splitButton = inRowSplitButtons.FirstOrDefault(sb => sb.Id == splitButtonName);
                    // Only groups of two or more buttons create a split button. It is enabled or
                    // visible when any of its members is.
                    if (buttons.Count() > 1)
                    {
                        if (splitButton == null)
                        {
                            if (Settings.Buttons != null && Settings.Buttons.Count() > 1)
                            {
                                splitButton = new RibbonSplitButton
                                {
                                    Id = splitButtonName,
                                    Name = Settings.PanelName,
                                    Text = Settings.PanelName,
                                    ShowText = true,
                                    ShowImage = true,
                                    Size = RibbonItemSize.Large,
                                    IsSplit = true,
                                    IsSynchronizedWithCurrentItem = true
                                };
                                // The split button takes the help of the first member that has
                                // help, provided that help is valid.
                                var help = buttons.FirstOrDefault(b => b.Help != null)?.Help;
                                if (help != null && help.IsValid())
                                {
                                    splitButton.HelpSource = new Uri(help.Path);
                                }
                            }
                            panel.Source.Items.Add(splitButton);
                        }
                        splitButton.IsEnabled = buttons.Exists(b => b.IsEnabled);
                        splitButton.IsVisible = buttons.Exists(b => b.IsVisible);
                    }

                    string stackKey = null;
                    RibbonItem stackItem = null;
                    foreach (var button in buttons)
                    {
                        // Existing top-level plain button with this button's name, taken from the
                        // map built above.
                        var existingRibbonButton = buttonDictionary[button].FirstOrDefault(b => b is RibbonButton) as RibbonButton;
                        var existingInRowButton = splitButton?.Items?.FirstOrDefault(i =>
                                                    {
                                                        var b = i as RibbonButton;
                                                        if (b == null) { return false; }
                                                        return b.Id == button.ButtonName;
                                                    }) as RibbonButton;
                        // Inside a split button the matching child is reused, otherwise the
                        // top-level button; null means the new button is added below.
                        RibbonButton? newButton = splitButton != null ? existingInRowButton : existingRibbonButton;
                        var hasHelp = button.Help != null && button.Help.IsValid();

                        // Built fresh from settings on every pass. It is either passed to
                        // UpdateButtonData on the existing button or added itself. Each image is
                        // first copied with new Bitmap before conversion to an image source.
                        var ribbonButton = new RibbonButton
                        {
                            Id = button.ButtonName,
                            Name = button.ButtonText,
                            CommandParameter = button.CommandName,
                            Text = button.ButtonText,
                            Description = button.LongDescription,
                            ShowText = true,
                            ShowImage = true,
                            LargeImage = button.LargeImage == null ? null : ImageHandler.ToImageSource(new Bitmap(button.LargeImage)),
                            Image = button.Image == null ? null : ImageHandler.ToImageSource(new Bitmap(button.Image)),
                            KeyTip = button.ButtonText,
                            Size = RibbonItemSize.Large,
                            Orientation = Orientation.Vertical,
                            CommandHandler = new AutoCADCommandHandler(),
                            ToolTip = new RibbonToolTip
                            {
                                Title = button.ButtonText,
                                Content = button.ToolTip,
                                ExpandedContent = button.LongDescription,
                                ExpandedImage = button.ToolTipImage == null ? null : ImageHandler.ToImageSource(new Bitmap(button.ToolTipImage)),
                                IsHelpEnabled = hasHelp
                            },
                            IsToolTipEnabled = true,
                            HelpSource = hasHelp ? new Uri(button.Help.Path) : null
                        };

                        if (newButton != null)
                        {
                            newButton.UpdateButtonData(ribbonButton);
                        }
                        else
                        {
                            if (splitButton == null)
                            {
                                panel.Source.Items.Add(ribbonButton);
                            }
                            else
                            {
                                splitButton.Items.Add(ribbonButton);
                            }
                            newButton = ribbonButton;
                        }
                        // Overwritten for each button, so the last button in the group decides the
                        // stack key. The stacked item is the split button when there is one, else
                        // the last button.
                        stackKey = button.FeatureStackKey;
                        stackItem = splitButton ?? newButton;

                        // Items of split-button groups are collected so ApplyStacks can hide the
                        // row panels that hold their copies from earlier passes.
                        if (splitButton != null)
                        {
                            hiddenExistingInRowItemsAvailableForStacks.Add(newButton);
                        }
                        if (splitButton != null)
                        {
                            hiddenExistingInRowItemsAvailableForStacks.Add(splitButton);
                        }

                        // Set after create or update, which also turns back on items hidden by the
                        // loop above.
                        newButton.IsEnabled = button.IsEnabled;
                        newButton.IsVisible = button.IsVisible;
                    }

                    // Groups with the same stack key share one set; groups without a key are not
                    // stacked.
                    if (!string.IsNullOrEmpty(stackKey) && stackItem != null)
                    {
                        if (buttonStacks.TryGetValue(stackKey, out HashSet<InRowItemData> value))
                        {
                            value.Add(stackItem);
                        }
                        else
                        {
                            buttonStacks.Add(stackKey, new HashSet<InRowItemData> { stackItem });
                        }
                    }
                }
                // Stacking runs after all groups are built, so each stack holds every group that
                // shares its key.
                ApplyStacks(panel, buttonStacks, hiddenExistingInRowItemsAvailableForStacks);


                // The panel is enabled or visible when any settings button is; Exists on an empty
                // list gives false.
                panel.IsEnabled = Settings.Buttons.Exists(b => b.IsEnabled);
                panel.IsVisible = Settings.Buttons.Exists(b => b.IsVisible);
            }

            // Applied last, so registry settings can override the panel visibility set just above.
            SetPanelVisibilities();
        }

        /// <summary>
        /// For each stack key, adds copies of the stacked items to the end of the panel in row
        /// panels. It hides the originals when the stack has two or more visible members.
        /// </summary>
        private void ApplyStacks(RibbonPanel panel, Dictionary<string, HashSet<InRowItemData>> buttonStacks, HashSet<InRowItemData> clearFromStacks)
        {
            if (panel == null || buttonStacks == null) { return; }

            // hide items used in stacks
            ClearInRowItems(panel, clearFromStacks);

            foreach (var buttonStack in buttonStacks)
            {
                var splitDictionary = new Dictionary<RibbonSplitButton, List<RibbonButton>>();
                // Each member becomes a tuple of its copy and its data. A plain button gets one
                // standard-size copy; a split button gets a new split button holding copies of its
                // plain child buttons.
                var inRows = buttonStack.Value.ToList().ConvertAll(sid =>
                {
                    var type = sid.ExistingItemType;
                    if (type == typeof(RibbonButton))
                    {
                        var button = GetNewRibbonButtonForRowPanel((RibbonButton)sid);
                        return new Tuple<RibbonItem, InRowItemData>(button, sid);
                    }
                    else if (type == typeof(RibbonSplitButton))
                    {
                        // The Id ends in the same uppercase 32-hex GUID form as button copies, so
                        // ClearInRowItems can match it on later passes.
                        var button = new RibbonSplitButton
                        {
                            Id = sid.Name + "InRows" + Guid.NewGuid().ToString("N").ToUpper(),
                            Name = $"{sid.Name}InRows{Guid.NewGuid()}",
                            Text = sid.ItemText
                        };
                        var containedButtons = new List<RibbonButton>();
                        foreach (var innerButton in (sid.ExistingItem as RibbonSplitButton).Items.Where(i => i is RibbonButton))
                        {
                            containedButtons.Add(GetNewRibbonButtonForRowPanel((RibbonButton)innerButton));
                        }
                        containedButtons.ForEach(button.Items.Add);
                        splitDictionary.Add(button, containedButtons);
                        return new Tuple<RibbonItem, InRowItemData>(button, sid);
                    }
                    return null;
                }
                );
                // Only members whose data reports IsVisible go into rows.
                var seqs = GetStackSequences(inRows.Where(t => t.Item2.IsVisible).ToList().ConvertAll(t => t.Item1));
                foreach (var seq in seqs)
                {
                    // Each sequence becomes one row panel. A RibbonRowBreak before every item
                    // after the first puts each item on its own row, so a sequence of three is
                    // three rows high.
                    var rowPanel = new RibbonRowPanel();
                    for (var i = 0; i < seq.Count; i++)
                    {
                        if (i > 0)
                        {
                            rowPanel.Items.Add(new RibbonRowBreak());
                        }
                        rowPanel.Items.Add(seq[i]);
                    }
                    // Row panels are appended after all other items of the panel.
                    panel.Source.Items.Add(rowPanel);
                }
                // Originals are hidden only when the stack had at least two visible members. A
                // stack with one visible member keeps its original button visible, because
                // GetStackSequences produced no row for it.
                if (inRows.Count(t => t.Item2.IsVisible) >= 2)
                {
                    foreach (var button in buttonStack.Value)
                    {
                        button.IsEnabled = false;
                        button.IsVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Hides, rather than removes, any row panel from an earlier pass that holds a copy of one
        /// of the given items. Copies get a new GUID each pass, so they are found by pattern
        /// instead of by exact Id.
        /// </summary>
        private void ClearInRowItems(RibbonPanel panel, HashSet<InRowItemData> clearFromStacks)
        {
            // Null or empty input hides nothing.
            if (panel == null || clearFromStacks == null || clearFromStacks.Count == 0) { return; }

            var listOfInRowNames = new List<string>();
            var guidRegex = "[0-9A-F]{32}";
            clearFromStacks.Remove(null); //Just in case.

            foreach (var sid in clearFromStacks)
            {
                var type = sid.ExistingItemType;
                if (type == typeof(RibbonButton))
                {
                    // Stack copies get an Id of the source name, "InRows" and a 32-character
                    // uppercase hex GUID, which matches the "N" format uppercased in
                    // GetNewRibbonButtonForRowPanel. The pattern therefore finds copies made by
                    // earlier runs even though each run uses a new GUID.
                    listOfInRowNames.Add(sid.Name + "InRows" + guidRegex);
                }
                else if (type == typeof(RibbonSplitButton))
                {
                    listOfInRowNames.Add(sid.Name + "InRows" + guidRegex);
                    // For a split button, a pattern for each child's Name is added too, because
                    // its child copies carry Ids built from those names.
                    foreach (var cb in (sid.ExistingItem as RibbonSplitButton).Items)
                    {
                        listOfInRowNames.Add(cb.Name + "InRows" + guidRegex);
                    }
                }
            }
            // Patterns are joined as alternatives; for two names A and B this gives
            // "AInRows[0-9A-F]{32}|BInRows[0-9A-F]{32}", and a row panel is hidden if any item Id
            // matches either one.
            var regex = string.Join("|", listOfInRowNames);
            if (!string.IsNullOrEmpty(regex))
            {
                // The copies sit in row panels and carry the pattern in their Id; a row panel that
                // holds one is hidden. Regex.IsMatch is unanchored, so a pattern matches an Id that
                // contains it anywhere, not only an Id equal to it.
                foreach (var item in panel.Source.Items.Where(item => item is RibbonRowPanel rowPanel && rowPanel.Items.Any(i => Regex.IsMatch(i.Id, regex))))
                {
                    item.IsEnabled = false;
                    item.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Copies a button for a row panel, keeping its command parameter, handler binding, texts,
        /// tooltip, images, help and states. It switches to standard size and horizontal layout so
        /// the copy fits one row. The Id is the source Name, "InRows" and a new uppercase
        /// 32-character GUID, so every call gives a different Id.
        /// </summary>
        private RibbonButton GetNewRibbonButtonForRowPanel(RibbonButton button)
        {
            var guid = Guid.NewGuid().ToString("N").ToUpper();
            var newButton = new RibbonButton
            {
                Id = button.Name + "InRows" + guid,
                Name = button.Text,
                CommandParameter = button.CommandParameter,
                CommandHandlerBinding = button.CommandHandlerBinding,
                Text = button.Text,
                ShowText = true,
                Description = button.Description,
                ToolTip = button.ToolTip,
                Image = button.Image,
                LargeImage = button.LargeImage,
                HelpSource = button.HelpSource,
                IsEnabled = button.IsEnabled,
                IsVisible = button.IsVisible,
                Size = RibbonItemSize.Standard,
                Orientation = Orientation.Horizontal
            };
            return newButton;
        }

        /// <summary>
        /// Splits the stack into consecutive chunks of three or two, keeping input order.
        /// </summary>
        private List<List<RibbonItem>> GetStackSequences(List<RibbonItem> stack)
        {
            var remainingItems = new List<RibbonItem>();
            // Works on a copy so the removals below leave the caller's list unchanged.
            remainingItems.AddRange(stack);
            var ret = new List<List<RibbonItem>>();

            var count = remainingItems.Count;
            while (count > 1)
            {
                // Takes three when the count is 3 or more than 4, otherwise two. Traces: 4 →
                // [2,2]; 5 → [3,2]; 7 → 3, then 4 left → [3,2,2]. Any count of two or more is used
                // up completely, while one item or none gives no sequence.
                var newSeqSize = count > 4 || count == 3 ? 3 : 2;
                var newList = new List<RibbonItem>();
                newList.AddRange(remainingItems.Take(newSeqSize));
                remainingItems.RemoveRange(0, newSeqSize);
                ret.Add(newList);
                count = remainingItems.Count;
            }

            return ret;
        }

        /// <summary>
        /// Creates the ribbon tab if it does not exist
        /// </summary>
        private void CreateRibbonTab()
        {
            // Without a ribbon nothing changes and ribbonTab keeps its previous value.
            var ribbon = ComponentManager.Ribbon;
            if (ribbon == null)
            {
                return;
            }

            activeTab = ribbon.ActiveTab;
            // Each configured name is found by Title, or added with that name as Name, Title and
            // Id. ribbonTab ends as the last name's tab, so with several names the panel goes on
            // the last one.
            foreach (var name in Settings.TabNames)
            {
                bool tabFound = false;
                foreach (var tab in ribbon.Tabs)
                {
                    if (string.Equals(tab.Title, name))
                    {
                        ribbonTab = tab;
                        tabFound = true;
                        break;
                    }
                }
                if (tabFound == false)
                {
                    ribbonTab = new RibbonTab()
                    {
                        Name = name,
                        Title = name,
                        Id = name
                    };
                    ribbon.Tabs.Add(ribbonTab);
                    tabFound = true;
                }
            }
        }

        /// <summary>
        /// Checks that every configured tab exists by Title and, by default, is visible. No ribbon
        /// gives false. An empty TabNames list gives true, because both flags start true. With
        /// andAreVisible false, visibility is ignored.
        /// </summary>
        public bool RibbonTabsExist(bool andAreVisible = true)
        {
            var ribbon = ComponentManager.Ribbon;
            if (ribbon == null)
            {
                return false;
            }

            bool allTabsExist = true;
            bool allTabsAreVisible = true;
            foreach (var name in Settings.TabNames)
            {
                bool tabFound = false;
                bool tabIsVisible = false;
                foreach (var tab in ribbon.Tabs)
                {
                    if (string.Equals(tab.Title, name))
                    {
                        tabFound = true;
                        tabIsVisible = tab.IsVisible;
                        break;
                    }
                }
                allTabsExist &= tabFound;
                allTabsAreVisible &= tabIsVisible;
            }

            if (andAreVisible)
            {
                return allTabsExist && allTabsAreVisible;
            }
            return allTabsExist;
        }

        /// <summary>
        /// Returns the panel titled Settings.PanelName on ribbonTab, or a new panel with the
        /// configured title and Id inserted into that tab. Any exception is swallowed and the panel
        /// built so far is returned, which may not be attached to a tab.
        /// </summary>
        private RibbonPanel CreateRibbonPanel()
        {
            RibbonPanel panel = new RibbonPanel();

            try
            {
                var source = new RibbonPanelSource()
                {
                    Title = Settings.PanelName,
                    Id = Settings.PanelId
                };

                panel.Source = source;

                var panelExists = false;

                if (ribbonTab != null)
                {
                    // Activates the tab while the panel is inserted; activeTab is restored below.
                    ribbonTab.IsActive = true;
                    foreach (RibbonPanel tabPanel in ribbonTab.Panels)
                    {
                        // An existing panel is matched by title, not Id, and is returned with its
                        // own Source; the new source built above is then dropped.
                        if (string.Equals(tabPanel.Source.Title, Settings.PanelName))
                        {
                            panel = tabPanel;
                            panelExists = true;
                            break;
                        }
                    }
                    if (panelExists == false)
                    {
                        //insert panel by panel id order -> first panel, 2nd panel, 3rd panel etc
                        if (panel.Source.Id == "fd815f7a-71f2-4ace-8764-1934ff52a53f")
                        {
                            // The first fixed panel Id is inserted at index 0.
                            ribbonTab.Panels.Insert(0, panel);
                        }
                        else if (panel.Source.Id == "010982f4-40b0-41c6-bf17-bda989ddf8aa")
                        {
                            // The second fixed Id goes right after the first when that panel is
                            // present, else at the end, and the third follows the second the same
                            // way. Example: panels [X, first, Y]: the second is inserted at index
                            // 2, giving [X, first, second, Y].
                            if (ribbonTab.Panels.ToList().Exists(x => x.Source.Id == "fd815f7a-71f2-4ace-8764-1934ff52a53f"))
                            {
                                ribbonTab.Panels.Insert(ribbonTab.Panels.ToList().FindIndex(x => x.Source.Id == "fd815f7a-71f2-4ace-8764-1934ff52a53f") + 1, panel);
                            }
                            else
                            {
                                ribbonTab.Panels.Add(panel); //still came here first, add to end
                            }
                        }
                        else if (panel.Source.Id == "4e67d304-ea6f-423c-9cef-71c775847219") 
                        {
                            if (ribbonTab.Panels.ToList().Exists(x => x.Source.Id == "010982f4-40b0-41c6-bf17-bda989ddf8aa"))
                            {
                                ribbonTab.Panels.Insert(ribbonTab.Panels.ToList().FindIndex(x => x.Source.Id == "010982f4-40b0-41c6-bf17-bda989ddf8aa") + 1, panel);
                            }
                            else
                            {
                                ribbonTab.Panels.Add(panel); //still came here first, add to end
                            }
                        }
                        else
                        {
                            // Any other Id is appended.
                            ribbonTab.Panels.Add(panel);
                        }
                    }
                    panel.IsVisible = true;
                }
                if (activeTab != null)
                {
                    // Restores the tab that was active before this pass.
                    ComponentManager.Ribbon.ActiveTab = activeTab;
                }
            }
            catch (Exception)
            {
            }

            return panel;
        }

        /// <summary>
        /// Overload for callers that do not need to know whether the state changed.
        /// </summary>
        public static bool TrySetTabVisibility(string tabName, bool isVisible)
        {
            return TrySetTabVisibility(tabName, isVisible, out _);
        }

        /// <summary>
        /// Looks the tab up by Name and sets IsVisible; success means the property reads back as
        /// requested. A missing ribbon or tab, or any exception, gives false. valueChanged is true
        /// only on success with a different prior state, and only then is a message logged.
        /// </summary>
        public static bool TrySetTabVisibility(string tabName, bool isVisible, out bool valueChanged)
        {
            bool success = false;
            valueChanged = false;
            try
            {
                var parentTab = ComponentManager.Ribbon?.Tabs.FirstOrDefault(rt => rt.Name == tabName);

                if (parentTab != null)
                {
                    var originalVisibility = parentTab.IsVisible;
                    parentTab.IsVisible = isVisible;
                    success = parentTab.IsVisible == isVisible;
                    valueChanged = success && (originalVisibility != isVisible);

                    if (success && originalVisibility != isVisible)
                    {
                        ErrorUtils.LogMessage($"{tabName} is set {(isVisible ? "visible" : "hidden.")}");
                    }
                }
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Set all manufacturer panel visibilities according to the visibility registry
        /// </summary>
        public static void SetPanelVisibilities()
        {
            if (ComponentManager.Ribbon == null || ComponentManager.Ribbon.Tabs == null) { return; }
            // First throws if there is no tab titled "BelviLix Connect".
            var tab = ComponentManager.Ribbon.Tabs.First(x => x.Title == "BelviLix Connect");
            // Per-platform key under HKEY_CURRENT_USER whose value names are panel Ids or aliases;
            // if the key is missing nothing changes.
            RegistryKey? visibilityKey = Registry.CurrentUser.OpenSubKey($"Software\\Welvidor Oy\\Manufacturer Apps\\Visibility\\{ConfigManager.Runtime.Platform.Type.ToString()}");
            if (visibilityKey != null)
            {
                foreach (var valueName in visibilityKey.GetValueNames())
                {
                    // A missing value reads as 1, visible. A panel is shown only when the value is
                    // 1 and it holds at least one visible item, so a panel whose buttons are all
                    // hidden stays hidden even when the value is 1.
                    int visible = (int)visibilityKey.GetValue(valueName, defaultValue: 1);
                    // A direct match by FindPanel comes first; continue skips the alias search for
                    // that name.
                    RibbonPanel panel = tab.FindPanel(valueName);
                    if (panel != null)
                    {
                        var containsVisibleButtons = panel.Source.Items.Any(x => x.IsVisible);
                        panel.IsVisible = containsVisibleButtons && visible == 1;
                        continue;
                    }
                    foreach (RibbonPanel panelInTab in tab.Panels)
                    {
                        // Alias fallback: Source.Tag must be a dictionary whose first entry is
                        // "Alias" holding a string collection. Its first alias is compared with
                        // the value name after ToLower on both, and every panel that matches is
                        // updated.
                        var firstTag = (panelInTab.Source.Tag as Dictionary<string, object>)?.First();
                        if (firstTag is { Key: "Alias", Value: Collection<string> panelAliases } &&
                            panelAliases.First().ToLower() == valueName.ToLower())
                        {
                            var containsVisibleButtons = panelInTab.Source.Items.Any(x => x.IsVisible);
                            panelInTab.IsVisible = containsVisibleButtons && visible == 1;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Flips the visibility of the panel for the given GUID on the Connect tab, first through
        /// FindPanel with the GUID's default string form, then through the same alias check as
        /// SetPanelVisibilities. Unlike that method it reads no registry value and does not check
        /// the panel's items.
        /// </summary>
        public static void TogglePanelVisibility(Guid panelGuid)
        {
            if (ComponentManager.Ribbon == null || ComponentManager.Ribbon.Tabs == null) { return; }
            var tab = ComponentManager.Ribbon.Tabs.First(x => x.Title == "BelviLix Connect");
            var panel = tab.FindPanel(panelGuid.ToString());
            if (panel != null)
            {
                panel.IsVisible = !panel.IsVisible;
                return;
            }
            foreach (RibbonPanel panelInTab in tab.Panels)
            {
                var firstTag = (panelInTab.Source.Tag as Dictionary<string, object>)?.First();
                if (firstTag is { Key: "Alias", Value: Collection<string> panelAliases } &&
                    panelAliases.First().ToLower() == panelGuid.ToString().ToLower())
                {
                    panelInTab.IsVisible = !panelInTab.IsVisible;
                }
            }
        }

        /// <summary>
        /// Wraps FixTooltipLogoSize so a scaling failure is logged as a warning and returned as
        /// false instead of stopping CreateUI, which ignores the result.
        /// </summary>
        private bool TryFixTooltipLogoSize()
        {
            try
            {
                FixTooltipLogoSize();
                return true;
            }
            catch (Exception e)
            {
                ErrorUtils.LogMessage($"Failed to scale tooltip logo image. {e}", ConnectErrorLevel.Warning);
            }

            return false;
        }

        /// <summary>
        /// With no settings or no button list it returns at once. Distinct compares bitmaps by
        /// reference, so buttons sharing one Bitmap share one result. Tooltip images that are not
        /// Bitmap become null and are skipped.
        /// </summary>
        private void FixTooltipLogoSize()
        {
            if (Settings?.Buttons == null) { return; }

            foreach (var image in Settings.Buttons.ConvertAll(b => b.ToolTipImage as Bitmap)
                .Distinct().Where(img => img != null).ToList())
            {
                // Evaluated lazily during the loop below, so each button is tested against the
                // image before its own image is replaced.
                var buttons = Settings.Buttons.Where(btn => btn.ToolTipImage == image);
                
                // Resize if width exceeds the ribbon tooltip width
                Bitmap resized = image.Width > ButtonUtils.RibbonTooltipWidthPx 
                    ? Connect.Common.Utils.ImageUtils.ScaleToFitWidth(image, ButtonUtils.RibbonTooltipWidthPx) 
                    : (Bitmap)image.Clone();

                // Each button that had this image gets the same new bitmap: a scaled one when the
                // width is over the limit, a clone otherwise. For example, with a limit of 300, a
                // 600-pixel-wide image goes to ScaleToFitWidth and a 200-pixel-wide one is cloned.
                foreach (var button in buttons)
                {
                    button.ToolTipImage = resized;
                }
            }
        }
    }
}

/*
 * Builds and maintains a plugin's place on the AutoCAD ribbon from a Ribbon description.
 * CreateRibbon runs the steps in order: it adds a Show Plugins button to any legacy plugins tab,
 * then finds or creates the Connect tab and this manufacturer's panel, then finds or creates
 * either a split button holding one button per command or a single button. Each step looks for an
 * existing item by ID or title before adding one, so several plugins sharing the tab, or repeated
 * calls, reuse what is already there. The ribbonPanel field set by SetRibbonPanel is read by the
 * button methods, and a registry flag written by SaveTabOrderInfo decides whether the Connect tab
 * is moved.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Windows;
using BelviLix.Plugins.CAD.Properties;
using BelviLix.Plugins.Models.CustomerData;

namespace BelviLix.Plugins.CAD.Ribbon
{
    public class RibbonApplication
    {
        public const string ShowPluginsCommand = "BELVILIX_PLUGINS_SHOW";
        /// <summary>
        /// Per-user registry location shared by SaveTabOrderInfo and SetRibbonPanel for the tab
        /// layout flag.
        /// </summary>
        private const string KeyName = @"Software\Welvidor Oy\DalneNex Connect\UI\AutoCAD";
        private const string ValueName = "UserModifiedTabLayout";

        private const string NewPluginsPanelTitle = "New BelviLix Plugins";
        private const string LegacyPluginsTabTitle = "BelviLix Plugins";
        private const string PluginsTabTitle = "BelviLix Connect";

        /// <summary>
        /// This is the plugin's description; locals named ribbon in several methods refer instead
        /// to the AutoCAD RibbonControl.
        /// </summary>
        private readonly Ribbon ribbon;
        /// <summary>
        /// SetRibbonPanel sets this during CreateRibbon, and the button methods assume it is
        /// non-null.
        /// </summary>
        private RibbonPanel ribbonPanel;

        private RibbonSplitButton ribbonSplitButton;
        private RibbonButton ribbonButton;

        /// <summary>
        /// An explicit SplitButtonId lets several plugins share one split button; without one, the
        /// module ID keeps the split button per module.
        /// </summary>
        private readonly string splitButtonId;

        public RibbonApplication(Ribbon ribbon)
        {
            // Every button is matched later by UniqueId, which is built from this ID, so an empty
            // ID fails construction.
            if (ribbon.Commands.Any(command => string.IsNullOrEmpty(command.Id)))
                throw new System.Exception("Ribbon command ID is mandatory.");

            // Uniqueness is checked only for two or more commands, since a single command cannot
            // clash with itself.
            if (ribbon.SplitButton)
            {
                List<string> commandIds = ribbon.Commands.Select(command => command.Id).ToList();
                bool hasUniqueIds = commandIds.Distinct().Count() == commandIds.Count;

                if (!hasUniqueIds)
                    throw new System.Exception("Ribbon command IDs must be unique.");
            }

            this.ribbon = ribbon;
            splitButtonId = string.IsNullOrEmpty(ribbon.SplitButtonId) ? CustomerSpecificData.ModuleId : ribbon.SplitButtonId;
        }

        /// <summary>
        /// Each read builds a fresh tab; SetRibbonPanel adds it only when no tab with this title
        /// exists yet.
        /// </summary>
        public RibbonTab NewRibbonTab => new RibbonTab()
        {
            Name = PluginsTabTitle, Title = PluginsTabTitle, Id = PluginsTabTitle
        };

        public RibbonPanel NewRibbonPanel => new RibbonPanel()
        {
            Source = new RibbonPanelSource() { Title = ribbon.PanelTitle.Trim(), Id = CustomerSpecificData.ManufacturerId }
        };

        /// <summary>
        /// Activates the BelviLix Connect tab.
        /// Called by the Show Plugins ribbon button and CommandMethod.
        /// </summary>
        public static void ActivatePluginsTab()
        {
            try
            {
                RibbonControl ribbon = ComponentManager.Ribbon;
                // The title must match exactly; the empty catch turns any failure here into doing
                // nothing.
                RibbonTab connectTab = ribbon?.Tabs.FirstOrDefault(tab => tab.Title.Equals(PluginsTabTitle));
                if (connectTab == null) return;

                ribbon.ActiveTab = connectTab;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Saves the current BelviLix tab order to the registry.
        /// Called when a document is destroyed.
        /// </summary>
        public static void SaveTabOrderInfo()
        {
            RibbonControl ribbon = ComponentManager.Ribbon;
            if (ribbon == null) return;

            // The null-conditional skips the whole lookup when Tabs is null; both indexes then
            // stay null, compare equal below, and nothing is written.
            int? connectTabIndex = ribbon.Tabs?
                .IndexOf(ribbon.Tabs
                    .First(tab => !string.IsNullOrEmpty(tab.Title) && tab.Title.Equals(PluginsTabTitle)));

            int? belviLixTabIndex = ribbon.Tabs?
                .IndexOf(ribbon.Tabs
                    .First(tab => !string.IsNullOrEmpty(tab.Title) && tab.Title.Contains("BelviLix") && !tab.Title.Contains("Connect") && !tab.Title.Contains("Plugins")));

            // Stores 1 when the plain BelviLix tab sits left of the Connect tab, meaning the user
            // moved it; SetRibbonPanel then leaves the layout alone.
            if (connectTabIndex < 0 || belviLixTabIndex < 0 || connectTabIndex == belviLixTabIndex) return;

            // Example: the other product tab at 2 and Connect at 5 writes 1; that tab at 6 and
            // Connect at 5 writes 0, which lets SetRibbonPanel move Connect again.
            WinRegistryReader.WriteRegistryCurrentUser(KeyName, ValueName, belviLixTabIndex < connectTabIndex ? 1 : 0);
        }

        /// <summary>
        /// Determines whether the ribbon panel already contains the split button.
        /// </summary>
        public bool UseExistingSplitButton()
        {
            try
            {
                // Any exception, such as one from an item whose Id is null, yields false rather
                // than propagating.
                return ribbonPanel != null
                       && ribbonPanel.Source != null
                       && ribbonPanel.Source.Items != null
                       && ribbonPanel.Source.Items.ToList().Exists(item => item.Id.Equals(splitButtonId));
            }
            catch
            {
                return false;
            }
        }

        public void CreateRibbon()
        {
            try
            {
                if (ComponentManager.Ribbon == null)
                {
                    // Civil 3D loads plugin before Ribbon UI is available.
                    // Subscribe to ItemInitialized and retry once UI is ready.
                    ComponentManager.ItemInitialized += OnRibbonInitialized;
                    return;
                }

                // The legacy tab is handled first, then the Connect tab and panel; ribbonPanel
                // must be set before the button methods below run.
                SetLegacyRibbonPanel();

                ribbonPanel = SetRibbonPanel();

                // A split button is built when a SplitButtonId was given, even for one command, or
                // when there are two or more commands; with zero commands and no ID, only the
                // panel is set up.
                if (CombinedSplitButton() || ribbon.SplitButton)
                {
                    GetPluginRibbonSplitButton();
                    foreach (RibbonCommand ribbonCommand in ribbon.Commands)
                        AddButtonToRibbonSplitButton(ribbonCommand);
                }
                else if (ribbon.SingleButton)
                {
                    GetPluginRibbonButton();
                    CreateAndAddButton();
                }
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        private bool CombinedSplitButton()
        {
            return !string.IsNullOrEmpty(ribbon.SplitButtonId);
        }

        private void OnRibbonInitialized(object sender, RibbonItemEventArgs e)
        {
            // The handler stays subscribed until the ribbon actually exists and is removed before
            // the retry, so CreateRibbon is re-entered once from here.
            if (ComponentManager.Ribbon == null) return;

            ComponentManager.ItemInitialized -= OnRibbonInitialized;
            CreateRibbon();
        }

        private void SetLegacyRibbonPanel()
        {
            RibbonControl ribbon = ComponentManager.Ribbon;
            if (ribbon == null) return;

            RibbonTab activeTab = ribbon.ActiveTab;
            RibbonTab legacyPluginsTab = null;
            bool pluginsTabExists = false;

            foreach (RibbonTab tab in ribbon.Tabs)
            {
                if (tab.Title != LegacyPluginsTabTitle) continue;

                legacyPluginsTab = tab;
                pluginsTabExists = true;
                break;
            }

            if (!pluginsTabExists || legacyPluginsTab == null) return;

            // The legacy tab is marked active while its panel is edited; the tab that was active
            // on entry is restored at the end.
            legacyPluginsTab.IsActive = true;

            RibbonPanel newPluginsPanel = null;
            if (legacyPluginsTab.Panels != null)
            {
                foreach (RibbonPanel panel in legacyPluginsTab.Panels)
                {
                    if (panel == null || panel.Source == null || panel.Source.Title == null) continue;
                    if (!panel.Source.Title.Equals(NewPluginsPanelTitle)) continue;
                    newPluginsPanel = panel;
                    break;
                }
            }

            // A panel found by title is reused, so the panel is created only once however many
            // plugins run this.
            if (newPluginsPanel == null)
            {
                newPluginsPanel = new RibbonPanel
                {
                    Source = new RibbonPanelSource { Title = NewPluginsPanelTitle },
                    IsVisible = true
                };
                legacyPluginsTab.Panels.Add(newPluginsPanel);
            }

            bool showPluginsButtonExists = false;
            // The button is recognised by its text, so a second plugin or a second call finds it
            // and inserts no duplicate.
            foreach (RibbonItem item in newPluginsPanel.Source.Items)
            {
                RibbonButton button = item as RibbonButton;
                if (button == null || string.IsNullOrEmpty(button.Text)) continue;
                if (!button.Text.Equals("Show Plugins")) continue;
                showPluginsButtonExists = true;
                break;
            }

            if (!showPluginsButtonExists)
            {
                // The button sends ShowPluginsCommand, the command PipingCADApplication registers
                // to switch to the Connect tab.
                RibbonButton showPluginsButton = CreateNewButton(new RibbonCommand(
                    ShowPluginsCommand,
                    "e844a516-7141-47c5-bdec-fd26b9c1ed0f",
                    "Show Plugins",
                    "Opens the 'BelviLix Connect' tab, which is the new location for BelviLix plugins.",
                    "Opens the 'BelviLix Connect' tab.",
                    Resources.ButtonImage,
                    Resources.ButtonImage,
                    Resources.ButtonTooltipImage));
                newPluginsPanel.Source.Items.Insert(0, showPluginsButton);
            }

            ribbon.ActiveTab = activeTab;
        }

        private RibbonPanel SetRibbonPanel()
        {
            RibbonControl ribbon = ComponentManager.Ribbon;
            // The active tab is captured so that adding or activating tabs below does not leave
            // the user elsewhere; it is restored before returning.
            var activeTab = ribbon.ActiveTab;

            RibbonTab pluginsTab = NewRibbonTab;
            bool pluginsTabExists = false;

            foreach (RibbonTab tab in ribbon.Tabs)
            {
                // An existing tab is matched by exact title; otherwise the fresh tab from
                // NewRibbonTab is appended at the end of the tab list.
                if (tab.Title != PluginsTabTitle) continue;

                pluginsTab = tab;
                pluginsTabExists = true;
                break;
            }

            if (!pluginsTabExists)
                ribbon.Tabs.Add(pluginsTab);

            // Move the tab before the BelviLix tab unless the user has modified the tab layout.
            try
            {
                int belviLixTabIndex = ribbon.Tabs.IndexOf(ribbon.Tabs.First(tab =>
                    !string.IsNullOrEmpty(tab.Title)
                    && tab.Title.Contains("BelviLix")
                    && !tab.Title.Contains("Connect")
                    && !tab.Title.Contains("Plugins")));

                // Here Connect is matched with Contains, unlike the exact match in the loop above.
                int connectTabIndex = ribbon.Tabs.IndexOf(ribbon.Tabs.First(tab =>
                    !string.IsNullOrEmpty(tab.Title)
                    && tab.Title.Contains(PluginsTabTitle)));

                // Reordering happens only while Connect still sits right of the BelviLix tab; if
                // either tab is missing First throws and the catch skips reordering.
                if (belviLixTabIndex >= 0 && connectTabIndex >= 0 && connectTabIndex > belviLixTabIndex)
                {
                    // Only a stored 0 triggers the move; a 1 written by SaveTabOrderInfo leaves
                    // the current order alone.
                    int tabRepositionEnabled = WinRegistryReader.GetRegistryValueDataCurrentUser<int>(KeyName, ValueName);

                    if (tabRepositionEnabled == 0)
                    {
                        // Example: tabs [A, Main, B, Connect] give indexes 1 and 3; removing
                        // Connect and inserting it at 1 yields [A, Connect, Main, B].
                        ribbon.Tabs.Remove(pluginsTab);
                        // After Remove, indexes left of the removed tab are unchanged, so
                        // belviLixTabIndex still places Connect right before it.
                        ribbon.Tabs.Insert(belviLixTabIndex, pluginsTab);
                    }
                }
            }
            catch
            {
            }

            pluginsTab.IsActive = true;

            RibbonPanel ribbonPanel = NewRibbonPanel;
            bool ribbonPanelExists = false;

            if (pluginsTab.Panels != null)
            {
                foreach (RibbonPanel panel in pluginsTab.Panels)
                {
                    // Panels are matched by Source.Id equal to the manufacturer ID, so each
                    // manufacturer gets one panel on the shared tab.
                    if (panel == null || panel.Source == null || panel.Source.Id == null) continue;
                    if (!panel.Source.Id.Equals(CustomerSpecificData.ManufacturerId)) continue;

                    ribbonPanel = panel;
                    ribbonPanelExists = true;
                    break;
                }

                // When Panels is null nothing is added, but the fresh panel is still returned and
                // stored in ribbonPanel.
                if (!ribbonPanelExists)
                    pluginsTab.Panels.Add(ribbonPanel);

                // Visibility is reapplied on every call, so an existing panel follows the current
                // description.
                ribbonPanel.IsVisible = this.ribbon.PanelVisibility;
            }

            ribbon.ActiveTab = activeTab;
            return ribbonPanel;
        }

        private void GetPluginRibbonButton()
        {
            // The field is cleared first so a button from an earlier call is not kept when nothing
            // matches now; the loop's local of the same name is a separate variable.
            this.ribbonButton = null;
            foreach (RibbonItem item in ribbonPanel.Source.Items)
            {
                // This method is reached only for exactly one command, so First does not throw on
                // an empty list.
                var ribbonCommand = ribbon.Commands.First();
                var ribbonButton = item as RibbonButton;

                if (ribbonCommand != null && ribbonButton != null && !string.IsNullOrEmpty(ribbonButton.Id))
                {
                    if (ribbonButton.Id.Equals(ribbonCommand.UniqueId()))
                    {
                        this.ribbonButton = ribbonButton;
                        return;
                    }
                }
            }
        }

        private void CreateAndAddButton()
        {
            RibbonCommand ribbonCommand = ribbon.Commands.First();
            // Builds a button when none was found; the right-hand test builds one only when the
            // held button belongs to another command.
            if (ribbonButton == null || (ribbonCommand != null && !string.IsNullOrEmpty(ribbonCommand.UniqueId()) && !ribbonCommand.UniqueId().Equals(ribbonButton.Id)))
            {
                ribbonButton = CreateNewButton(ribbonCommand);
                // The button is inserted at index 0, ahead of whatever the panel already holds.
                ribbonPanel.Source.Items.Insert(0, ribbonButton);
            }
        }

        private void GetPluginRibbonSplitButton()
        {
            RibbonSplitButton newSplitButton = new RibbonSplitButton
            {
                Id = splitButtonId,
                Text = splitButtonId,
                ShowText = true,
                ShowImage = true,
                IsSplit = true,
                Size = RibbonItemSize.Large
            };

            // An existing split button with this ID, added by this or another plugin sharing the
            // ID, is reused and nothing new is appended to the panel.
            foreach (RibbonItem item in ribbonPanel.Source.Items)
            {
                RibbonSplitButton splitButton = item as RibbonSplitButton;
                if (splitButton == null || string.IsNullOrEmpty(splitButton.Id)) continue;
                if (!item.Id.Equals(newSplitButton.Id)) continue;

                ribbonSplitButton = splitButton;
                return;
            }

            // Remove trailing break
            if (ribbonPanel.Source.Items != null && ribbonPanel.Source.Items.Any() && ribbonPanel.Source.Items.Last() is RibbonPanelBreak)
                ribbonPanel.Source.Items.Remove(ribbonPanel.Source.Items.Last());

            // Unlike a single button, the split button goes at the end of the panel.
            ribbonPanel.Source.Items.Add(newSplitButton);
            ribbonSplitButton = newSplitButton;
        }

        private void AddButtonToRibbonSplitButton(RibbonCommand command)
        {
            // The button is built before the search only to get its Id, which is the command's
            // UniqueId; on a match it is discarded, so repeated calls add each command once.
            RibbonButton button = CreateNewButton(command);

            bool buttonExists = false;
            foreach (RibbonItem item in ribbonSplitButton.Items)
            {
                RibbonButton buttonItem = item as RibbonButton;

                if (buttonItem == null || !buttonItem.Id.Equals(button.Id)) continue;

                buttonExists = true;
                break;
            }

            if (!buttonExists) ribbonSplitButton.Items.Add(button);
        }

        private void EnableButtonTooltip(RibbonCommand command, ref RibbonButton button)
        {
            // The short tooltip shows first, and the expanded text and image show when the tooltip
            // expands.
            RibbonToolTip toolTip = new RibbonToolTip()
            {
                Title = command.CommandName,
                Content = command.ShortTooltip,
                ExpandedContent = command.ExpandedTooltip,
                ExpandedImage = command.TooltipImage,
                IsHelpEnabled = false
            };

            button.ToolTip = toolTip;
            button.IsToolTipEnabled = true;
        }

        private RibbonButton CreateNewButton(RibbonCommand command)
        {
            // CommandParameter carries the command string that RibbonCommandHandler sends to
            // AutoCAD, and Name is set because the handler refuses buttons without one.
            RibbonButton commandButton = new RibbonButton
            {
                CommandParameter = command.ExecCommand,
                Text = command.CommandName,
                LargeImage = command.LargeImage,
                Image = command.SmallImage,
                Id = command.UniqueId(),
                ShowText = true,
                ShowImage = true,
                Name = command.CommandName,
                Description = command.ExpandedTooltip,
                KeyTip = command.CommandName,
                Size = RibbonItemSize.Large,
                Orientation = System.Windows.Controls.Orientation.Vertical,
                CommandHandler = new RibbonCommandHandler()
            };

            EnableButtonTooltip(command, ref commandButton);
            return commandButton;
        }
    }
}

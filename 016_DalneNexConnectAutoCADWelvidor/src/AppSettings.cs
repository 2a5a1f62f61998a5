/*
 * Builds the configuration for the AutoCAD ribbon module. It first gives each of seven command
 * classes a static feature descriptor, then builds a tab and panel of buttons whose command names,
 * keys and connection settings are read from those descriptors, and finally pushes the
 * descriptors' states onto the buttons. Because the buttons read FeatureInfo.Key, the descriptors
 * have to exist before the button list is built. The Reload command can later be switched on or
 * off at run time through two delegates handed to ReloadCommandLogic. Switching it updates the
 * descriptor, then the matching button, then the module UI through MCCApp.Instance.
 */
using DalneNex.Connect.AutoCAD.Welvidor.Commands;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Commands;
using DalneNex.Connect.Common.Data;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DalneNex.Connect.AutoCAD.Welvidor
{
    /// <summary>
    /// Settings object the module loads at startup; MCCApp keeps the loaded instance in its static
    /// AllSettings property.
    /// </summary>
    public class AppSettings : ApplicationSettings
    {
        public AppSettings() { }

        /// <summary>
        /// The extra parameters are not used; only the update-check flag is passed on to the
        /// module-specific initializer.
        /// </summary>
        public override void Initialize(bool checkForUpdates, params object[] parameters)
        {
            InitializeAppSettings(checkForUpdates);
        }

        public void InitializeAppSettings(bool checkForUpdates)
        {
            // The base initialization runs first, so the name, type, descriptors and buttons
            // assigned below are the last values this method writes.
            InitializeApplicationSettings(checkForUpdates);
            // The name is the fixed product text followed by a space and the version string
            // GenericUtils reads from this assembly.
            AppName = $"BelviLix Connect {GenericUtils.GetVersionNumber(Assembly.GetExecutingAssembly())}";
            AppType = ApplicationType.AutoCAD;
            PlainUseSupported = false;

            // Descriptors are stored in static properties on the command classes, so each call
            // replaces the objects that every other reader of those properties sees. The logo
            // starts disabled, hidden and not enabled by default. All seven descriptors use
            // ModuleKey "DalneNex", the same value as MCCApp.Key.
            DalneNexLogo.FeatureInfo = new ConnectFeatureInfo
            {
                IsEnabled = false,
                IsVisible = false,
                IsEnabledByDefault = false,
                ModuleKey = "DalneNex",
                Key = "DalneNexLogo",
                HelpKey = "DalneNexHelp",
                UseBelviLixDialogs = false,
                UseToken = false,
                CommandType = typeof(DalneNexLogo)
            };

            // Reload starts disabled and hidden even though IsEnabledByDefault is true; its
            // enabled and visible flags are changed later through ToggleReload.
            Reload.FeatureInfo = new ConnectFeatureInfo
            {
                IsEnabled = false,
                IsVisible = false,
                IsEnabledByDefault = true,
                ModuleKey = "DalneNex",
                Key = "DalneNexReload",
                HelpKey = "DalneNexReloadHelp",
                UseBelviLixDialogs = false,
                UseToken = false,
                CommandType = typeof(Reload)
            };

            // Other code can switch Reload and query its state through these delegates without
            // referring to this class. Both read Reload.FeatureInfo when called, which is the
            // object created just above.
            ReloadCommandLogic.ToggleReloadButton = ToggleReload;
            ReloadCommandLogic.IsReloadEnabledAndVisible = IsReloadEnabledAndVisible;

            // Search starts visible but disabled. It is the only feature here that uses the
            // BelviLix dialogs and requests a dataset stream, and its dataset metadata is
            // initialized as soon as that stream arrives.
            Search.FeatureInfo = new ConnectFeatureInfo
            {
                IsEnabled = false,
                IsVisible = true,
                IsEnabledByDefault = true,
                ModuleKey = "DalneNex",
                Key = "DalneNexSearch",
                HelpKey = "DalneNexSearchHelp",
                UseBelviLixDialogs = true,
                UseToken = false,
                CommandType = typeof(Search),
                ShouldGetDatasetStream = true,
                ShouldInitDatasetMetaImmediatelyAfterReceivingStream = true
            };

            // About, Help, Contact and Settings start enabled and visible and share the "Basic"
            // feature stack key, which the logo, Reload and Search descriptors do not set.
            About.FeatureInfo = new ConnectFeatureInfo
            {
                IsEnabled = true,
                IsVisible = true,
                IsEnabledByDefault = true,
                ModuleKey = "DalneNex",
                Key = "DalneNexAbout",
                HelpKey = "DalneNexAboutHelp",
                FeatureStackKey = "Basic",
                UseBelviLixDialogs = false,
                UseToken = false,
                CommandType = typeof(About)
            };

            // Help uses "DalneNexHelp" as both its key and its help key; the logo descriptor
            // points to the same help key.
            Help.FeatureInfo = new ConnectFeatureInfo
            {
                IsEnabled = true,
                IsVisible = true,
                IsEnabledByDefault = true,
                ModuleKey = "DalneNex",
                Key = "DalneNexHelp",
                HelpKey = "DalneNexHelp",
                FeatureStackKey = "Basic",
                UseBelviLixDialogs = false,
                UseToken = false,
                CommandType = typeof(Help)
            };

            Contact.FeatureInfo = new ConnectFeatureInfo
            {
                IsEnabled = true,
                IsVisible = true,
                IsEnabledByDefault = true,
                ModuleKey = "DalneNex",
                Key = "DalneNexContact",
                HelpKey = "DalneNexContactHelp",
                FeatureStackKey = "Basic",
                UseBelviLixDialogs = false,
                UseToken = false,
                CommandType = typeof(Contact)
            };

            Settings.FeatureInfo = new ConnectFeatureInfo
            {
                IsEnabled = true,
                IsVisible = true,
                IsEnabledByDefault = true,
                ModuleKey = "DalneNex",
                Key = "DalneNexSettings",
                HelpKey = "DalneNexSettingsHelp",
                FeatureStackKey = "Basic",
                UseBelviLixDialogs = false,
                UseToken = false,
                CommandType = typeof(Settings)
            };


            // The cloud bitmap is read once into a local and reused as the tooltip image of all
            // seven buttons.
            var cloudIcon = Properties.Resources.BelviLix_Cloud;

            // The tab, panel and button list are rebuilt on every call. AssemblyName receives the
            // file path of this assembly from Assembly.Location, not its display name. The buttons
            // are listed in the same order as the descriptor list in ApplyFeatureInfosToButtons.
            AutoCADSettings = new AutoCADUISettings()
            {
                TabName = "BelviLix Connect",
                TabNames = new List<string> { "BelviLix Connect" },
                PanelName = "BelviLix Connect",
                PanelId = "00000000-0000-0000-0000-000000000000",
                AssemblyName = Assembly.GetExecutingAssembly().Location,
                Buttons = new List<AutoCADButton>
                {
                    new AutoCADButton()
                    {
                        // Each button takes its CommandName, FeatureKey and ClassName from its
                        // command class. For six of the buttons, ConnSettings carry the plugin
                        // version plus the feature key as both landing page key and feature key;
                        // the Search button's ConnSettings set only the plugin version.
                        CommandName = Welvidor.Commands.DalneNexLogo.CommandName,
                        FeatureKey = Welvidor.Commands.DalneNexLogo.FeatureInfo.Key,
                        ButtonText = "MCC Logo",
                        ToolTip = "BelviLix Cloud logo, does nothing",
                        LongDescription = string.Empty,
                        ClassName = typeof(Welvidor.Commands.DalneNexLogo).FullName,
                        ToolTipImage = cloudIcon,
                        Image = Properties.Resources.Search_16x16,
                        LargeImage = Properties.Resources.Search_32x32,
                        ConnSettings = new ConnectionSettings
                        {
                            PluginVersion = GenericUtils.GetVersionNumber(Assembly.GetExecutingAssembly()),
                            LandingPageKey = Welvidor.Commands.DalneNexLogo.FeatureInfo.Key,
                            FeatureKey = Welvidor.Commands.DalneNexLogo.FeatureInfo.Key
                        }
                    },
                    new AutoCADButton()
                    {
                        CommandName = Welvidor.Commands.Reload.CommandName,
                        FeatureKey = Welvidor.Commands.Reload.FeatureInfo.Key,
                        ButtonText = Resources.Reload,
                        ToolTip = Resources.ReloadTooltip,
                        LongDescription = string.Empty,
                        ClassName = typeof(Welvidor.Commands.Reload).FullName,
                        ToolTipImage = cloudIcon,
                        Image = Properties.Resources.Reload_16x16,
                        LargeImage = Properties.Resources.Reload_32x32,
                        ConnSettings = new ConnectionSettings
                        {
                            PluginVersion = GenericUtils.GetVersionNumber(Assembly.GetExecutingAssembly()),
                            LandingPageKey = Welvidor.Commands.Reload.FeatureInfo.Key,
                            FeatureKey = Welvidor.Commands.Reload.FeatureInfo.Key
                        }
                    },
                    new AutoCADButton()
                    {
                        CommandName = Welvidor.Commands.Search.CommandName,
                        FeatureKey = Welvidor.Commands.Search.FeatureInfo.Key,
                        ButtonText = Resources.GenericSearch,
                        ToolTip = Resources.GenericSearchToolTip,
                        LongDescription = Resources.GenericSearchLongDescription,
                        ClassName = typeof(Welvidor.Commands.Search).FullName,
                        ToolTipImage = cloudIcon,
                        Image = Properties.Resources.Search_16x16,
                        LargeImage = Properties.Resources.Search_32x32,
                        ConnSettings = new ConnectionSettings()
                        {
                            PluginVersion = GenericUtils.GetVersionNumber(Assembly.GetExecutingAssembly()),
                        }
                    },

                    // Basics
                    new AutoCADButton()
                    {
                        CommandName = About.CommandName,
                        FeatureKey = About.FeatureInfo.Key,
                        ButtonText = Resources.AboutApp,
                        ToolTip = Resources.AboutAppTooltip,
                        LongDescription = string.Empty,
                        ClassName = typeof(About).FullName,
                        ToolTipImage = cloudIcon,
                        Image = Properties.Resources.About_16x16,
                        LargeImage = Properties.Resources.About_16x16,
                        ConnSettings = new ConnectionSettings
                        {
                            PluginVersion = GenericUtils.GetVersionNumber(Assembly.GetExecutingAssembly()),
                            LandingPageKey = About.FeatureInfo.Key,
                            FeatureKey = About.FeatureInfo.Key
                        }
                    },
                    new AutoCADButton()
                    {
                        CommandName = Help.CommandName,
                        FeatureKey = Help.FeatureInfo.Key,
                        ButtonText = Resources.OnlineHelp,
                        ToolTip = Resources.OnlineHelpTooltip,
                        LongDescription = string.Empty,
                        ClassName = typeof(Help).FullName,
                        ToolTipImage = cloudIcon,
                        Image = Properties.Resources.OnlineHelp_16x16,
                        LargeImage = Properties.Resources.OnlineHelp_16x16,
                        ConnSettings = new ConnectionSettings
                        {
                            PluginVersion = GenericUtils.GetVersionNumber(Assembly.GetExecutingAssembly()),
                            LandingPageKey = Help.FeatureInfo.Key,
                            FeatureKey = Help.FeatureInfo.Key
                        }
                    },
                    new AutoCADButton()
                    {
                        CommandName = Contact.CommandName,
                        FeatureKey = Contact.FeatureInfo.Key,
                        ButtonText = Resources.Contact,
                        ToolTip = Resources.ContactTooltip,
                        LongDescription = string.Empty,
                        ClassName = typeof(Contact).FullName,
                        ToolTipImage = cloudIcon,
                        Image = Properties.Resources.Contact_16x16,
                        LargeImage = Properties.Resources.Contact_16x16,
                        ConnSettings = new ConnectionSettings
                        {
                            PluginVersion = GenericUtils.GetVersionNumber(Assembly.GetExecutingAssembly()),
                            LandingPageKey = Contact.FeatureInfo.Key,
                            FeatureKey = Contact.FeatureInfo.Key
                        }
                    },
                    new AutoCADButton()
                    {
                        CommandName = Settings.CommandName,
                        FeatureKey = Settings.FeatureInfo.Key,
                        ButtonText = Resources.Settings,
                        ToolTip = Resources.SettingsTooltip,
                        LongDescription = string.Empty,
                        ClassName = typeof(Settings).FullName,
                        ToolTipImage = cloudIcon,
                        Image = Properties.Resources.Settings_16x16,
                        LargeImage = Properties.Resources.Settings_16x16,
                        ConnSettings = new ConnectionSettings
                        {
                            PluginVersion = GenericUtils.GetVersionNumber(Assembly.GetExecutingAssembly()),
                            LandingPageKey = Settings.FeatureInfo.Key,
                            FeatureKey = Settings.FeatureInfo.Key
                        }
                    }
                }
            };

            // Runs last because it reads AutoCADSettings.Buttons, which is only assigned in the
            // step just above.
            ApplyFeatureInfosToButtons();
        }

        /// <summary>
        /// Treats Reload as a single on/off flag. Enabled and visible always receive the same value
        /// here, so IsReloadEnabledAndVisible returns that flag unless other code changes the two
        /// separately.
        /// </summary>
        private void ToggleReload(bool enabledAndVisible)
        {
            Reload.FeatureInfo.IsEnabled = enabledAndVisible;
            Reload.FeatureInfo.IsVisible = enabledAndVisible;

            // The button is matched by the name ButtonUtils derives from Reload's feature key. The
            // null-conditional operators turn a missing settings object or button list into a null
            // result rather than an exception.
            var button = AutoCADSettings?.Buttons?.FirstOrDefault(b => b.ButtonName == ButtonUtils.FeatureKeyToButtonName(Reload.FeatureInfo.Key));
            // With no matching button, only the descriptor flags change and neither the button nor
            // the module UI is refreshed.
            if (button != null)
            {
                ButtonUtils.ApplyOnlyDataChanges(button, Reload.FeatureInfo);
                // The refresh goes through the static MCCApp.Instance, which the MCCApp
                // constructor sets.
                MCCApp.Instance.TryUpdateModuleUI();
            }
        }

        private bool IsReloadEnabledAndVisible()
        {
            // Returns true only when both flags are true. For example, enabled with hidden gives
            // false, as does disabled with visible.
            return Reload.FeatureInfo.IsEnabled && Reload.FeatureInfo.IsVisible;
        }
        /// <summary>
        /// Collects the seven descriptors in button order and hands both lists to
        /// ButtonUtils.ApplyOnlyDataChanges. AutoCADSettings must already have been built by
        /// InitializeAppSettings, because its Buttons property is read here without a null check.
        /// </summary>
        public void ApplyFeatureInfosToButtons()
        {
            List<ConnectFeatureInfo> features = new List<ConnectFeatureInfo>
            {
                DalneNexLogo.FeatureInfo,
                Reload.FeatureInfo,
                Search.FeatureInfo,

                // Basics
                About.FeatureInfo,
                Help.FeatureInfo,
                Contact.FeatureInfo,
                Settings.FeatureInfo
            };

            ButtonUtils.ApplyOnlyDataChanges(AutoCADSettings.Buttons, features);
        }
    }
}

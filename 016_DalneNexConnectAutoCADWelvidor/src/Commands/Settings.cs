/*
 * Registers MCCSettings, which opens the settings menu after making sure the general settings hold
 * a list of manufacturer ribbon entries. When the base pre-operation succeeds and that list is
 * empty, the pre-operation walks the panels of the BelviLix Connect ribbon tab and skips three
 * fixed panels. It resolves each remaining panel's GUID and logo and refills
 * GeneralSettingsViewModel.RibbonItems. A non-empty list is left untouched.
 */
#region  ========== Namespace ==========
using Autodesk.AutoCAD.Runtime;
using DalneNex.Connect.AutoCAD.Commands;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using RenriRix;
using RenriRix.Data;
using RenriRix.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Command = Autodesk.AutoCAD.Runtime.CommandMethodAttribute;
#endregion

namespace DalneNex.Connect.AutoCAD.Welvidor.Commands
{
    public class Settings : CommandBase
    {
        #region  ========== Property ==========
        public static string CommandName => GetCommandName(typeof(Settings));
        public override string CommandsName => CommandName;
        protected override string AppName => ((CommonSettings)MCCApp.AllSettings).AppName;

        public static ConnectFeatureInfo? FeatureInfo { get; set; }
        public override ConnectFeatureInfo? Info { get => FeatureInfo; set => FeatureInfo = value; }
        #endregion
        public Settings()
        {
            productSelection = new ProductSelection((ApplicationSettings)MCCApp.AllSettings, this.Info);
            this.InvokeOnFeatureCreated();
        }
        [Command("MCCSettings")]
        public override void Execute()
        {
            base.Execute();
        }

        public override bool StartPreOperation(params object[] parameters)
        {
            bool result = base.StartPreOperation(parameters);
            int tabCount = GeneralSettingsViewModel.RibbonItems.Count;
            if (result && tabCount == 0)
            {
                var resultItems = new List<ManufacturerData>();
                // First throws InvalidOperationException if no ribbon tab has exactly this title,
                // so that tab must be loaded before the list is built.
                foreach (Autodesk.Windows.RibbonPanel ribbonPanel in Autodesk.Windows.ComponentManager.Ribbon.Tabs.First(x => x.Title == "BelviLix Connect").Panels)
                {
                    if (ribbonPanel.Source.Id == "fd815f7a-71f2-4ace-8764-1934ff52a53f")
                        continue;
                    if (ribbonPanel.Source.Id == "4e67d304-ea6f-423c-9cef-71c775847219")
                        continue;
                    if (ribbonPanel.Source.Id == "RBNU_200_82E9D")
                        continue; // Exit panel (visible only in expandable palletteWindow)
                    // Matches a feature to the panel title ignoring case through ToLower. With no
                    // match the logo is null, and it is later stored as an empty string.
                    var gettedManufacturerLogo = ConfigManager.Feature.GetFeatures<FeatureData>().FirstOrDefault(x => x.ManufacturerName.ToLower() == ribbonPanel.Source.Title.ToLower())?.ManufacturerLogoUrl;
                    // A panel whose Id is a GUID uses it directly; any other panel may fall back
                    // to an alias stored in its Tag.
                    bool isValidGuid = Guid.TryParse(ribbonPanel.Source.Id, out Guid guidResult);
                    if (!isValidGuid)
                    {
                        var tagDict = ribbonPanel.Source.Tag as Dictionary<string, object>;
                        // FirstOrDefault on a dictionary returns a KeyValuePair, so first is null
                        // only when Tag is not a Dictionary<string, object>. An empty dictionary
                        // gives a default pair whose null key fails the Alias check.
                        var first = tagDict?.FirstOrDefault();
                        if (first != null)
                        {
                            var tagValue = first.Value.Key;
                            // Only the first alias is parsed, and First throws if the alias
                            // collection is empty. For example, a panel with a non-GUID Id and a
                            // Tag Alias holding one GUID string gets that GUID.
                            if (tagValue == "Alias" && first.Value.Value is System.Collections.ObjectModel.Collection<string> aliasCollection)
                                isValidGuid = Guid.TryParse(aliasCollection.First(), out guidResult);
                        }

                    }
                    // Panels with no GUID from either source are left out of the list.
                    if (isValidGuid)
                        resultItems.Add(new ManufacturerData
                        {
                            ManufacturerName = ribbonPanel.Source.Title,
                            ManufacturerGuid = guidResult.ToString(),
                            IsVisible = ribbonPanel.IsVisible,
                            ManufacturerLogoUrl = gettedManufacturerLogo ?? string.Empty
                        });
                }
                // No way to compare items without removing all old.
                GeneralSettingsViewModel.RibbonItems.Clear();
                foreach (var resultItem in resultItems) // And populate new ones.
                    GeneralSettingsViewModel.RibbonItems.Add(resultItem);
            }
            return result;
        }

        public override bool StartOperation(params object[] parameters)
        {
            return SettingsMenuManager.Instance.OpenSettings();
        }
    }
}

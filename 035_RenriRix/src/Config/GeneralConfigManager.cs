using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using RenriRix.Data;
using RenriRix.Data.Config;
using RenriRix.Enums;
using RenriRix.Handlers;

namespace RenriRix.Config
{
    /// <summary>
    /// The user's general settings: update checks, market area and which selection tools and manufacturer panels show.
    /// They are kept in general.json of the application data folder.
    /// </summary>
    public class GeneralConfigManager
    {
        /// <summary> Visibility of the selection tools of one module. </summary>
        public class FeatureVisibility
        {
            public string ModuleKey { get; set; }
            public bool IsVisible { get; set; }
        }

        private class SavedSettings
        {
            public UpdateChoiceEnum UpdateChoice { get; set; } = UpdateChoiceEnum.Always;
            public DateTime LastUpdateDate { get; set; } = DateTime.MinValue;
            public string MarketAreaId { get; set; }
            public List<FeatureVisibility> FeatureVisibilities { get; set; } = new List<FeatureVisibility>();
        }

        private SavedSettings settings;

        public event Action<ManufacturerData> PanelVisibilityModified;

        private string SettingsFile => System.IO.Path.Combine(ConfigManager.Path.AppDataPath, "general.json");

        private SavedSettings Settings
        {
            get
            {
                if (settings == null)
                {
                    try
                    {
                        settings = File.Exists(SettingsFile) ? JsonConvert.DeserializeObject<SavedSettings>(File.ReadAllText(SettingsFile)) : null;
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.LogError(ex);
                    }
                    settings ??= new SavedSettings();
                }
                return settings;
            }
        }

        public UpdateChoiceEnum UpdateChoice => Settings.UpdateChoice;
        public DateTime LastUpdateDate => Settings.LastUpdateDate;
        public List<FeatureVisibility> FeatureVisibilities => Settings.FeatureVisibilities;

        /// <summary> The configuration's market areas (at least "ALL"). </summary>
        public List<MarketArea> GetMarketAreas()
        {
            var areas = ConfigManager.Config?.Settings?.MarketAreas;
            return areas != null && areas.Count > 0 ? areas : new List<MarketArea> { new MarketArea { Id = "ALL", Name = "All" } };
        }

        /// <summary> The chosen market area; the first of the configuration's when none is chosen or it is gone. </summary>
        public MarketArea MarketArea =>
            GetMarketAreas().FirstOrDefault(a => a.Id == Settings.MarketAreaId) ?? GetMarketAreas().First();

        /// <summary> Chooses the market area of the given name (or id); an unknown one changes nothing. </summary>
        public void SetMarketArea(string nameOrId)
        {
            var area = GetMarketAreas().FirstOrDefault(a => a.Name == nameOrId || a.Id == nameOrId);
            if (area == null)
                return;
            Settings.MarketAreaId = area.Id;
            Save();
        }

        public void SetUpdateChoice(UpdateChoiceEnum choice)
        {
            Settings.UpdateChoice = choice;
            Save();
        }

        public void SetLastUpdateDate(DateTime date)
        {
            Settings.LastUpdateDate = date;
            Save();
        }

        public void TogglePanelVisibility(ManufacturerData manufacturer)
        {
            manufacturer.IsVisible = !manufacturer.IsVisible;
            PanelVisibilityModified?.Invoke(manufacturer);
        }

        /// <summary> Shows or hides the selection tools of the feature's module, and keeps the choice. </summary>
        public void ToggleSelectionToolVisibility(FeatureData feature)
        {
            feature.IsVisible = !feature.IsVisible;
            var saved = Settings.FeatureVisibilities.Find(v => v.ModuleKey == feature.ModuleKey);
            if (saved == null)
                Settings.FeatureVisibilities.Add(saved = new FeatureVisibility { ModuleKey = feature.ModuleKey });
            saved.IsVisible = feature.IsVisible;
            Save();
        }

        /// <summary> Shows or hides a manufacturer's panel. </summary>
        public void ToggleSelectionToolVisibility(ManufacturerData manufacturer) => TogglePanelVisibility(manufacturer);

        private void Save()
        {
            try
            {
                if (ConfigManager.Path.TryEnsureDirectoryPath(ConfigManager.Path.AppDataPath))
                    File.WriteAllText(SettingsFile, JsonConvert.SerializeObject(Settings, Formatting.Indented));
            }
            catch (Exception ex)
            {
                ErrorHandler.LogError(ex);
            }
        }
    }
}

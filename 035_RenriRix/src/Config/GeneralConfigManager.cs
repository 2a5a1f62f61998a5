using System;
using RenriRix.Data;
using RenriRix.Enums;

namespace RenriRix.Config
{
    /// <summary>
    /// The user's general settings: update prompt choice, last update check, panel visibility changes.
    /// </summary>
    public class GeneralConfigManager
    {
        /// <summary>
        /// Raised when the user shows or hides a manufacturer's panel.
        /// </summary>
        public event Action<ManufacturerData> PanelVisibilityModified;

        public UpdateChoiceEnum UpdateChoice { get; private set; } = UpdateChoiceEnum.Always;
        public DateTime LastUpdateDate { get; private set; } = DateTime.MinValue;

        public void SetUpdateChoice(UpdateChoiceEnum choice) => UpdateChoice = choice;
        public void SetLastUpdateDate(DateTime date) => LastUpdateDate = date;

        public void TogglePanelVisibility(ManufacturerData manufacturer)
        {
            manufacturer.IsVisible = !manufacturer.IsVisible;
            PanelVisibilityModified?.Invoke(manufacturer);
        }
    }
}

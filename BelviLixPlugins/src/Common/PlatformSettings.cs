using System.Collections.Generic;
using BelviLix.Plugins.MagiDefines;

namespace BelviLix.Plugins.Common
{
    /// <summary>
    /// Settings of the host platform the plug-in shows values in: language and units.
    /// </summary>
    public class PlatformSettings
    {
        public string Language { get; set; } = "en";

        public string FlowUnit { get; set; } = "l/s";

        public string PressureUnit { get; set; } = "kPa";

        public string PowerUnit { get; set; } = "kW";

        /// <summary>
        /// Settings from the values the host reports (keys Language, FlowUnit, PressureUnit, PowerUnit); null when
        /// the host reported none.
        /// </summary>
        public static PlatformSettings Set(IDictionary<string, string> values)
        {
            if (values == null)
            {
                return null;
            }

            var settings = new PlatformSettings();
            if (values.TryGetValue("Language", out var language) && !string.IsNullOrEmpty(language)) settings.Language = language;
            if (values.TryGetValue("FlowUnit", out var flow) && !string.IsNullOrEmpty(flow)) settings.FlowUnit = flow;
            if (values.TryGetValue("PressureUnit", out var pressure) && !string.IsNullOrEmpty(pressure)) settings.PressureUnit = pressure;
            if (values.TryGetValue("PowerUnit", out var power) && !string.IsNullOrEmpty(power)) settings.PowerUnit = power;
            return settings;
        }

        /// <summary>
        /// Units for a system type: water and sprinkler systems are sized by flow and pressure only, heating and
        /// cooling also by power.
        /// </summary>
        public void SetSystemTypeSpecificUnits(EWA_SystemType systemType)
        {
            switch (systemType)
            {
                case EWA_SystemType.DomesticColdWater:
                case EWA_SystemType.DomesticHotWater:
                case EWA_SystemType.Sprinkler:
                    PowerUnit = string.Empty;
                    break;
                default:
                    if (string.IsNullOrEmpty(PowerUnit)) PowerUnit = "kW";
                    break;
            }
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using BelviLix.Plugins.MagiDefines;

namespace BelviLix.Plugins.MCCAD
{
    /// <summary>
    /// Airflows and pressure drops read from the picked ducts, for air handling unit sizing.
    /// </summary>
    public class DuctValues
    {
        public int OutdoorPressureDrop { get; set; }
        public int SupplyAirflow { get; set; }
        public int SupplyPressureDrop { get; set; }
        public int ExtractAirflow { get; set; }
        public int ExtractPressureDrop { get; set; }
        public int ExhaustPressureDrop { get; set; }
    }

    /// <summary>
    /// One duct system found in the selection: its type, sizing flow (l/s) and pressure drop (Pa).
    /// </summary>
    public class AirSystemValues
    {
        public string SystemId { get; set; }
        public EWA_SystemType SystemType { get; set; }
        public double AirFlow { get; set; }
        public double PressureDrop { get; set; }
    }

    /// <summary>
    /// The systems of one side of an air handling unit (supply side: outdoor + supply; extract side: extract + exhaust).
    /// </summary>
    public class AirSide
    {
        public List<AirSystemValues> Systems { get; } = new List<AirSystemValues>();

        public bool SystemFound(EWA_SystemType type) => Systems.Any(s => s.SystemType == type);

        public double GetOutdoorSystemPressureDrop() => Get(EWA_SystemType.Outdoor)?.PressureDrop ?? 0;
        public double GetSupplySystemAirFlow() => Get(EWA_SystemType.Supply)?.AirFlow ?? 0;
        public double GetSupplySystemPressureDrop() => Get(EWA_SystemType.Supply)?.PressureDrop ?? 0;
        public double GetExtractSystemAirFlow() => Get(EWA_SystemType.Extract)?.AirFlow ?? 0;
        public double GetExtractSystemPressureDrop() => Get(EWA_SystemType.Extract)?.PressureDrop ?? 0;
        public double GetExhaustSystemPressureDrop() => Get(EWA_SystemType.Exhaust)?.PressureDrop ?? 0;

        private AirSystemValues Get(EWA_SystemType type) => Systems.FirstOrDefault(s => s.SystemType == type);
    }

    /// <summary>
    /// Supply and extract side of an air handling unit, filled one duct system at a time.
    /// </summary>
    public class AirSides
    {
        public AirSide SupplyAirSide { get; } = new AirSide();
        public AirSide ExtractAirSide { get; } = new AirSide();

        public bool ContainsSystem(string systemId) =>
            SupplyAirSide.Systems.Concat(ExtractAirSide.Systems).Any(s => s.SystemId == systemId);

        /// <summary>
        /// Outdoor and supply systems go to the supply side, extract and exhaust systems to the extract side; other
        /// system types are not part of an air handling unit and are left out.
        /// </summary>
        public void AddSystem(string systemId, EWA_SystemType type, double airFlow, double pressureDrop)
        {
            var values = new AirSystemValues { SystemId = systemId, SystemType = type, AirFlow = airFlow, PressureDrop = pressureDrop };
            if (type == EWA_SystemType.Outdoor || type == EWA_SystemType.Supply)
                SupplyAirSide.Systems.Add(values);
            else if (type == EWA_SystemType.Extract || type == EWA_SystemType.Exhaust)
                ExtractAirSide.Systems.Add(values);
        }
    }
}

using BelviLix.Plugins.MagiDefines;

namespace BelviLix.Plugins
{
    /// <summary>
    /// A system of the open BelviLix project (heating supply, sprinkler, ...), as the plug-ins offer it to the user.
    /// </summary>
    public class BelviLixProjectSystem
    {
        public BelviLixProjectSystem(string id, string name, EWA_SystemType systemTypeId)
        {
            ID = id;
            Name = name;
            SystemTypeID = systemTypeId;
        }

        public string ID { get; }

        public string Name { get; }

        public EWA_SystemType SystemTypeID { get; }

        /// <summary>
        /// The piping kind of the system (heating for heating supply and return, ...).
        /// </summary>
        public PipeSystemType PipeSystemType => SystemTypeID switch
        {
            EWA_SystemType.HeatingSupply or EWA_SystemType.HeatingReturn => PipeSystemType.Heating,
            EWA_SystemType.CoolingSupply or EWA_SystemType.CoolingReturn => PipeSystemType.Cooling,
            EWA_SystemType.DomesticColdWater or EWA_SystemType.DomesticHotWater => PipeSystemType.Water,
            EWA_SystemType.Sprinkler => PipeSystemType.Sprinkler,
            EWA_SystemType.Drainage => PipeSystemType.Drainage,
            _ => PipeSystemType.Unknown,
        };

        /// <summary> The system's user code in the project (e.g. "TK01"); empty when not known. </summary>
        public string UserCode { get; set; } = string.Empty;

        /// <summary>
        /// A placeholder entry with no system behind it (empty ID), e.g. "Can be defined later".
        /// </summary>
        public static BelviLixProjectSystem DummySystem(string name, EWA_SystemType systemTypeId)
        {
            return new BelviLixProjectSystem(string.Empty, name, systemTypeId);
        }

        public override string ToString() => Name;
    }
}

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
        /// A placeholder entry with no system behind it (empty ID), e.g. "Can be defined later".
        /// </summary>
        public static BelviLixProjectSystem DummySystem(string name, EWA_SystemType systemTypeId)
        {
            return new BelviLixProjectSystem(string.Empty, name, systemTypeId);
        }

        public override string ToString() => Name;
    }
}

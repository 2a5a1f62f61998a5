using System.Collections.Generic;
using System.Linq;
using BelviLix.Plugins;

namespace DalneNex.Connect.Common.Conversions
{
    /// <summary>
    /// The project data the app modules send with a browse (the operation data): the project's systems and radiators in
    /// the form the selection tool reads.
    /// </summary>
    public static class Conversions
    {
        /// <summary>
        /// The ventilation systems (supply and extract) of the project.
        /// </summary>
        public static List<SystemData> VentilationSystems(List<BelviLixProjectSystem> systems)
        {
            return (systems ?? new List<BelviLixProjectSystem>())
                .Select(system => new SystemData { Id = system.ID, Name = system.Name, UserCode = system.UserCode, Type = system.SystemTypeID.ToString() })
                .ToList();
        }

        /// <summary>
        /// The heating systems among the project's piping systems, with the platform they come from.
        /// </summary>
        public static List<SystemData> PipingHeatingSystems(List<BelviLixProjectSystem> systems, string platform)
        {
            return (systems ?? new List<BelviLixProjectSystem>())
                .Where(system => system.PipeSystemType == PipeSystemType.Heating)
                .Select(system => new SystemData { Id = system.ID, Name = system.Name, UserCode = system.UserCode, Type = system.SystemTypeID.ToString(), Platform = platform })
                .ToList();
        }

        /// <summary>
        /// The project's radiators with the temperature (°C) of their room, by drawing handle.
        /// </summary>
        public static List<RadiatorData> ProjectPipingHeatingRadiator(Dictionary<string, double> radiatorRoomTemperatures)
        {
            return (radiatorRoomTemperatures ?? new Dictionary<string, double>())
                .Select(radiator => new RadiatorData { Handle = radiator.Key, RoomTemperature = radiator.Value })
                .ToList();
        }

        public class SystemData
        {
            public string Id { get; set; }

            public string Name { get; set; }

            public string UserCode { get; set; }

            public string Type { get; set; }

            public string Platform { get; set; }
        }

        public class RadiatorData
        {
            public string Handle { get; set; }

            public double RoomTemperature { get; set; }
        }
    }
}

using System.Collections.Generic;
using System.Globalization;
using BelviLix.Plugins;
using BelviLix.Plugins.CAD.ACAD;
using BelviLix.Plugins.MagiCOM;

namespace DalneNex.Connect.AutoCAD.Utils
{
    /// <summary>
    /// The helpers the app modules call: project systems, radiators, pipe series and part user variables.
    /// </summary>
    public static partial class MCUtils
    {
        /// <summary>
        /// Class name of the radiators the add-on places.
        /// </summary>
        public const string RadiatorClass = "Radiator";

        public static List<BelviLixProjectSystem> GetVentilationSystems() => CADSystemsService.GetVentilationSystems();

        public static List<BelviLixProjectSystem> GetPipingHeatingAndCoolingSystems() => CADSystemsService.GetPipingHeatingAndCoolingSystems();

        public static List<MagiProjPipeSerie> GetProjectPipeSeries() => MagiComUtils.GetMagiComUtilsInstance().GetProjectPipeSeries();

        /// <summary>
        /// The radiators of the project with the temperature of their room (°C, /part/room/temperature), by handle;
        /// radiators without a room are left out.
        /// </summary>
        public static Dictionary<string, double> GetPipingProjectHeatingRadiatorRoomTemperature()
        {
            var magiCom = MagiComUtils.GetMagiComUtilsInstance();
            var radiators = new Dictionary<string, double>();
            foreach (var handle in magiCom.GetParts(RadiatorClass))
            {
                var temperature = magiCom.GetPartAttribute(handle, "/part/room/temperature");
                if (double.TryParse(temperature, NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
                {
                    radiators[handle] = value;
                }
            }

            return radiators;
        }

        /// <summary>
        /// Writes the values to the part's user variables; a name "UserVarN" is user variable N (the first is
        /// UserVar1, the add-on's /part/uservar[0]), any other name is written as it stands under /part.
        /// </summary>
        public static void SetUserVariables(string handle, Dictionary<string, string> userVariables)
        {
            var magiCom = MagiComUtils.GetMagiComUtilsInstance();
            foreach (var variable in userVariables)
            {
                var name = variable.Key.Trim();
                string path = name.StartsWith("UserVar", System.StringComparison.OrdinalIgnoreCase)
                    && int.TryParse(name.Substring("UserVar".Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out var number) && number > 0
                    ? $"/part/uservar[{number - 1}]"
                    : "/part/" + name.ToLowerInvariant();
                magiCom.SetPartAttribute(handle, path, variable.Value ?? string.Empty);
            }
        }
    }
}

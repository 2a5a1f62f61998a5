/*
 * Answers the open project's systems of one kind by filtering the full system list on system type
 * ids. Each public method only fixes which types count.
 */
using System.Collections.Generic;
using System.Linq;
using BelviLix.Plugins.MagiCOM;
using BelviLix.Plugins.MagiDefines;

namespace BelviLix.Plugins.CAD.ACAD
{
    /// <summary>
    /// The systems of the open BelviLix project, by kind.
    /// </summary>
    public static class CADSystemsService
    {
        public static List<BelviLixProjectSystem> GetPipingHeatingAndCoolingSystems() =>
            Systems(EWA_SystemType.HeatingSupply, EWA_SystemType.HeatingReturn, EWA_SystemType.CoolingSupply, EWA_SystemType.CoolingReturn);

        public static List<BelviLixProjectSystem> GetSprinklerSystems() => Systems(EWA_SystemType.Sprinkler);

        public static List<BelviLixProjectSystem> GetWaterSystems() => Systems(EWA_SystemType.DomesticColdWater, EWA_SystemType.DomesticHotWater);

        public static List<BelviLixProjectSystem> GetVentilationSystems() => Systems(EWA_SystemType.Supply, EWA_SystemType.Extract);

        /// <summary>
        /// Reads all project systems anew on every call and keeps those whose SystemTypeID is one
        /// of the given types, in the list's order; when nothing matches, the result is an empty
        /// list.
        /// </summary>
        private static List<BelviLixProjectSystem> Systems(params EWA_SystemType[] types) =>
            MagiComUtils.GetMagiComUtilsInstance().GetProjectSystems().Where(s => types.Contains(s.SystemTypeID)).ToList();
    }
}

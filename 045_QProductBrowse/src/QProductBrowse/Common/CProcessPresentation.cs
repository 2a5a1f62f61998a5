/*
 * Keeps unit sets for each process and pushes the chosen presentation units for flow, pressure
 * difference, velocity and radiator quantities into the server calculators. The static constructor
 * maps five ventilation, heating and cooling processes, plus the radiator slot, to the object
 * CUnits.current returned at that time. The set methods write unit ids into CUnits.current, and
 * the applyActivePresentationUnits extension methods read them from the unit objects the static
 * constructor stored. Heating and cooling use the liquid unit ids, and the ventilation processes
 * use the air unit ids.
 */
using MagiQpdSrv;
using System.Collections.Generic;

namespace QProductBrowse.Common
{
    /// <summary>
    /// Applies information process has been set to results view presentation utility.
    /// </summary>
    internal static class CProcessPresentation
    {
        /// <summary>
        /// Only the keys added in the static constructor exist, so processes such as GENERAL or
        /// VENTILATION_THROW_LENGTH have no entry and are skipped when units are applied.
        /// </summary>
        private static Dictionary<MagiQpdSrv.processId, CUnits> sm_presenUnits;
        private static CUnits sm_radiatorUnits;

        static CProcessPresentation()
        {
            sm_presenUnits = new Dictionary<processId, CUnits>();
            sm_presenUnits[processId.VENTILATION] = CUnits.current;
            sm_presenUnits[processId.VENTILATION_SUPPLY_AIR] = CUnits.current;
            sm_presenUnits[processId.VENTILATION_EXTRACT_AIR] = CUnits.current;
            sm_presenUnits[processId.HEATING] = CUnits.current;
            sm_presenUnits[processId.COOLING] = CUnits.current;

            sm_radiatorUnits = CUnits.current;
        }

        /// <summary>
        /// Set ventilation unit types.
        /// </summary>
        /// <param name="qvUnit">Flow unit type.</param>
        /// <param name="dpUnit">Dp unit type.</param>
        /// <param name="veUnit">Velocity unit type.</param>
        public static void setVentilationPresentationUnits(MagiQpdSrv.unitId qvUnit, MagiQpdSrv.unitId dpUnit, MagiQpdSrv.unitId veUnit)
        {
            // Changes only the unit ids on CUnits.current; a calculator picks them up on its next
            // applyActivePresentationUnits call.
            CUnits.current.airQvUnitId = qvUnit;
            CUnits.current.airDpUnitId = dpUnit;
            CUnits.current.airVeUnitId = veUnit;
        }

        /// <summary>
        /// Set piping unit types.
        /// </summary>
        /// <param name="qvUnit">Flow unit type.</param>
        /// <param name="dpUnit">Dp unit type.</param>
        /// <param name="veUnit">Velocity unit type.</param>
        public static void setPipingPresentationUnits(MagiQpdSrv.unitId qvUnit, MagiQpdSrv.unitId dpUnit, MagiQpdSrv.unitId veUnit)
        {
            CUnits.current.liqQvUnitId = qvUnit;
            CUnits.current.liqDpUnitId = dpUnit;
            CUnits.current.liqVeUnitId = veUnit;
        }

        /// <summary>
        /// Sets radiator unit types.
        /// </summary>
        /// <param name="massUnit">Mass flow unit type.</param>
        /// <param name="powerUnit">Power unit type.</param>
        /// <param name="tempUnit">Temperature unit type</param>
        /// <param name="volUnit">Volume unit type.</param>
        public static void setRadiatorPresentationUnits(MagiQpdSrv.unitId massUnit, MagiQpdSrv.unitId powerUnit, MagiQpdSrv.unitId tempUnit, MagiQpdSrv.unitId volUnit)
        {
            CUnits.current.massUnitId = massUnit;
            CUnits.current.powerUnitId = powerUnit;
            CUnits.current.tempUnitId = tempUnit;
            CUnits.current.volUnitId = volUnit;
        }

        /// <summary>
        /// Applies active presentation units on specified calculator.
        /// </summary>
        public static void applyActivePresentationUnits(this MagiQpdSrv.CFlowProductCalculator fpc)
        {
            // The calculator fills this array with the processes its diagram covers. Only
            // processes that also have a dictionary entry get units, so any other process keeps
            // the units the calculator already had.
            MagiQpdSrv.processId[] processIds = new processId[0];

            fpc.getProcessIdsForDiagram(ref processIds);

            foreach (MagiQpdSrv.processId pr in processIds)
            {
                if (sm_presenUnits.ContainsKey(pr))
                {
                    // Heating and cooling are handled as piping processes and take the liq* unit
                    // ids, while the three ventilation keys take the air unit ids.
                    if (pr == MagiQpdSrv.processId.HEATING || pr == MagiQpdSrv.processId.COOLING)
                    {
                        fpc.setQvPresentationUnit(pr, sm_presenUnits[pr].liqQvUnitId);
                        fpc.setDpPresentationUnit(pr, sm_presenUnits[pr].liqDpUnitId);
                        fpc.setVePresentationUnit(pr, sm_presenUnits[pr].liqVeUnitId);
                    }
                    else
                    {
                        fpc.setQvPresentationUnit(pr, sm_presenUnits[pr].airQvUnitId);
                        fpc.setDpPresentationUnit(pr, sm_presenUnits[pr].airDpUnitId);
                        fpc.setVePresentationUnit(pr, sm_presenUnits[pr].airVeUnitId);
                    }
                }
            }
        }

        /// <summary>
        /// Appliess active presentation units on specified radiator calculator.
        /// </summary>
        public static void applyActivePresentationUnits(this MagiQpdSrv.CRadiatorCalculator rpc)
        {
            // Sets all four radiator units together, or none when no unit object is stored.
            if (sm_radiatorUnits != null)
            {
                rpc.setMassFlowPresentationUnit(sm_radiatorUnits.massUnitId);
                rpc.setPowerPresentationUnit(sm_radiatorUnits.powerUnitId);
                rpc.setTemperaturePresentationUnit(sm_radiatorUnits.tempUnitId);
                rpc.setVolumePresentationUnit(sm_radiatorUnits.volUnitId);
            }
        }

        /// <summary>
        /// Apply active ventilation units on specified calcultor.
        /// </summary>
        public static void applyActivePresentationUnits(this MagiQpdSrv.CAHUCalculator apc)
        {
            // An AHU calculator takes one flow unit and one dp unit, so the loop stops at the
            // first ventilation-family key it meets; all three of those keys were filled by the
            // static constructor. No velocity unit is passed here.
            foreach(KeyValuePair<MagiQpdSrv.processId, CUnits> pair in sm_presenUnits)
            {
                if(pair.Key == MagiQpdSrv.processId.VENTILATION ||
                    pair.Key == MagiQpdSrv.processId.VENTILATION_EXTRACT_AIR ||
                    pair.Key == MagiQpdSrv.processId.VENTILATION_SUPPLY_AIR)
                {
                    CUnits sysUnits = pair.Value;

                    apc.setQvPresentationUnit(sysUnits.airQvUnitId);
                    apc.setDpPresentationUnit(sysUnits.airDpUnitId);
                    break;
                }
            }
        }

        /// <summary>
        /// Apply active piping units on specified calculator.
        /// </summary>
        public static void applyActivePresentationUnits(this MagiQpdSrv.CPumpCalculator ppc)
        {
            // A pump calculator takes the liquid flow and dp units of the HEATING entry; the
            // COOLING entry is not read.
            foreach (KeyValuePair<MagiQpdSrv.processId, CUnits> pair in sm_presenUnits)
            {
                if (pair.Key == MagiQpdSrv.processId.HEATING)
                {
                    CUnits sysUnits = pair.Value;

                    ppc.setQvPresentationUnit(sysUnits.liqQvUnitId);
                    ppc.setDpPresentationUnit(sysUnits.liqDpUnitId);
                    break;
                }
            }
        }
    }
}

using RenroTo.Models;
using RenroTo.Models.OverridedMagiQpd;

namespace RenroTo
{
    public static class Constants
    {
        /// <summary> Class ids of the piping component classes (symbolic; see ClassIds.cs for the range). </summary>
        public enum ClassID : uint
        {
            PipeComponent = 9000201,
            ValveBase = 9000202,
            VALVE_THERMOSTATISKRADIATOR_REGULERING_SYSN = 9000203,
            VALVE_TERMOSTATVENTIL = 9000204,
            VALVE_AFSPAERRING_IBH = 9000205,
            VALVE_REGULERING_DYN_BALANCE_TBV = 9000206,
            VALVE_3AVANCERET_UDLIGNENDE = 9000207,
            STYREENHEDER_VENTILER = 9000208
        }

        /// <summary> Attribute ids under the names the piping variants use. </summary>
        public enum ID : short
        {
            DpCurvesA = aid.DpCurvesA,
            HnDeviceDimData = aid.HnDeviceDimData,
            ExtPressure = aid.ExtPressure,
            ConnectionPortSizeCollection = aid.ConnectionPortSizeCollection
        }
    }
}

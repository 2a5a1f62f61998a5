// Stand-in for the product-database engine's data contracts (DataContracts.QAA; cannot be had): attribute keys by subject, only those the project uses.
namespace DataContracts.QAA
{
    public class Sac
    {
        public class Connections
        {
            public class CoolingCoilConnections
            {
                public const short KC_CONNECTION_PORTS = 1102;
            }

            public class Fan_Coils_MC
            {
                public const short QPD_CONNECTION_PORTSIZES = 1647;
            }

            public class ClimateBeamsPipeCalculate
            {
                public const string PLUMBNG_CONFG_MODE = "PlumbingConfigMode";
            }

            public class ClimateBeams_MC
            {
                public const string FLOW_AIR_RES_MODEL = "FlowAirResistanceModel";
            }

            public class ExternalWell_MC
            {
                public const string KC_CONNECTION_PORTS = "Diameters";
            }
        }

        public class PresentationQd
        {
            public class General
            {
                public const string CONNECTIONPORT_SIZES_FOR_PLUMBING = "ConnectionPortSizes";
            }
        }

        public class DimensionsForPipes
        {
            public const string PIPE_CONNECTION_PORT_DIAMETER = "PipeConnectionPortDiameter";
        }
    }
}

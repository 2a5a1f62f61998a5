// Stand-in for the legacy engines' UnderfloorHeating.Common (not in the repo): default values of the radiator-connection router.
using BelviLix.AutoDesign.Models.Enums;
using MathNet.Spatial.Euclidean;

namespace UnderfloorHeating.Common
{
    /// <summary>
    /// Holds fixed routing defaults for radiator connections as static members of the nested
    /// RadiatorConnection class, with lengths in millimetres. The guide-line list and the
    /// string-keyed order weights are properties, so each read builds a new collection; the
    /// string-keyed one is built by turning each RoomType key of the enum-keyed table into its
    /// name. The fixed radiator ordering reads as null. The readonly fields fix only the reference,
    /// so all callers share one instance of each table.
    /// </summary>
    public static class DefaultValues
    {
        /// <summary>Defaults of the radiator-connection routing (lengths in millimetres).</summary>
        public static class RadiatorConnection
        {
            public static readonly double defaultAngleDeg = 0;
            public static readonly double defaultGridLength = 100;
            public static readonly double defaultRougherGridLength = 300;
            public static readonly bool defaultAddGuideLinesUnderRadiators = true;
            public static List<Guid> defaultFixedRadiatorOrdering => null;
            public static List<Line2D> defaultGuideLines => new List<Line2D>();
            public static readonly double defaultMainPipeSizeMm = 22;
            public static readonly bool defaultPreferWalls = true;
            public static readonly double defaultPreferredHeightMm = 50;
            public static readonly bool defaultSystemsInverted = false;
            public static readonly bool defaultRouteRadiatorConnections = true;
            public static readonly bool defaultBiasedRouteFinding = false;

            public static readonly double DefaultBendFactor = 1.0;
            public static readonly double DefaultObstacleCostFactor = 1.0;
            public static readonly double DefaultPreferWallsFactor = 0.5;

            /// <summary>Routing cost of passing through a room of each type.</summary>
            public static readonly Dictionary<RoomType, double> defaultRoomTypeCosts = new Dictionary<RoomType, double>
            {
                { RoomType.Undefined, 1 }, { RoomType.Unknown, 1 }, { RoomType.Apartment, 1 }, { RoomType.Office, 1 },
                { RoomType.Supply, 1 }, { RoomType.Exhaust, 1 }, { RoomType.FlightCorridor, 2 }, { RoomType.ParapetSpace, 5 },
                { RoomType.Balcony, 10 }, { RoomType.FireCompartment, 50 }, { RoomType.Roof, 100 }, { RoomType.Wall, 100 },
            };

            /// <summary>Order weight (discount) of each room type when the radiators are ordered.</summary>
            public static readonly Dictionary<RoomType, int> defaultRoomTypeOrderWeightsAkaDiscount = new Dictionary<RoomType, int>
            {
                { RoomType.Undefined, 0 }, { RoomType.Unknown, 0 }, { RoomType.Apartment, 0 }, { RoomType.Office, 0 },
                { RoomType.Supply, 0 }, { RoomType.Exhaust, 0 }, { RoomType.FlightCorridor, 10 }, { RoomType.ParapetSpace, 0 },
                { RoomType.Balcony, 0 }, { RoomType.FireCompartment, 0 }, { RoomType.Roof, 0 }, { RoomType.Wall, 0 },
            };

            /// <summary>The same weights keyed by the room type's name, as the router's options hold them.</summary>
            public static Dictionary<string, int> defaultRoomTypeOrderWeights =>
                defaultRoomTypeOrderWeightsAkaDiscount.ToDictionary(pair => pair.Key.ToString(), pair => pair.Value);

            /// <summary>Discount of the cells next to an obstacle of each type (0 = none, 1 = free).</summary>
            public static readonly Dictionary<ObstacleType, double> obstacleNearCellPreferWeight = new Dictionary<ObstacleType, double>
            {
                { ObstacleType.Wall, 0.3 }, { ObstacleType.Wall_R30, 0.3 }, { ObstacleType.Wall_R60, 0.3 },
                { ObstacleType.ExternalWall, 0.3 }, { ObstacleType.ColdWall, 0.3 }, { ObstacleType.WarmWall, 0.3 },
                { ObstacleType.CentralHeatingRadiator, 0.2 }, { ObstacleType.SpaceBoundariesForRouting, 0.6 },
            };

            /// <summary>Cost of crossing an obstacle of each type.</summary>
            public static readonly Dictionary<ObstacleType, double> obstacleDifficultyLevels = new Dictionary<ObstacleType, double>
            {
                { ObstacleType.Undefined, 10 }, { ObstacleType.Unknown, 10 }, { ObstacleType.Generic, 10 },
                { ObstacleType.GenericObstacle, 10 }, { ObstacleType.Room, 1 }, { ObstacleType.Wall, 50 },
                { ObstacleType.Wall_R30, 200 }, { ObstacleType.Wall_R60, 400 }, { ObstacleType.ExternalWall, 1000 },
                { ObstacleType.ColdWall, 1000 }, { ObstacleType.WarmWall, 50 }, { ObstacleType.Door, 5 },
                { ObstacleType.Window, 1000 }, { ObstacleType.Extrusion, 10 }, { ObstacleType.Floor, 1 },
                { ObstacleType.Ceiling, 1 }, { ObstacleType.Roof, 1000 }, { ObstacleType.Column, 1000 },
                { ObstacleType.Duct, 100 }, { ObstacleType.Pipe, 100 }, { ObstacleType.Void, 1000 },
                { ObstacleType.BarrierFence, 1000 }, { ObstacleType.LightFixture, 20 },
                { ObstacleType.CentralHeatingRadiator, 100 }, { ObstacleType.SpaceBoundariesForRouting, 1 },
            };
        }
    }
}

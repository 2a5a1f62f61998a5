/*
 * Plain settable figures with no checks and no defaults, so whoever fills a RouteInfo must assign
 * the three dictionaries, which start as null. Obstacle crossings are split into distance through
 * a wall and distance inside a wall, each keyed by ObstacleType. Zigzags are counted per
 * RouteType.
 */
using System.Collections.Generic;
using BelviLix.AutoDesign.Models.Enums;

namespace BelviLix.AutoDesign.ML.RadiatorConnections.Score.Models
{
    /// <summary>
    /// Quality figures of one routed solution, as RouteInformationService.ExtractInfo measures them.
    /// </summary>
    public class RouteInfo
    {
        public int RouteCrossingInMainCount { get; set; }

        public int TotalObstacleCollisionCount { get; set; }

        public Dictionary<ObstacleType, double> DistanceTraveledThroughTheWall { get; set; }

        public Dictionary<ObstacleType, double> DistanceTraveledInsideTheWall { get; set; }

        public double DistanceToWall { get; set; }

        public double DistanceToBoundingWall { get; set; }

        /// <summary>
        /// Unlike BendCount, which is one total, zigzags are kept per route type.
        /// </summary>
        public Dictionary<RouteType, int> ZigZagCount { get; set; }

        public int BendCount { get; set; }

        public double BranchPercentage { get; set; }

        public double Length { get; set; }

        public double MainSupplyLength { get; set; }

        public double MainReturnLength { get; set; }

        public double SumOfRoomOutlines { get; set; }

        public double SumOfRoomAreas { get; set; }
    }
}

/*
 * Adapts the radiator connection default values for the score module. DefaultValuesProvider only
 * holds the instance it receives in its constructor. RadiatorConnectionsDefaultValues reads the
 * obstacle cost table and the near-obstacle weight table from DefaultValues.RadiatorConnection on
 * every access.
 */
using BelviLix.AutoDesign.ML.RadiatorConnections.Score.Interfaces.Services;
using System.Collections.Generic;
using BelviLix.AutoDesign.Models.Enums;

namespace SyveRia.Adapter.Services
{
    public class DefaultValuesProvider : IDefaultValuesProvider
    {
        public DefaultValuesProvider(IRadiatorConnectionsDefaultValues radiatorConnections)
        {
            RadiatorConnections = radiatorConnections;
        }

        public IRadiatorConnectionsDefaultValues RadiatorConnections { get; }
    }

    public class RadiatorConnectionsDefaultValues : IRadiatorConnectionsDefaultValues
    {
        public Dictionary<ObstacleType, double> ObstacleCosts => DefaultValues.RadiatorConnection.obstacleDifficultyLevels;
        public Dictionary<ObstacleType, double> NearObstacleDiscount => DefaultValues.RadiatorConnection.obstacleNearCellPreferWeight;
    }
}

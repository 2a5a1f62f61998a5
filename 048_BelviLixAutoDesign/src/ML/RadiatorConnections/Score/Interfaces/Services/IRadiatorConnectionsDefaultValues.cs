using System.Collections.Generic;
using BelviLix.AutoDesign.Models.Enums;

namespace BelviLix.AutoDesign.ML.RadiatorConnections.Score.Interfaces.Services
{
    /// <summary>
    /// Default obstacle weights of the radiator-connection routing.
    /// </summary>
    public interface IRadiatorConnectionsDefaultValues
    {
        Dictionary<ObstacleType, double> ObstacleCosts { get; }

        Dictionary<ObstacleType, double> NearObstacleDiscount { get; }
    }
}

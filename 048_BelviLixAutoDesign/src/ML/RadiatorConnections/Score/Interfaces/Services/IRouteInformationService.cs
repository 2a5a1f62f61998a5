/*
 * Declares the measuring side of the route score. ExtractInfo turns a routed solution and its
 * design parameter into one RouteInfo. The other members read apartment boundaries, walls,
 * obstacles and the order in which rooms were routed out of the same inputs.
 */
using System.Collections.Generic;
using BelviLix.AutoDesign.ML.RadiatorConnections.Score.Models;
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Data.Parameter;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;

namespace BelviLix.AutoDesign.ML.RadiatorConnections.Score.Interfaces.Services
{
    /// <summary>
    /// Measures the quality figures of a routed radiator-connection solution.
    /// </summary>
    public interface IRouteInformationService
    {
        RouteInfo ExtractInfo(IRoutingSolution solution, MADParameter parameter);

        List<LineSegment2> GetApartmentBoundaries(ISpace space);

        List<Obstacle> GetWalls(MADParameter parameter);

        List<Obstacle> GetObstacles(MADParameter parameter);

        List<int> GetRoutedRoomOrder(IRoutingSolution solution, List<Room> rooms);
    }
}

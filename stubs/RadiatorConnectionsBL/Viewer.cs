// Stand-in for the legacy radiator-connection router RadiatorConnections.BL (not in the repo): the services and routing targets the 3D viewer (026) uses.
using MathNet.Spatial.Euclidean;
using RadiatorConnections.BL.Enums;
using RadiatorConnections.BL.Interfaces.Internal;
using RadiatorConnections.BL.Models;
using RadiatorConnections.BL.Models.Parameters;
using SyveRia.Coordinates;
using SyveRia.Interfaces;
using SyveRia.Models;

namespace RadiatorConnections.BL.Interfaces.Internal
{
    public interface IRadiatorConnectionsSpaceMaker
    {
        AutoRouterSpace CreateMainRoutingSpace(AutoRouterSpace space, double gridLength, List<Point2D> obstaclePoints);
    }

    public interface IRouteOptionsProviderService
    {
        RoutingOptions MainRouteOptions(RadiatorConnectionOptions options, AutoRouterSpace space, List<Radiator> radiators, int radiatorIndex);
    }

    /// <summary>Point sets of the radiators (no member is called by the viewer).</summary>
    public interface IRadiatorPointSetProviderService
    {
    }
}

namespace RadiatorConnections.BL.Models
{
    /// <summary>A radiator as a routing target: its primary point (a connection or its centre).</summary>
    public class RadiatorRoutingTarget
    {
        public RadiatorRoutingTarget(Radiator radiator, RadiatorPrimaryPoint primaryPoint, bool isReachable)
        {
            Radiator = radiator;
            IsReachable = isReachable;
            LocationPoint = new ProxyPoint(primaryPoint switch
            {
                RadiatorPrimaryPoint.SupplyConnection => radiator.SupplyConnection.Position,
                RadiatorPrimaryPoint.ReturnConnection => radiator.ReturnConnection.Position,
                _ => radiator.CenterPosition
            });
        }

        public Radiator Radiator { get; }
        public ProxyPoint LocationPoint { get; }
        public bool IsReachable { get; set; }

        /// <summary>The primary point and the eight points one grid length around it that lie in the same room.</summary>
        public PointSet GetNearFieldPointSet(double gridLength, IRoomFinder roomFinder)
        {
            var primary = LocationPoint.Point2D;
            var room = roomFinder.FindRoomInPt(primary);
            var set = new PointSet { PrimaryPoint = new RoutingPoint(primary) };
            for (int dx = -1; dx <= 1; dx++)
            {
                for (int dy = -1; dy <= 1; dy++)
                {
                    var point = new Point2D(primary.X + dx * gridLength, primary.Y + dy * gridLength);
                    if ((dx != 0 || dy != 0) && roomFinder.FindRoomInPt(point) == room)
                    {
                        set.SecondaryPoints.Add(new RoutingPoint(point));
                    }
                }
            }
            return set;
        }
    }
}

namespace RadiatorConnections.BL.Services
{
    /// <summary>The routing space of the main route: a copy of the space on the given grid length (the obstacle points are not used by the stand-in).</summary>
    public class RadiatorConnectionsSpaceMaker : IRadiatorConnectionsSpaceMaker
    {
        public AutoRouterSpace CreateMainRoutingSpace(AutoRouterSpace space, double gridLength, List<Point2D> obstaclePoints)
        {
            var routingSpace = space.DeepClone();
            routingSpace.GridLength = gridLength;
            return routingSpace;
        }
    }

    /// <summary>The cost settings of the main route, taken from the options.</summary>
    public class RouteOptionsProviderService : IRouteOptionsProviderService
    {
        public RoutingOptions MainRouteOptions(RadiatorConnectionOptions options, AutoRouterSpace space, List<Radiator> radiators, int radiatorIndex) => new RoutingOptions
        {
            GridLength = options.GridLength,
            RougherGridLength = options.RougherGridLength,
            BendFactor = options.BendFactor,
            ObstacleCostFactor = options.ObstacleCostFactor,
            PreferWalls = options.PreferWalls,
            PreferWallsFactor = options.PreferWallsFactor,
            BiasedRouteFinding = options.BiasedRouteFinding,
        };
    }

    public class RadiatorPointSetProviderService : IRadiatorPointSetProviderService
    {
    }
}

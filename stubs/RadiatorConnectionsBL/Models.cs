// Stand-in for the legacy radiator-connection router RadiatorConnections.BL (not in the repo): radiators, options, parameters and results.
using MathNet.Spatial.Euclidean;
using RadiatorConnections.BL.Enums;
using RadiatorConnections.BL.Models;
using RadiatorConnections.BL.Models.Parameters;
using SyveRia.Models;

namespace RadiatorConnections.BL.Enums
{
    public enum MainRadiatorRoutePresentation
    {
        MainRadiator,
        MainRadiatorOrder
    }

    public enum RadiatorPrimaryPoint
    {
        SupplyConnection,
        ReturnConnection,
        Center
    }
}

namespace RadiatorConnections.BL.Models
{
    public class Radiator
    {
        public Guid Id { get; set; }
        public string UserCode { get; set; }
        public string Description { get; set; }
        public Point3D Size { get; set; }
        public Point3D CenterPosition { get; set; }
        public RadiatorConnection SupplyConnection { get; set; }
        public RadiatorConnection ReturnConnection { get; set; }
        public double RotationAngleDeg { get; set; }
    }

    /// <summary>A pipe connection of a radiator: position, outward direction and pipe size (mm).</summary>
    public class RadiatorConnection
    {
        public Point3D Position { get; set; }
        public UnitVector3D Direction { get; set; }
        public double Size { get; set; }
    }
}

namespace RadiatorConnections.BL.Models.Parameters
{
    public class RadiatorConnectionOptions
    {
        public bool AddGuideLinesUnderRadiators { get; set; }
        public int DistanceBetweenSupplyAndReturnPipesMm { get; set; }
        public List<Guid> FixedRadiatorOrdering { get; set; }
        public double GridLength { get; set; }
        public List<Line2D> GuideLines { get; set; }
        public double MainPipeSizeMm { get; set; }
        public bool PreferWalls { get; set; }
        public double PreferredHeightMm { get; set; }
        public bool InvertSystems { get; set; }
        public Dictionary<string, int> RoomTypeOrderWeights { get; set; }
        public double RougherGridLength { get; set; }
        public bool RouteRadiatorConnections { get; set; }
        public Point3D StartPoint { get; set; }
        public bool BiasedRouteFinding { get; set; }
        public bool SameDirectionSystems { get; set; }
        public double ObstacleCostFactor { get; set; }
        public double BendFactor { get; set; }
        public double PreferWallsFactor { get; set; }

        public RadiatorConnectionOptions Clone()
        {
            var clone = (RadiatorConnectionOptions)MemberwiseClone();
            clone.FixedRadiatorOrdering = FixedRadiatorOrdering?.ToList();
            clone.GuideLines = GuideLines?.ToList();
            clone.RoomTypeOrderWeights = RoomTypeOrderWeights == null ? null : new Dictionary<string, int>(RoomTypeOrderWeights);
            return clone;
        }
    }

    /// <summary>One routing request: the space, its radiators and the options.</summary>
    public class RadiatorConnectionsParameters
    {
        public AutoRouterSpace Space { get; set; }
        public IEnumerable<Radiator> Radiators { get; set; } = new List<Radiator>();
        public RadiatorConnectionOptions Options { get; set; }

        public RadiatorConnectionsParameters DeepClone() => new RadiatorConnectionsParameters
        {
            Space = Space?.DeepClone(),
            Radiators = Radiators?.ToList(),
            Options = Options?.Clone(),
        };
    }
}

namespace RadiatorConnections.BL.Models.Internal.Parameters
{
    /// <summary>What the route viewer shows: the request and which main route to draw.</summary>
    public class RadiatorConnectionsRouteViewerParameters
    {
        public RadiatorConnectionsParameters Parameters { get; set; }
        public MainRadiatorRoutePresentation Presentation { get; set; }
    }
}

namespace RadiatorConnections.BL.Models.Results
{
    public class MainRouteResult
    {
        public List<Point3D> SupplyRoute { get; set; }
        public List<Point3D> ReturnRoute { get; set; }
    }

    public class SingleRadiatorConnectionRouteResult
    {
        /// <summary>Id of the radiator (its Guid as text).</summary>
        public string RadiatorReference { get; set; }
        public List<Point3D> SupplyRoute { get; set; }
        public List<Point3D> ReturnRoute { get; set; }
    }

    public class RadiatorConnectionsRouteResult
    {
        public bool RouteFound { get; set; }
        public MainRouteResult MainRoute { get; set; }
        public MainRouteResult MainRouteOrder { get; set; }
        public List<SingleRadiatorConnectionRouteResult> BranchRoutes { get; set; } = new List<SingleRadiatorConnectionRouteResult>();
        public List<SingleRadiatorConnectionRouteResult> RadiatorRoutes { get; set; } = new List<SingleRadiatorConnectionRouteResult>();
    }

}

namespace RadiatorConnections.BL.Models.Internal.Results
{
    /// <summary>The router's answer: the active (shown) result and how long routing took.</summary>
    public class RadiatorConnectionsRouteResults
    {
        public RadiatorConnections.BL.Models.Results.RadiatorConnectionsRouteResult ActiveResult { get; set; }
        public long RoutingTimeMs { get; set; }
    }
}

/*
 * Routes a parameter with the legacy radiator-connection router and turns its outcome into a
 * design result. Solve checks the domain, converts the space, the radiator terminals and the
 * options, and routes. It then builds one solution through ToRoute and adds the end pieces. Every
 * failure path goes through GetFailedResult, which logs the failure and returns a result carrying
 * an error code.
 */
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Data.Parameter;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces;

using MathNet.Spatial.Euclidean;

using RadiatorConnections.BL.Interfaces;
using RadiatorConnections.BL.Models.Parameters;

using SyveRia.Adapter.Extensions.Data.Parameter;
using SyveRia.Adapter.Extensions.MAD;
using SyveRia.Adapter.Interfaces;

using UnderfloorHeating.Common.Models;

namespace SyveRia.Adapter.Services;

/// <summary>
/// Generation 1 routing: converts the parameter to the legacy radiator-connection router's space, radiators and
/// options, routes it, and returns the main supply and return routes and each radiator's connection routes as one
/// solution, with the end pieces of the route extension service. Never throws: a failure comes back as a result with
/// an error. Only the radiator heating domain has a legacy router here.
/// </summary>
public class AutoDesignService : IAutoDesignService
{
    private readonly ILogger _logger;
    private readonly IRadiatorConnectionsRoutingService _router;
    private readonly IRouteExtensionCreationService _routeExtensions;

    public AutoDesignService(ILogger logger, IRadiatorConnectionsRoutingService router, IRouteExtensionCreationService routeExtensions)
    {
        _logger = logger;
        _router = router;
        _routeExtensions = routeExtensions;
    }

    public IMADResult Solve(IMADParameter parameter)
    {
        try
        {
            // A null parameter or null options also fail here, because the null-propagated domain
            // is not RadiatorHeating. The message then shows an empty domain.
            if (parameter?.Options?.DesignDomain != DesignDomain.RadiatorHeating)
            {
                return GetFailedResult("E_ADAPT_DESIGN_DOMAIN_NOT_SUPPORTED", $"The generation 1 engine routes radiator heating only, not {parameter?.Options?.DesignDomain}.", null);
            }

            // Only terminals of type Radiator become legacy radiators; other terminals are not
            // routed. The list is materialised because it is counted again for coverage.
            var legacyParameters = new RadiatorConnectionsParameters
            {
                Space = parameter.Space.ToLegacy(parameter.Options.RoutePreferences),
                Radiators = parameter.Space.Terminals.Where(t => t.Type == TerminalType.Radiator).Select(t => t.ToLegacyRadiator()).ToList(),
                Options = parameter.Options.ToLegacyRadiator()
            };
            var legacyResult = _router.Route(legacyParameters).ActiveResult;
            // A null ActiveResult and a result with RouteFound false both end as route-not-found
            // without an exception.
            if (!(legacyResult?.RouteFound ?? false))
            {
                return GetFailedResult("E_ADAPT_ROUTE_NOT_FOUND", "No route was found.", null);
            }

            // The one solution of the legacy router: relative score 1; coverage = the share of radiators it connected.
            var solution = new RoutingSolution
            {
                MetaData = new RoutingSolutionMetaData
                {
                    Group = parameter.Options.RouteOptions.RouteConfigurationType.ToString(),
                    Score = 1,
                    Coverage = legacyParameters.Radiators.Any() ? (float)legacyResult.RadiatorRoutes.Count / legacyParameters.Radiators.Count() : 0,
                    PreferredMaxRouteLength = parameter.Options.RouteOptions.MaxRouteLength,
                    MLEnabled = parameter.Options.MLEnabled
                }
            };
            // The main supply and return routes go in first, then each radiator's supply and
            // return in the router's order.
            solution.AddRoute(ToRoute(legacyResult.MainRoute.SupplyRoute, ConnectionType.Supply, RouteType.Main | RouteType.Supply));
            solution.AddRoute(ToRoute(legacyResult.MainRoute.ReturnRoute, ConnectionType.Return, RouteType.Main | RouteType.Return));
            // With 4 radiators and 3 radiator routes, the coverage set above is 3 / 4 = 0.75.
            // Casting the count to float keeps the division from being integer division, which
            // would give 0.
            foreach (var radiatorRoute in legacyResult.RadiatorRoutes)
            {
                solution.AddRoute(ToRoute(radiatorRoute.SupplyRoute, ConnectionType.Supply, RouteType.Supply));
                solution.AddRoute(ToRoute(radiatorRoute.ReturnRoute, ConnectionType.Return, RouteType.Return));
            }

            var result = new MADResult(true);
            result.MetaData.DesignDomain = parameter.Options.DesignDomain;
            result.Solutions.Add(solution);
            // The solution is added before this call so the extension service can see its routes.
            // The boolean outcome is ignored. The cast gives null for any IMADParameter that is
            // not a MADParameter.
            _routeExtensions.TryAddRouteExtensions(result, parameter as MADParameter);
            return result;
        }
        catch (Exception exception)
        {
            // Exceptions from conversion, routing or route extension all end here, with the
            // exception kept for logging.
            return GetFailedResult("E_ADAPT_ROUTING_FAILED", "Routing with the generation 1 engine failed.", exception);
        }
    }

    /// <summary>
    /// Only X and Y of each legacy point are kept, so Z is dropped. A null point list throws, and
    /// Solve's catch turns that into a routing-failed result.
    /// </summary>
    private static Route ToRoute(List<Point3D> points, ConnectionType connectionType, RouteType routeType) =>
        new Route(connectionType)
        {
            RouteType = routeType,
            Segments = points.ConvertAll(p => new SolutionPoint(new Point2D(p.X, p.Y))).ToMADRouteSegments()
        };

    private IMADResult GetFailedResult(string code, string message, Exception exception)
    {
        // The logger is optional. Without one, the failure is only returned, not logged.
        _logger?.LogException(ErrorLevel.ERROR, code, message, exception);
        // DeveloperMessage holds the full exception text, or null when the failure had no
        // exception.
        return new MADResult(true)
        {
            Error = new Error { ErrorCode = code, FriendlyMessage = message, DeveloperMessage = exception?.ToString() }
        };
    }
}

/*
 * Sets up and reads parameter options for the routing engine. It fills underfloor heating
 * defaults, reports ML and route-length settings into solution metadata, and derives the engine
 * major version and feature version key that select which adapter gets loaded.
 */
using BelviLix.AutoDesign.Engine.Adapter.Module;
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Data.Parameter;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;
using System.Linq;

namespace BelviLix.AutoDesign.Engine.Adapter.Extensions
{
  public static class MADParameterExtensions
  {
    /// <summary>
    /// Replaces any existing Options with fresh ones, so earlier option values are lost. Returns
    /// the same instance so calls can be chained.
    /// </summary>
    public static MADParameter SetDefaultUFHValues(this MADParameter param)
    {
      param.Options = new Options();
      param.Options.RouteOptions = new RouteOptions();
      param.Options.DesignDomain = DesignDomain.UnderfloorHeating;
      param.Options.RouteOptions.SegmentSpacing = 300;
      param.Options.RouteOptions.DenserPatternSegmentSpacing = 150;

      return param;
    }

    public static void FillSolutionMetaData(this IMADParameter parameter, RoutingSolutionMetaData meta)
    {
      meta.MLEnabled = parameter.IsMLEnabled();
      // Falls back to 0.0 when Options, RouteOptions or MaxRouteLength is null.
      meta.PreferredMaxRouteLength = parameter.Options?.RouteOptions?.MaxRouteLength ?? 0.0;
    }

    public static string GetEnvironmentId(this IMADParameter param)
    {
      // With exactly one room the room's Id is used; with zero or several rooms the parameter's
      // own Id is used.
      return param.Space.Rooms.Count() == 1 ? param.Space.Rooms.First().Id : param.Id;
    }

    public static bool IsMLEnabled(this IMADParameter param)
    {
      // A null parameter or null Options gives the default. Options that do not implement
      // IMLOptions make the explicit cast throw.
      return ((IMLOptions)param?.Options)?.MLEnabled ?? DefaultValues.MLEnabled;
    }

    public static int GetEngineMajorVersion(this IOptions options)
    {
      // Versions below 2, or no version at all, use the default major. For example, 1.4 gives the
      // default, while 3.0 gives 3.
      if (options.RoutingVersion == null || options.RoutingVersion.Major < 2)
        return DefaultValues.EngineMajor;

      return options.RoutingVersion.Major;
    }

    public static string GetFeatureVersionKey(this IOptions options)
    {
      return AdapterLoader.GetFeatureVersionKey(GetEngineMajorVersion(options), options.DesignDomain.ToDomainFeature().ToString());
    }
  }
}

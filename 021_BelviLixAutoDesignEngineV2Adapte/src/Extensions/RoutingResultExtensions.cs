using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Engine.Adapter.Extensions;
using BelviLix.AutoDesign.Engine.Interfaces.Models.Result;
using BelviLix.AutoDesign.Engine.V2.Adapter.Factories;
using BelviLix.AutoDesign.Engine.V2.Adapter.Interfaces.Factories;
using BelviLix.AutoDesign.Engine.V2.Adapter.Module;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces;

namespace BelviLix.AutoDesign.Engine.V2.Adapter.Extensions
{
    public static class RoutingResultExtensions
    {
        /// <summary>
        /// One routing solution per engine result, in the engine's order. The pipe of a result runs
        /// from the entry through the space and back, so its first half (by length) is the supply
        /// route and the rest the return route; both share the turning point.
        /// </summary>
        public static IMADResult ToMADResult(this List<IRoutingResult> results, IMADParameter parameter)
        {
            var madResult = new MADResult(true) { Id = parameter?.Id };
            if (parameter?.Options != null)
            {
                madResult.MetaData.DesignDomain = parameter.Options.DesignDomain;
            }

            // The V1 adapter converts its results here too; this adapter's container is not installed there.
            var metaDataFactory = ModuleStatics.Container?.Resolve<IRoutingSolutionMetaDataFactory>() ?? new RoutingSolutionMetaDataFactory();
            foreach (var result in results ?? new List<IRoutingResult>())
            {
                if (result?.Path == null || result.Path.Count < 2)
                {
                    continue;
                }

                var solution = new RoutingSolution();
                var meta = metaDataFactory?.Create<RoutingSolutionMetaData>(result.Meta);
                if (meta != null)
                {
                    parameter?.FillSolutionMetaData(meta);
                    solution.MetaData = meta;
                }

                int turningIdx = GetHalfLengthIndex(result.Path);
                solution.AddRoute(ToRoute(result.Path.Take(turningIdx + 1).ToList(), ConnectionType.Supply));
                solution.AddRoute(ToRoute(result.Path.Skip(turningIdx).ToList(), ConnectionType.Return));
                madResult.Solutions.Add(solution);
            }

            return madResult;
        }

        private static Route ToRoute(List<IVector3<double>> points, ConnectionType connectionType)
        {
            var route = new Route(connectionType) { RouteType = RouteType.Main };
            route.Segments.AddRange(points.ToMADRouteSegments());
            return route;
        }

        /// <summary>
        /// Index of the first point at or beyond half of the path's length (never the first or the
        /// last point).
        /// </summary>
        private static int GetHalfLengthIndex(List<IVector3<double>> path)
        {
            var lengths = new double[path.Count];
            for (int i = 1; i < path.Count; i++)
            {
                double dx = path[i].X - path[i - 1].X;
                double dy = path[i].Y - path[i - 1].Y;
                double dz = path[i].Z - path[i - 1].Z;
                lengths[i] = lengths[i - 1] + System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
            }

            double half = lengths[path.Count - 1] / 2;
            int idx = 1;
            while (idx < path.Count - 2 && lengths[idx] < half)
            {
                idx++;
            }
            return idx;
        }
    }
}

// Stand-in for the legacy radiator-connection router RadiatorConnections.BL (not in the repo): a plain router and its installer.
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using MathNet.Spatial.Euclidean;
using RadiatorConnections.BL.Interfaces;
using RadiatorConnections.BL.Models;
using RadiatorConnections.BL.Models.Parameters;
using RadiatorConnections.BL.Models.Results;
using RadiatorConnections.BL.Models.Internal.Results;

namespace RadiatorConnections.BL.Interfaces
{
    public interface IRadiatorConnectionsRoutingService
    {
        RadiatorConnectionsRouteResults Route(RadiatorConnectionsParameters parameters);
    }
}

namespace RadiatorConnections.BL.Services
{
    /// <summary>
    /// Plain stand-in router (the real one searches a cost grid): the main supply route runs from the start point at the
    /// preferred height to a tap point one grid length out from each radiator's supply connection, in the fixed order first and then
    /// nearest first, with axis-parallel legs (x, then y); the main return route runs the same way back, shifted by the
    /// supply-return distance in x and y. Each radiator gets a supply pipe from its tap and a return pipe (out one grid
    /// length, then axis-parallel) to the return main. Obstacles, rooms and cost factors are not looked at.
    /// </summary>
    public class RadiatorConnectionsRoutingService : IRadiatorConnectionsRoutingService
    {
        public RadiatorConnectionsRouteResults Route(RadiatorConnectionsParameters parameters)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            var options = parameters.Options;
            var radiators = parameters.Radiators?.ToList() ?? new List<Radiator>();
            var result = new RadiatorConnectionsRouteResult { RouteFound = radiators.Count > 0 && options?.StartPoint != null };
            if (result.RouteFound)
            {
                double z = options.PreferredHeightMm;
                double d = options.DistanceBetweenSupplyAndReturnPipesMm;
                var order = Order(radiators, options);
                var supply = new List<Point3D> { new Point3D(options.StartPoint.X, options.StartPoint.Y, z) };
                foreach (var radiator in order)
                {
                    var tapPoint = radiator.SupplyConnection.Position + radiator.SupplyConnection.Direction.ScaleBy(options.GridLength);
                    var tap = new Point3D(tapPoint.X, tapPoint.Y, z);
                    AddLeg(supply, tap);
                    if (options.RouteRadiatorConnections)
                    {
                        result.RadiatorRoutes.Add(new SingleRadiatorConnectionRouteResult
                        {
                            RadiatorReference = radiator.Id.ToString(),
                            SupplyRoute = new List<Point3D> { tap, radiator.SupplyConnection.Position },
                            ReturnRoute = ReturnPipe(radiator, new Point3D(tap.X + d, tap.Y + d, z), options.GridLength, z),
                        });
                    }
                }
                var returnRoute = supply.Select(p => new Point3D(p.X + d, p.Y + d, z)).Reverse().ToList();
                result.MainRoute = new MainRouteResult { SupplyRoute = supply, ReturnRoute = returnRoute };
                result.MainRouteOrder = result.MainRoute;
            }
            return new RadiatorConnectionsRouteResults { ActiveResult = result, RoutingTimeMs = watch.ElapsedMilliseconds };
        }

        private static List<Radiator> Order(List<Radiator> radiators, RadiatorConnectionOptions options)
        {
            var fixedOrder = (options.FixedRadiatorOrdering ?? new List<Guid>())
                .Select(id => radiators.FirstOrDefault(r => r.Id == id)).Where(r => r != null).ToList();
            var rest = radiators.Except(fixedOrder).ToList();
            var current = fixedOrder.LastOrDefault()?.CenterPosition ?? options.StartPoint;
            while (rest.Count > 0)
            {
                var next = rest.OrderBy(r => r.CenterPosition.DistanceTo(current)).First();
                fixedOrder.Add(next);
                rest.Remove(next);
                current = next.CenterPosition;
            }
            return fixedOrder;
        }

        private static List<Point3D> ReturnPipe(Radiator radiator, Point3D returnTap, double gridLength, double z)
        {
            var outPoint = radiator.ReturnConnection.Position + radiator.ReturnConnection.Direction.ScaleBy(gridLength);
            var pipe = new List<Point3D> { radiator.ReturnConnection.Position, new Point3D(outPoint.X, outPoint.Y, z) };
            AddLeg(pipe, returnTap);
            return pipe;
        }

        private static void AddLeg(List<Point3D> route, Point3D target)
        {
            var last = route[route.Count - 1];
            if (last.X != target.X && last.Y != target.Y)
            {
                route.Add(new Point3D(target.X, last.Y, last.Z));
            }
            if (!last.Equals(target))
            {
                route.Add(target);
            }
        }
    }
}

namespace RadiatorConnections.BL.Installers
{
    /// <summary>Installs the router's services (RadiatorConnections.BL.Services) by their interfaces.</summary>
    public class ModuleInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(Classes.FromAssembly(typeof(ModuleInstaller).Assembly)
                .Where(c => c.Namespace == "RadiatorConnections.BL.Services")
                .WithServiceDefaultInterfaces()
                .LifestyleTransient());
        }
    }
}

/*
 * Wires the radiator-connections logic and UI into a Windsor container and builds viewer
 * parameters from a JSON request file. It then hand-builds a routing result in which each
 * radiator's supply pipe drops from y 3700, the main supply's last leg, and its return pipe rises
 * to y 3760, the main return's first leg. The view model is driven twice: with parameters first
 * for the route view, then with the result first for the heatmap view. Each of its model groups is
 * counted through reflection helpers that read properties by name.
 */
using System.Collections;
using System.Runtime.Loader;
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Utils;
using Castle.Windsor;
using MathNet.Spatial.Euclidean;
using RadiatorConnections.BL.Enums;
using RadiatorConnections.BL.Models.Internal.Parameters;
using RadiatorConnections.BL.Models.Internal.Results;
using RadiatorConnections.BL.Models.Parameters;
using RadiatorConnections.BL.Models.Results;
using RadiatorConnections.UI.ViewModels;
using SyveRia;
using SyveRia.Adapter.Extensions.Data.Parameter;
using SyveRia.Adapter.Extensions.MAD;

namespace AutoDesign.Legacy.Tests;

/// <summary>
/// The 3D view model of 026 turns a made-up routing result into its model items, through its model
/// builder and the HelixToolkit stand-in, down to WPF Media3D models (the stand-in's: WPF does not run here). The
/// models are read by reflection, as this project compiles without WPF.
/// </summary>
public class ViewerTests
{
    /// <summary>
    /// A static constructor runs once, before the first instance of the class is created, so the
    /// switch and the resolver are in place before the view model first needs System.Drawing.
    /// </summary>
    static ViewerTests()
    {
        // Off Windows: System.Drawing from unix/ (the desktop framework, which holds it, does not run here).
        if (!OperatingSystem.IsWindows())
        {
            AppContext.SetSwitch("System.Drawing.EnableUnixSupport", true);
            // The Resolving event fires only after default probing fails; the handler answers only
            // for System.Drawing.Common and returns null for every other name, so other failed
            // loads still fail.
            AssemblyLoadContext.Default.Resolving += (context, name) => name.Name == "System.Drawing.Common"
                ? context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "unix", "System.Drawing.Common.dll"))
                : null;
        }
    }

    /// <summary>
    /// GetProperty returns null for a misnamed property, and the call to GetValue then throws
    /// NullReferenceException rather than failing an assertion.
    /// </summary>
    private static object Prop(object o, string name) => o.GetType().GetProperty(name)!.GetValue(o)!;
    /// <summary>
    /// Children is read as a plain IEnumerable, so the test needs no compile-time reference to the
    /// Media3D collection type.
    /// </summary>
    private static List<object> Children(object group) => ((IEnumerable)Prop(group, "Children")).Cast<object>().ToList();
    /// <summary>
    /// Counts the vertices of a geometry model's mesh, which shows that the model actually carries
    /// geometry.
    /// </summary>
    private static int Positions(object geometryModel) => ((IEnumerable)Prop(Prop(geometryModel, "Geometry"), "Positions")).Cast<object>().Count();

    /// <summary>
    /// Maps the request's MADParameter onto the legacy parameters: the space with its route
    /// preferences, one legacy radiator per terminal, and the radiator options.
    /// </summary>
    private static RadiatorConnectionsRouteViewerParameters ViewerParameters()
    {
        var parameter = SerializationUtils.DeserializeFromJSONUsingDataContracts<MADParameter>(
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Requests", "two-rooms-radiators.json")));
        return new RadiatorConnectionsRouteViewerParameters
        {
            Presentation = MainRadiatorRoutePresentation.MainRadiator,
            Parameters = new RadiatorConnectionsParameters
            {
                Space = parameter.Space.ToLegacy(parameter.Options.RoutePreferences),
                Radiators = parameter.Space.Terminals.Select(t => t.ToLegacyRadiator()).ToList(),
                Options = parameter.Options.ToLegacyRadiator(),
            },
        };
    }

    [Fact]
    public void ViewModelBuildsModelItemsOfMadeUpResult()
    {
        // The container is set on the static SyveRiaModule.Container, so service lookups made
        // inside the view model resolve through these three installers.
        var container = new WindsorContainer();
        container.Install(new SyveRia.Utils.ModuleInsteller(false),
                          new RadiatorConnections.BL.Installers.ModuleInstaller(),
                          new RadiatorConnections.UI.Installers.Installer());
        SyveRiaModule.Container = container;
        var parameters = ViewerParameters();
        var radiators = parameters.Parameters.Radiators.ToList();
        var results = new RadiatorConnectionsRouteResults
        {
            RoutingTimeMs = 12,
            ActiveResult = new RadiatorConnectionsRouteResult
            {
                RouteFound = true,
                MainRoute = new MainRouteResult
                {
                    SupplyRoute = new List<Point3D> { new(500, 300, 50), new(600, 300, 50), new(600, 3700, 50), new(6100, 3700, 50) },
                    ReturnRoute = new List<Point3D> { new(6160, 3760, 50), new(660, 3760, 50), new(660, 360, 50) },
                },
                RadiatorRoutes = radiators.Select(r => new SingleRadiatorConnectionRouteResult
                {
                    RadiatorReference = r.Id.ToString(),
                    SupplyRoute = new List<Point3D> { new(r.SupplyConnection.Position.X, 3700, 50), r.SupplyConnection.Position },
                    ReturnRoute = new List<Point3D> { r.ReturnConnection.Position, new(r.ReturnConnection.Position.X, 3760, 50) },
                }).ToList(),
            },
        };
        // zooms counts the calls to the zoom callback; one ConstructModels call is expected to
        // zoom exactly once.
        int zooms = 0;
        var viewModel = new Helix3DViewModel(new SharedValuesViewModel(), () => zooms++);

        viewModel.ConstructModels(parameters, results);

        Assert.Equal(1, zooms);
        Assert.Equal(2, Children(Prop(viewModel, "SpaceModel")).Count);             // a label per room
        Assert.Equal(2, Children(Prop(viewModel, "ObstacleModel")).Count);          // the wall and its label
        Assert.Equal(2 * 3 + 2, Children(Prop(viewModel, "TerminalModel")).Count);  // box + 2 connection cubes, label per radiator
        Assert.Equal(3, Children(Prop(viewModel, "ViewUtilsModel")).Count);         // background, grid, ruler
        var main = Children(Prop(viewModel, "MainRouteModel"));
        // The supply has 4 points, giving 3 pipes and 2 inner bends; the return has 3 points,
        // giving 2 pipes and 1 bend: 5 + 3 = 8 children.
        Assert.Equal((3 + 2) + (2 + 1), main.Count);                                  // pipes + bend spheres, supply and return
        Assert.All(main, m => Assert.True(Positions(m) > 0));
        Assert.Equal(2 * 2, Children(Prop(viewModel, "RouteModel")).Count);           // a supply and a return pipe per radiator
        Assert.Empty(Children(Prop(viewModel, "GuideLinesModel")));

        // Setting the guide line alone rebuilds the guide-line group, which goes from empty to one
        // child.
        viewModel.MainRouteGuideLine = new List<Point2D> { new(0, 2000), new(8000, 2000) };
        Assert.Single(Children(Prop(viewModel, "GuideLinesModel")));
        Assert.Equal(100d, viewModel.Shared.GridLength);
        Assert.True(viewModel.PointIsInsideArea(new Point2D(4000, 2000)));
        Assert.False(viewModel.AddRadiatorNearPointToOrdering(new Point2D(6500, 3800)));
        Assert.Equal("rad-2", viewModel.Shared.RadiatorOrderDescription);

        // The result view with the cost heatmap: the routing grid of the space (12000 x 6000 at 100) again, as an image.
        viewModel.Shared.ShowHeatmap = true;
        // With the arguments in this order, the result-view overload is chosen; it fills the
        // shared found text, notifications and cell costs.
        viewModel.ConstructModels(results, parameters);

        Assert.Empty(viewModel.Shared.Notifications);
        Assert.Equal("OK", viewModel.Shared.FoundText);
        Assert.True(viewModel.Shared.ShowCellCost);
        // 12000 / 100 = 120 cells by 6000 / 100 = 60 cells, matching the grid length of 100
        // asserted earlier.
        Assert.Equal((120, 60), (viewModel.Shared.CellCostValues.GetLength(0), viewModel.Shared.CellCostValues.GetLength(1)));
        Assert.True(Positions(Prop(viewModel, "HeatmapModel")) > 0);
    }
}

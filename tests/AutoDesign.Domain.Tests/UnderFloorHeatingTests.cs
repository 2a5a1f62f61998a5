using BelviLix.AutoDesign.AppInterfaces.Enums;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.Domain.UFH;
using BelviLix.AutoDesign.Engine.Common.Models.MPC;
using BelviLix.AutoDesign.Engine.Interact.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Shared.Interfaces;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Data.Parameter;
using BelviLix.AutoDesign.Models.Enums;
using Xunit;
using Environment = BelviLix.AutoDesign.Domain.UFH.Environment;

namespace AutoDesign.Domain.Tests;

/// <summary>
/// Drives the underfloor-heating extension as Engine V2 does: load it through its manifest, hand
/// it the routing parameter, take its tasks and apply controls through its action mediators.
/// </summary>
public class UnderFloorHeatingTests
{
    // Rooms of 4.2 m x 3.3 m (millimetres); the entry point is on the left wall at y = 600.
    private const double Width = 4200, Depth = 3300;

    private static (UnderFloorHeatingDomainExtension extension, Environment environment) Initialize(RouteConfigurationType pattern, int coldWalls = 0)
    {
        var extension = new UnderFloorHeatingDomainExtension();
        extension.InitializeParameter(RoomFixture.OneRoom(pattern, coldWalls, Width, Depth));
        var environment = (Environment)((IDomainExtensionMPC)extension).Simulator.EnvironmentMediator.CurrentEnvironment;
        return (extension, environment);
    }

    /// <summary>
    /// Runs a task the way the engine's solver does: set the goal, then apply one control of the
    /// task's definition (all values 0, the middle of the range) through a fresh action mediator.
    /// </summary>
    private static IEnvironmentControlCost RunTask(IDomainExtensionMPC extension, Environment environment, ITask task, float value = 0)
    {
        extension.Simulator.SetCurrentTaskGoal(task.Goal);
        extension.Simulator.CurrentMethod = task.FeatureString;
        var definition = task.SearchMethod.ControlDefinition;
        var mediator = extension.ActionMediatorFactory.CreateForEnvironment(environment, definition);
        var values = Enumerable.Repeat(value, definition.ControlDimension).ToArray();
        return mediator.ApplyControl(new EnvironmentControl(definition, new List<float[]> { values }));
    }

    [Fact]
    public void PlugIn_IsFoundThroughItsManifest_AndCreatedAsAnEngineDomainExtension()
    {
        CommonSetup.EnsureInitialized();
        var services = DIContainer.Instance.Resolve<IAppServices>();

        var reference = Assert.Single(new DomainExtensionsService(services).References);
        Assert.Equal("UnderfloorHeating/V2", reference.FeatureKey);

        var type = new DomainExtensionsLoadingService(services).LoadDomainFeatureExtensionType(reference, DomainFeature.UnderfloorHeating);
        var extension = Activator.CreateInstance(type);

        Assert.IsAssignableFrom<IEngineDomainExtension>(extension);
        var mpc = Assert.IsAssignableFrom<IDomainExtensionMPC>(extension);
        Assert.NotNull(mpc.Simulator.EnvironmentMediator);
    }

    [Fact]
    public void InitializeParameter_BuildsTheRoomEnvironment_AndGetTasksGivesTheTasksOfItsColdWall()
    {
        var (extension, environment) = Initialize(RouteConfigurationType.RowPattern, coldWalls: 1);

        Assert.Equal("room-1", environment.Id);
        Assert.True(environment.IsEnvironmentValid);
        Assert.Single(environment.GetRoom().ColdWallList);
        Assert.Equal("RowPattern", extension.GetPatternType());

        var tasks = extension.GetTasks();

        // One cold wall: both row directions, each sampling a block for the room and a denser one
        // for the cold area along the wall.
        Assert.Equal(new[] { "RowUD", "RowLR" }, tasks.Select(t => t.Goal));
        Assert.Equal(new[] { 0, 1 }, tasks.Select(t => t.GoalGroupID));
        Assert.All(tasks, t =>
        {
            Assert.Equal($"UFH / {t.Goal} / SampleTwoSimulationBlockOneColdWall", t.FeatureString);
            Assert.Equal(32, t.SearchMethod.ControlDefinition.TrajectoryCount);
            Assert.Equal(6, t.SearchMethod.ControlDefinition.ControlDimension);
            Assert.Equal(environment.StateDimension * 2, t.SearchMethod.EnvironmentOptions.StateDimension);
            Assert.True(t.SearchMethod.RoutingObjectiveService.IsEnabled);
        });
    }

    [Fact]
    public void GetTasks_FollowsTheColdWallsAndTheRouteConfiguration()
    {
        (string goal, string action, int trajectories) First(RouteConfigurationType pattern, int coldWalls)
        {
            var task = Initialize(pattern, coldWalls).extension.GetTasks()[0];
            return (task.Goal, task.FeatureString.Split(" / ")[2], task.SearchMethod.ControlDefinition.TrajectoryCount);
        }

        Assert.Equal(("RowUD", "SampleOneSimulationBlock", 16), First(RouteConfigurationType.RowPattern, 0));
        Assert.Equal(("LRowUD", "SampleTwoSimulationBlockTwoColdWalls", 128), First(RouteConfigurationType.RowPattern, 2));
        Assert.Equal(("SpiralCW", "SampleSimulationBlockSpiral", 1), First(RouteConfigurationType.AutoSpiral, 2));

        // Continuous optimization hands the engine a disabled stop rule.
        var (extension, _) = Initialize(RouteConfigurationType.RowPattern);
        extension.ContinuousOptimization = true;
        Assert.All(extension.GetTasks(), t => Assert.False(t.SearchMethod.RoutingObjectiveService.IsEnabled));

        // Without an environment there is nothing to route.
        Assert.Empty(new UnderFloorHeatingDomainExtension().GetTasks());
    }

    [Theory]
    [InlineData(RouteConfigurationType.RowPattern, 1, "RowUD", "AreaFillStrict")]
    [InlineData(RouteConfigurationType.RowPattern, 2, "LRowUD", "ColdAreaFill")]
    [InlineData(RouteConfigurationType.AutoSpiral, 0, "SpiralCW", "ColdAreaFill")]
    public void ApplyingATaskControl_RoutesAPipeInsideTheRoom_AndScoresIt(RouteConfigurationType pattern, int coldWalls, string goal, string costTerm)
    {
        var (extension, environment) = Initialize(pattern, coldWalls);
        var task = extension.GetTasks()[0];
        Assert.Equal(goal, task.Goal);

        var cost = RunTask(extension, environment, task);

        var route = environment.FinalRoute;
        Assert.True(route.Count > 10, $"{task.Goal}: {route.Count} route points");
        // The pipe runs inside the room; only its two ends leave through the wall at the entry point.
        Assert.All(route.Skip(1).SkipLast(1), p => Assert.True(p.X > 0 && p.X < Width && p.Y > 0 && p.Y < Depth, $"{p.X},{p.Y}"));
        Assert.All(new[] { route[0], route[^1] }, p => Assert.True(Math.Abs(p.X) < 101 && Math.Abs(p.Y - 600) < 151, $"{p.X},{p.Y}"));

        // The environment keeps what was applied and what it cost, as the engine reads it back.
        Assert.Same(cost, environment.CurrentControlCost);
        Assert.Equal(1, environment.CurrentControl.Steps);
        Assert.Contains(cost.GetLastStateCost().CostComponents, c => c.Name == costTerm && c.CostValue > 0);
        Assert.Equal(cost.GetLastStateCost().CostComponents.Sum(c => c.CostValue), cost.TotalCost, 1);
    }

    [Fact]
    public void ResultFilterAndComparer_JudgeTheRecordedResults()
    {
        IMPCSolverResult Record(RouteConfigurationType pattern, int coldWalls)
        {
            var (extension, environment) = Initialize(pattern, coldWalls);
            var task = extension.GetTasks()[0];
            RunTask(extension, environment, task);
            var mediator = ((IDomainExtensionMPC)extension).Simulator.EnvironmentMediator;
            mediator.AddHistoryForCurrent(task.FeatureString);
            return Assert.Single(mediator.GetCurrentEnvironmentHistory());
        }

        var lRow = Record(RouteConfigurationType.RowPattern, 2);
        var lRowAgain = Record(RouteConfigurationType.RowPattern, 2);
        var row = Record(RouteConfigurationType.RowPattern, 1);
        var spiral = Record(RouteConfigurationType.AutoSpiral, 0);
        IDomainExtensionMPC extension = new UnderFloorHeatingDomainExtension();

        Assert.Equal("LRowUD", lRow.Goal);
        Assert.True(lRow.RoutePoints.Count > 10);

        // Normalised cost (cost / weight) over a threshold drops a result: the L-row fills the room
        // (AreaFillStrict 0.197 <= 0.2), the row leaves too much unfilled (0.356), the spiral misses
        // its cold-area fill (0.5 > 0.3).
        Assert.True(extension.ResultFilter.AllowResult(lRow));
        Assert.False(extension.ResultFilter.AllowResult(row));
        Assert.False(extension.ResultFilter.AllowResult(spiral));

        Assert.True(extension.ResultComparer.Equals(lRow, lRowAgain));
        Assert.False(extension.ResultComparer.Equals(lRow, row));
        Assert.Equal(5, extension.ResultComparer.KeepCapacity);
    }

    [Fact]
    public void StoredSamples_ReverseIntoTheControlThatGivesTheSameRoute()
    {
        // The engine keeps the best samples of a room and replays them through the reverse sampler.
        var (extension, environment) = Initialize(RouteConfigurationType.RowPattern, coldWalls: 2);
        var task = extension.GetTasks()[0];
        RunTask(extension, environment, task, 0.5f);
        var route = environment.FinalRoute.ToList();

        var definition = task.SearchMethod.ControlDefinition;
        var values = extension.SamplerFactory.CreateReverseSampler(definition).GetControlValues(environment.CurrentSamples);
        var replay = extension.ActionMediatorFactory.CreateForEnvironment(environment, definition)
            .ApplyControl(new EnvironmentControl(definition, values));

        Assert.Equal(definition.ControlDimension, Assert.Single(values).Length);
        Assert.Equal(route.Select(p => (p.X, p.Y)), environment.FinalRoute.Select(p => (p.X, p.Y)));
        Assert.Same(replay, environment.CurrentControlCost);
    }

    [Fact]
    public void Feature_DescribesTheRoomShapeForTheEngineClassifier()
    {
        var (_, square) = Initialize(RouteConfigurationType.RowPattern);
        var (_, withColdWall) = Initialize(RouteConfigurationType.RowPattern, coldWalls: 1);

        var feature = square.GetFeature();

        // A fixed-length vector, whatever the room holds; the cold wall changes it.
        Assert.Equal(feature.Length, withColdWall.GetFeature().Length);
        Assert.Contains(feature, f => f != 0);
        Assert.NotEqual(feature, withColdWall.GetFeature());

        // A nearly straight vertex on the outline is merged into its edge: the cold-wall marks (negative lengths) of
        // the shape part stay on the edges they mark in the plain room.
        var withVertex = RoomFixture.OneRoom(RouteConfigurationType.RowPattern, 2, Width, Depth);
        ((ExtrusionGeometryData)withVertex.Space.Rooms[0].Geometry.Data).Outline.Vertices.Insert(2, new Vector2(Width + 100, Depth / 2));
        var extension = new UnderFloorHeatingDomainExtension();
        extension.InitializeParameter(withVertex);
        var (_, twoColdWalls) = Initialize(RouteConfigurationType.RowPattern, coldWalls: 2);
        Assert.Equal(twoColdWalls.GetFeature().Take(100).Select(f => f < 0),
            ((Environment)((IDomainExtensionMPC)extension).Simulator.EnvironmentMediator.CurrentEnvironment).GetFeature().Take(100).Select(f => f < 0));
    }

    [Fact]
    public void DisplayObjectInfoService_DescribesTheRoomAndItsRoute()
    {
        var (extension, environment) = Initialize(RouteConfigurationType.RowPattern);
        RunTask(extension, environment, extension.GetTasks()[0]);

        var shapes = extension.GetDisplayObjectInfoService().EnvironmentDisplayObjectInfos(environment, true);

        var room = environment.GetRoom();
        Assert.Contains(shapes, s => s.ObjectID == room.ObjectID && s.Shape == ShapeType.Polygon);
        // The pipe is drawn as lines through the route points.
        Assert.Contains(shapes, s => s.Shape == ShapeType.Lines && s.Points.Count == environment.FinalUFHRoute.Count);
        // Every polygon is closed.
        Assert.All(shapes.Where(s => s.Shape == ShapeType.Polygon && !s.IsCircle), s => Assert.Equal(s.Points[0].X, s.Points[^1].X));
    }
}

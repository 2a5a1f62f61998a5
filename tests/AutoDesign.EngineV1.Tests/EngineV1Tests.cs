using System.Reflection;
using System.Runtime.Loader;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Models;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.Engine.Adapter.Interfaces.Services;
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Utils;
using Castle.Windsor;
using Xunit;
using Xunit.Abstractions;

namespace AutoDesign.EngineV1.Tests;

/// <summary>
/// A one-room underfloor-heating request with RoutingVersion 1.0 through 003's AutoDesignService.Solve, which
/// loads the V1 adapter (019) and engine (006) from Engine.V1/ and drives the one built UFH domain (052) through the
/// V1 contracts; then the developer viewer's EnvironmentDataProvider gives the features of that run's environments.
/// </summary>
public class EngineV1Tests
{
    private const double Width = 8000, Depth = 6000;
    private readonly ITestOutputHelper _output;

    public EngineV1Tests(ITestOutputHelper output)
    {
        _output = output;
    }

    [Fact]
    public void Solve_OneRoomRequestWithRoutingVersion1_RoutesThroughEngineV1AndTheViewerReadsItsEnvironments()
    {
        var host = new ApplicationInfo(AppType.UnitTest, "AutoDesign.EngineV1.Tests", new Version(1, 0, 0));
        RuntimeService.Initialize(host, host, host, null);
        var container = new WindsorContainer();
        container.Install(new BelviLix.AutoDesign.Common.Module.Installer(),
                          new BelviLix.AutoDesign.Engine.Adapter.Module.Installer());
        var parameter = SerializationUtils.DeserializeFromJSONUsingDataContracts<MADParameter>(
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Requests", "one-room-ufh-v1.json")));

        var result = container.Resolve<IAutoDesignService>().Solve(parameter);

        Assert.True(result.Error == null, $"{result.Error?.ErrorCode}: {result.Error?.DeveloperMessage}");
        // The V1 adapter was loaded into its own load context, from Engine.V1/.
        var v1Context = AssemblyLoadContext.All.Single(c => c.Name == "UnderfloorHeating/V1");
        var adapterAssembly = v1Context.Assemblies.Single(a => a.GetName().Name == "BelviLix.AutoDesign.Engine.V1.Adapter");
        Assert.Equal(Path.Combine(AppContext.BaseDirectory, "Engine.V1"), Path.GetDirectoryName(adapterAssembly.Location));
        var solution = Assert.IsType<RoutingSolution>(result.Solutions.First());
        var supply = Assert.Single(solution.Routes, r => r.ConnectionType == ConnectionType.Supply);
        var ret = Assert.Single(solution.Routes, r => r.ConnectionType == ConnectionType.Return);
        Assert.True(supply.Length + ret.Length > 2 * (Width + Depth), $"pipe length {supply.Length + ret.Length}");
        const double LeadIn = 150;
        foreach (var p in solution.Routes.SelectMany(r => r.Segments).SelectMany(s => new[] { s.Start.Position, s.End.Position }))
        {
            Assert.InRange(p.X, -LeadIn, Width + LeadIn);
            Assert.InRange(p.Y, -LeadIn, Depth + LeadIn);
        }
        Assert.False(string.IsNullOrEmpty(solution.MetaData?.Group));
        foreach (var s in result.Solutions.OfType<RoutingSolution>())
        {
            _output.WriteLine($"solution {s.MetaData?.Group}: score {s.MetaData?.Score:0.00}, pipe {s.Routes.Sum(r => r.Length):0} mm, {s.Routes.Sum(r => r.Segments.Count)} segments");
        }

        // The run's domain extension, as the V1 adapter's integration service holds it; its types are those of the
        // V1 load context, so the viewer's provider is made and called there.
        var adapterContainer = (IWindsorContainer)adapterAssembly.GetType("BelviLix.AutoDesign.Engine.V1.Adapter.Module.ModuleStatics")
            .GetProperty("Container", BindingFlags.Public | BindingFlags.Static).GetValue(null);
        var extension = adapterContainer.Resolve<IDomainExtensionsIntegrationService>().GetDomainServiceProvider(parameter.Options).DomainExtension;
        var simulator = extension.GetType().GetProperty("Simulator").GetValue(extension);
        var provider = Activator.CreateInstance(adapterAssembly.GetType("BelviLix.AutoDesign.Viewer.UI.Developer.Services.EnvironmentDataProvider"), simulator);
        var mediator = CallInterface(simulator, "ISimulator", "get_EnvironmentMediator");
        var environments = ((System.Collections.IEnumerable)CallInterface(mediator, "IEnvironmentMediator", "GetListOfEnvironments")).Cast<object>().ToList();
        var room = Assert.Single(environments);
        string envId = (string)CallInterface(room, "IEnvironment", "get_Id");
        var features = (float[])provider.GetType().GetMethod("GetFeaturesData").Invoke(provider, new object[] { envId });
        Assert.NotEmpty(features);
        // The V1 engine registered "<environment>_<task feature>" as an additional id of the environment for the task of
        // the result's goal; the provider finds the environment by it.
        var task = ((System.Collections.IEnumerable)CallInterface(extension, "IDomainExtensionMPC", "GetTasks")).Cast<object>()
            .First(t => (string)CallInterface(t, "ITask", "get_Goal") == solution.MetaData.Group);
        string taskEnvId = envId + "_" + (string)CallInterface(task, "ITask", "get_FeatureString");
        Assert.Equal(features, (float[])provider.GetType().GetMethod("GetFeaturesData").Invoke(provider, new object[] { taskEnvId }));
    }

    private static object CallInterface(object target, string interfaceName, string method, params object[] args)
    {
        var type = target.GetType().GetInterfaces().First(i => i.Name == interfaceName);
        return type.GetMethod(method).Invoke(target, args);
    }
}

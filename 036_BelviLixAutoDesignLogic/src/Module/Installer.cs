/*
 * Registers the logic module's components in the Windsor container, then fills the shared resource
 * service with the module's error and log texts. The router is a singleton built by a factory
 * method, so the router factory runs only when the router is first resolved. At that point it
 * reads the other modules' services through a kernel view that gives null for absent components.
 * The texts are registered through the global container, not through the container passed in.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.Logic.Enums.Internal;
using BelviLix.AutoDesign.Logic.Extensions.Internal;
using BelviLix.AutoDesign.Logic.Factories.Internal;
using BelviLix.AutoDesign.Logic.Interfaces.Services;
using BelviLix.AutoDesign.Logic.Services;

namespace BelviLix.AutoDesign.Logic.Module;

/// <summary>
///  Windsor installer for the logic module: the generation 1 engine, the result factory and the router, which the router factory builds
///  from the services the other modules installed (Common, Engine.Adapter, Models.Preparations, Feedback), and the
///  module's texts.
/// </summary>
public class Installer : IWindsorInstaller
{
    public void Install(IWindsorContainer container, IConfigurationStore store)
    {
        // The generation 1 engine (SyveRia adapter) that the router factory resolves; no other module installs it.
        container.Install(new SyveRia.Adapter.Module.AdapterInstaller());
        // Every resolve of IAutomaticDesignRouter returns the one router built at the first
        // resolve. The result factory is shared the same way.
        container.Register(
            Component.For<MADResultFactory>().LifestyleSingleton(),
            Component.For<IAutomaticDesignRouter>()
                     .UsingFactoryMethod(kernel => new AutomaticDesignRouterFactory(new KernelDIContainer(kernel)).Create())
                     .LifestyleSingleton());

        InitializeModuleResources();
    }

    private static void InitializeModuleResources()
    {
        // IResourceService must already be resolvable from DIContainer.Instance when Install runs.
        // The container argument plays no part in this lookup.
        IResourceService rs = DIContainer.Instance.Resolve<IResourceService>();

        // Each code gets a function rather than a string, so the text is produced when the
        // resource service asks for it.
        rs.Register(ErrorCode.PARAMETER_MISSING, () => "Routing parameter is missing.");
        rs.Register(ErrorCode.PARAMETER_DESERIALIZATION_FAILED, () => "Routing parameter could not be read.");
        rs.Register(ErrorCode.PARAMETER_VALIDATION_FAILED, () => "Routing parameter validation failed.");
        rs.Register(ErrorCode.PARAMETER_INVALID, () => "Routing parameter is invalid.");
        rs.Register(ErrorCode.PARAMETER_PREPARATION_FAILED, () => "Routing parameter could not be prepared.");
        rs.Register(ErrorCode.OPERATION_FAILED, () => "Operation failed.");
        rs.Register(ErrorCode.RESULT_PREPARATION_FAILED, () => "Routing result could not be prepared.");
        rs.Register(ErrorCode.RESULT_VALIDATION_FAILED, () => "Routing result validation failed.");
        rs.Register(ErrorCode.VALIDATION_ERROR_UPDATE_FAILED, () => "Validation errors could not be set.");
        rs.Register(ErrorCode.RESULT_SERIALIZATION_FAILED, () => "Routing result could not be written.");
        // The router uses this code when it wraps an exception that is not an IMADException.
        rs.Register(ErrorCode.FATAL_ERROR_IN_API_LOGIC, () => "Routing logic failed unexpectedly.");
        // The router returns this code when the chosen engine is null or its Solve gives no
        // result.
        rs.Register(ErrorCode.ROUTING_FAILED, () => "Routing failed: no routing engine for the requested generation.");
        rs.Register(ErrorCode.LOCALIZATION_FAILED, () => "Localization failed.");
        // The router only logs feedback failures as warnings, so these codes never end a routing.
        rs.Register(ErrorCode.PARAMETER_FEEDBACK_FAILED, () => "Parameter feedback failed.");
        rs.Register(ErrorCode.RESULT_FEEDBACK_FAILED, () => "Result feedback failed.");
        rs.Register(ErrorCode.TELEMETRY_SEND_FAILED, () => "Telemetry sending failed.");

        // Message codes are the texts of the log lines the router writes before each step.
        rs.Register(MessageCode.INITIALIZING_MODULE, () => "Initializing the routing logic.");
        rs.Register(MessageCode.MAIN_LOGIC_ROUTING_REQUESTED_SERIALIZED, () => "Routing requested (JSON).");
        rs.Register(MessageCode.MAIN_LOGIC_ROUTING_REQUESTED, () => "Routing requested.");
        rs.Register(MessageCode.MAIN_LOGIC_PARAMETER_SERIALIZATION, () => "Writing routing parameter.");
        rs.Register(MessageCode.MAIN_LOGIC_PARAMETER_DESERIALIZATION, () => "Reading routing parameter.");
        rs.Register(MessageCode.MAIN_LOGIC_PARAMETER_FEEDBACK, () => "Parameter feedback.");
        rs.Register(MessageCode.MAIN_LOGIC_PARAMETER_VALIDATION, () => "Validating routing parameter.");
        rs.Register(MessageCode.MAIN_LOGIC_PARAMETER_PREPARATION, () => "Preparing routing parameter.");
        rs.Register(MessageCode.MAIN_LOGIC_ACTUAL_ROUTING, () => "Routing.");
        rs.Register(MessageCode.MAIN_LOGIC_RESULT_PREPARATION, () => "Preparing routing result.");
        rs.Register(MessageCode.MAIN_LOGIC_RESULT_VALIDATION, () => "Validating routing result.");
        rs.Register(MessageCode.MAIN_LOGIC_RESULT_FEEDBACK, () => "Result feedback.");
        rs.Register(MessageCode.MAIN_LOGIC_ERROR_RESULT, () => "Routing ended with an error result.");
        rs.Register(MessageCode.MAIN_LOGIC_ERROR_RESULT_FALLBACK, () => "Routing ended with a fallback error result.");
        rs.Register(MessageCode.MAIN_LOGIC_RESULT_SERIALIZATION, () => "Writing routing result.");
        rs.Register(MessageCode.TELEMETRY_SEND, () => "Sending telemetry.");
        // The router logs this with the generation number as an extra argument.
        rs.Register(MessageCode.MAIN_LOGIC_ENGINE_GENERATION, () => "Routing engine generation.");
    }
}

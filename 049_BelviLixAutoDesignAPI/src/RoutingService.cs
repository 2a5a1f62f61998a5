/*
 * Public entry point that passes each routing request on to the router registered in the shared
 * container, either as a string or as a typed parameter. The router is resolved again on every
 * call, so each request uses whatever registration the container holds at that moment.
 */
using BelviLix.AutoDesign.API.Internal.Extensions;
using BelviLix.AutoDesign.API.Internal.Factories;
using BelviLix.AutoDesign.API.Internal.Interfaces.Services;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.Models.Interfaces;
using System.Threading.Tasks;

namespace BelviLix.AutoDesign.API
{
    /// <summary>
    /// API Service for running AutoDesign operations.
    /// Automatic Design operations are run by the service application.
    /// </summary>
    public class RoutingService
    {
        /// <summary>
        /// Both fields are resolved from the container when an instance is constructed, not when a
        /// request is routed.
        /// </summary>
        private IAppServices moduleServices = DIContainer.Instance.Resolve<IAppServices>();

        private MADResultFactory resultFactory = DIContainer.Instance.ResolveInternal<MADResultFactory>();

        public async Task<string> RouteAsync(string parameterStr)
        {
            IRouter automaticDesignRouter = DIContainer.Instance.ResolveInternal<IRouter>();
            // The string overload returns the router's string result unchanged.
            return await automaticDesignRouter.Route(parameterStr);
        }

        public async Task<IMADResult> RouteAsync(IMADParameter parameter)
        {
            IRouter automaticDesignRouter = DIContainer.Instance.ResolveInternal<IRouter>();
            return await automaticDesignRouter.Route(parameter);
        }
    }
}

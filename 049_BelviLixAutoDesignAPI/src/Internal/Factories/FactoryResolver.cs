/*
 * Holds the runtime service and module info, both resolved once when the class is first touched,
 * and exposes a generic factory lookup that matches no type.
 */
using System;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.Common.Extensions;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.API.Internal.Extensions;

namespace BelviLix.AutoDesign.API.Internal.Factories
{
    internal static class FactoryResolver
    {
        static IDIContainer Container => DIContainer.Instance;
        static readonly IRuntimeService RuntimeService = Container.Resolve<IRuntimeService>();
        static readonly IModuleInfo CommonModuleInfo =Container.ResolveInternal<IModuleInfo>();

        static AppType CurrentAppType => RuntimeService.CurrentApp.Type;

        static string CurrentModuleAbbreviation => CommonModuleInfo.ModuleAbbreviation ;
        static string CurrentAppAbbr => CurrentAppType.ToAbbreviation();

        /// <summary>
        /// Every T throws ArgumentOutOfRangeException, with a message naming the type. The static
        /// fields above initialize first, so a failing resolve there surfaces as
        /// TypeInitializationException instead.
        /// </summary>
        internal static T Resolve<T>()
        {
            var argType = typeof(T).Name;
            throw new ArgumentOutOfRangeException($"Generic type '{argType}' could not be resolved to a factory.");
        }
    }
}

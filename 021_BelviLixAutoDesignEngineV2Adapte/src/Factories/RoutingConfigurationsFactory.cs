/*
 * Builds an engine solver configuration of type T from a search method. Only SearchMethod.Mpc
 * yields a new T, made with its parameterless constructor; any other value, Default included,
 * throws ArgumentOutOfRangeException.
 */
using BelviLix.AutoDesign.Engine.Interfaces.Domain.Enums;
using BelviLix.AutoDesign.Engine.Shared.Interfaces;
using System;

namespace BelviLix.AutoDesign.Engine.V2.Adapter.Factories
{
    internal static class RoutingConfigurationsFactory
    {
        public static T Create<T>(SearchMethod sm) where T : IEngineSolverConfiguration, new()
        {
            return sm switch
            {
                SearchMethod.Mpc => new T(),
                _ => throw new ArgumentOutOfRangeException()
            };
        }
    }
}

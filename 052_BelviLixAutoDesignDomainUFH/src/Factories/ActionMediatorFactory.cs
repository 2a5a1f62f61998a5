/*
 * Creates action mediators that tie a UFH environment and control definition to the sampler
 * factory given at construction, either fresh on every call or cached per trajectory index until
 * Reset clears the cache.
 */
using BelviLix.AutoDesign.Domain.UFH.Actions;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using System;
using System.Collections.Concurrent;

namespace BelviLix.AutoDesign.Domain.UFH.Factories
{
    public class ActionMediatorFactory : IActionMediatorFactory
    {
        private readonly ConcurrentDictionary<int, IActionMediator> mediatorCache = new();
        private ISamplerFactory _samplerFactory;
        /// <summary>
        /// Reading always yields null, and assigning any value throws InvalidOperationException.
        /// </summary>
        public IEnvironmentSimulation ExternalSimulation { get => null; set => throw new InvalidOperationException("External simulation not supported"); }

        public ActionMediatorFactory(ISamplerFactory sf)
        {
            _samplerFactory = sf;
        }

        public IActionMediator CreateForEnvironment(IEnvironment env, IControlDefinition cd)
        {
            return new ActionMediator((Environment)env, (ControlDefinition)cd, _samplerFactory);
        }

        public IActionMediator CreateForEnvironment(int trajectoryIdx, IEnvironment env, IControlDefinition cd)
        {
            // For an index already in the cache, env and cd are ignored and the first mediator
            // built for that index is returned.
            return mediatorCache.GetOrAdd(trajectoryIdx, (_) => new ActionMediator((Environment)env, (ControlDefinition)cd, _samplerFactory)); ;
        }

        public void Reset() => mediatorCache.Clear();
    }
}

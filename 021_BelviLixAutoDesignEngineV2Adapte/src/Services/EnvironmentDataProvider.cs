/*
 * Returns the feature vector of one simulator environment, looked up by its id through the
 * simulator's environment mediator.
 */
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Engine.V2.Adapter.Services
{
    public class EnvironmentDataProvider : IEnvironmentDataProvider
    {
        private readonly ISimulator _simulator;

        public EnvironmentDataProvider(ISimulator sim)
        {
            _simulator = sim;
        }

        public float[] GetFeaturesData(string envId)
        {
            return _simulator.EnvironmentMediator.GetEnvironmentById(envId).GetFeature();
        }
    }
}

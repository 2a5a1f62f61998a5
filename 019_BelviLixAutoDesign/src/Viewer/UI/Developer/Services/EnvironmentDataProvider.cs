/*
 * Returns an environment's feature data by looking the environment up by id in the simulation
 * mediator and calling its GetFeature.
 */
using BelviLix.AutoDesign.Engine.Interfaces.MPC;

namespace BelviLix.AutoDesign.Viewer.UI.Developer.Services
{
    public class EnvironmentDataProvider : IEnvironmentDataProvider
    {
        private readonly ISimulationMediator _simulationMediator;

        public EnvironmentDataProvider(ISimulationMediator sim)
        {
            _simulationMediator = sim;
        }

        public float[] GetFeaturesData(string envId)
        {
            return _simulationMediator.GetEnvironmentById(envId).GetFeature();
        }
    }
}

/*
 * Relays progress reported through the sink interface to subscribers of the provider event. One
 * instance registered under both interfaces therefore connects whatever reports progress with
 * whoever listens for it.
 */
using BelviLix.AutoDesign.Engine.Interfaces.Services.MPC;

namespace BelviLix.AutoDesign.Engine.V2.Services.Internal
{
    public class MPCSimulationProgress: IMPCSimulationProgressProvider, ISimulationProgressSink
    {
        public event System.EventHandler<SimulationProgressEventArgs> SimulationProgressUpdate;

        public void UpdateProgress(int iterations, int trajectories, int actions, double cost)
        {
            SendProgressUpdate(iterations, trajectories, actions, cost);
        }

        private void SendProgressUpdate(int iterations, int trajectories, int actions, double cost)
        {
            // With no subscribers the update is dropped; the reported cost is published as
            // BestCost.
            SimulationProgressUpdate?.Invoke(this, new SimulationProgressEventArgs
            {
                Iterations = iterations,
                Trajectories = trajectories,
                Actions = actions,
                BestCost = cost
            });
        }
    }
}

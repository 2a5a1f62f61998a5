/*
 * Receives simulation progress as iteration, trajectory and action counts plus a cost.
 */
namespace BelviLix.AutoDesign.Engine.Interfaces.Services.MPC
{
    public interface ISimulationProgressSink
    {
        void UpdateProgress(int iterations, int trajectories, int actions, double cost);
    }
}

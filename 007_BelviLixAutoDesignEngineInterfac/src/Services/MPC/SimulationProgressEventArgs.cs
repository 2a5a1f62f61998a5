/*
 * Event data for SimulationProgressUpdate: iteration, trajectory and action counts and the best
 * cost, all set after construction.
 */
namespace BelviLix.AutoDesign.Engine.Interfaces.Services.MPC
{
    public class SimulationProgressEventArgs : System.EventArgs
    {
        public SimulationProgressEventArgs()
        {
        }

        public int Iterations { get; set; }
        public int Trajectories { get; set; }
        public int Actions { get; set; }
        public double BestCost { get; set; }
    }
}

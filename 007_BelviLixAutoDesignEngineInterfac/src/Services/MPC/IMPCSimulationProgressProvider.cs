/*
 * Publishes simulation progress updates as events carrying SimulationProgressEventArgs.
 */
using System;

namespace BelviLix.AutoDesign.Engine.Interfaces.Services.MPC
{
    public interface IMPCSimulationProgressProvider
    {
        event EventHandler<SimulationProgressEventArgs> SimulationProgressUpdate;
    }
}

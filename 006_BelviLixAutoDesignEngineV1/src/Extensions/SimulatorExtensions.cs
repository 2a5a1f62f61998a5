using System.Collections.Generic;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;

namespace BelviLix.AutoDesign.Engine.V1.Extensions
{
    /// <summary>
    /// The members the V1 engine calls on the engine contracts, for the built (V2) contracts that mean the same:
    /// the V1 simulator holds its environment and history itself, the V2 one through its environment mediator.
    /// </summary>
    public static class SimulatorExtensions
    {
        extension(IDomainExtensionMPC extension)
        {
            /// <summary>
            /// The V1 simulation mediator of a domain extension: its simulator, which holds the environments.
            /// </summary>
            public ISimulationMediator Simulation => extension.Simulator as ISimulationMediator;
        }

        extension(ISimulator simulator)
        {
            public IEnvironment Environment => simulator.EnvironmentMediator.CurrentEnvironment;

            public bool RecordHistory
            {
                get => simulator.EnvironmentMediator.RecordHistory;
                set => simulator.EnvironmentMediator.RecordHistory = value;
            }
        }

        extension(IEnvironment environment)
        {
            public bool IsSolutionValid => environment.IsEnvironmentValid;
        }

        public static List<IMPCSolverResult> GetCurrentEnvironmentHistory(this ISimulator simulator) => simulator.EnvironmentMediator.GetCurrentEnvironmentHistory();

        public static void ResetCurrentEnvironmentHistory(this ISimulator simulator) => simulator.EnvironmentMediator.ResetCurrentEnvironmentHistory();

        public static void ResetEnvironment(this ISimulator simulator) => simulator.EnvironmentMediator.ResetEnvironment();

        public static bool IsEnvironmentChanged(this ISimulator simulator) => simulator.EnvironmentMediator.IsEnvironmentChanged();

        public static void ResetEnvironmentChanged(this ISimulator simulator) => simulator.EnvironmentMediator.ResetEnvironmentChanged();

        /// <summary>
        /// The V1 call of one optimisation pass (the V1 engine has one simulation mode).
        /// </summary>
        public static void OptimizeCost(this IMPCOptimization optimization, ISimulator simulator) => optimization.OptimizeCost(simulator, default);
    }
}

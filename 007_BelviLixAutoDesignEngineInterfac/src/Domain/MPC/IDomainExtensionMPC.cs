/*
 * Extends a domain extension with what the MPC engine uses: the simulator holding the
 * environments, factories for action mediators, samplers, sample mappers and serializers, a result
 * filter and comparer, and the tasks to optimise.
 */
using System.Collections.Generic;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.Enums;

namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// A domain extension driven by the MPC optimiser.
    /// </summary>
    public interface IDomainExtensionMPC : IDomainExtension
    {
        /// <summary>
        /// The V1 Simulation extension casts this simulator to ISimulationMediator.
        /// </summary>
        ISimulator Simulator { get; }
        MPCSimulationMode SimulationMode { get; }
        bool ContinuousOptimization { get; set; }
        IControlsValueProvider ControlsValueProvider { get; set; }
        IActionMediatorFactory ActionMediatorFactory { get; }
        ISamplerFactory SamplerFactory { get; }
        ISampleMapperFactory SampleMapperFactory { get; }
        ISimulationSerializerFactory EnvironmentSerializerFactory { get; }
        IMPCResultFilter ResultFilter { get; }
        IResultComparer<IMPCSolverResult> ResultComparer { get; }
        IList<ITask> GetTasks();
    }
}

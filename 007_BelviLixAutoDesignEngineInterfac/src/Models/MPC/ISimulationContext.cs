/*
 * Simulation context set up by Init from an environment and control definition, exposing a master
 * environment, its state vector and its controls.
 */
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Engine.Interfaces.Models.MPC
{
    /// <summary>
    /// Interface for a simulation context.
    /// </summary>
    public interface ISimulationContext
    {
        int Size { get; }
        /// <summary>
        /// Takes the same boolean flag that Init receives.
        /// </summary>
        void CopyContexts(bool flagFillFrozedOnes);
        float[] GetMasterState();
        IEnvironment MasterContext { get; }
        void Init(IEnvironment environment, IControlDefinition controlDefinition, bool flagFillFrozedOnes);
        void SetMasterContextControls(IEnvironmentControl controls);
    }
}

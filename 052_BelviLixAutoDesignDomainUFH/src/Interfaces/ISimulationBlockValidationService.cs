using BelviLix.AutoDesign.Domain.UFH.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Interfaces
{
    /// <summary>
    /// Checks a routed simulation block and clears its valid flag when its pattern is unusable.
    /// </summary>
    public interface ISimulationBlockValidationService
    {
        void ValidateSimulationBlock(SimulationBlock simBlock);
    }
}

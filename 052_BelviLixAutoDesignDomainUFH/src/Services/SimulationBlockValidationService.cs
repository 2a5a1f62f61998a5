/*
 * Marks a simulation block's boundary invalid when its pattern's filled area has fewer than three
 * entries; it never sets the flag back to true.
 */
using BelviLix.AutoDesign.Domain.UFH.Interfaces;
using BelviLix.AutoDesign.Domain.UFH.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Services
{
    public class SimulationBlockValidationService : ISimulationBlockValidationService
    {
        public void ValidateSimulationBlock(SimulationBlock simBlock)
        {
            if (simBlock.Pattern.FilledArea.Count < 3)
            {
                simBlock.FlagValidBoundary = false;
            }
        }
    }
}

using BelviLix.AutoDesign.Domain.UFH.Interfaces;

namespace BelviLix.AutoDesign.Domain.UFH.Services;

public class SimulationBlockValidationService : ISimulationBlockValidationService {
    /// <summary>
    /// A boundary is flagged invalid only when fewer than 3 filled points exist. The flag is never
    /// set back to true here.
    /// </summary>
    public void ValidateSimulationBlock(SimulationBlock simBlock) {
        //If there isn't even a triangle, it's invalid.
        if (simBlock.Pattern.FilledArea.Count < 3) {
            simBlock.FlagValidBoundary = false;
        }
    }
}

/*
 * Chooses an action sampler and its matching translator from the ActionType of a UFH control
 * definition, and the reverse-sampler entry point reuses that choice and casts the result.
 */
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Actions;
using BelviLix.AutoDesign.Domain.UFH.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Factories
{
    internal class SamplerFactory : ISamplerFactory
    {
        public IReverseSampler CreateReverseSampler(IControlDefinition cd)
        {
            // Throws InvalidCastException when the chosen sampler does not implement
            // IReverseSampler, and any exception from CreateSampler passes through.
            return (IReverseSampler)CreateSampler(cd);
        }

        public IActionSamplerCommon CreateSampler(IControlDefinition cd)
        {
            // Each branch requires the concrete ControlDefinition, so other IControlDefinition
            // implementations and null reach the throw below.
            if (cd is ControlDefinition ufhCD && ufhCD.ActionType == ActionType.SampleOneSimulationBlock)
            {
                return new OneSimulationBlocksActionSampler(new OneSimulationBlockTranslator());
            }
            else if (cd is ControlDefinition twoSimulationUfhCD && twoSimulationUfhCD.ActionType == ActionType.SampleTwoSimulationBlockOneColdWall)
            {
                return new TwoSimulationBlocksOneColdWallActionSampler(new TwoSimulationBlockOneColdWallTranslator());
            }
            else if (cd is ControlDefinition twoSimulationTwoColdWallUfhCD && twoSimulationTwoColdWallUfhCD.ActionType == ActionType.SampleTwoSimulationBlockTwoColdWalls)
            {
                return new TwoSimulationBlocksTwoColdWallsActionSampler(new TwoSimulationBlockTwoColdWallsTranslator());
            }
            else if (cd is ControlDefinition spiralUfhCD && spiralUfhCD.ActionType == ActionType.SampleSimulationBlockSpiral)
            {
                // Only the spiral sampler also receives the action type.
                return new SimulationBlockSpiralActionSampler(new SimulationBlockSpiralTranslator(), spiralUfhCD.ActionType);
            }
            else
            {
                // Reached for any ActionType that has no branch above, as well as for definitions
                // of another type.
                throw new System.InvalidOperationException("No sampler available for given control definition");
            }
        }
    }
}

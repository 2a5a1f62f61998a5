/*
 * Chooses a sampler from a control definition's ActionType. Each call builds a new sampler
 * together with its own new translator, so no instances are shared between calls.
 * SampleSimulationBlock, SampleSimulationBlockDynamic and SelectionSpace all share
 * SimulationBlocksActionSampler and pass their ActionType in. Any other definition, including one
 * that is not a ControlDefinition, ends in an InvalidOperationException.
 */
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Domain.UFH.Actions;
using BelviLix.AutoDesign.Domain.UFH.Enums;

namespace BelviLix.AutoDesign.Domain.UFH.Factories
{
    internal class SamplerFactory : ISamplerFactory
    {
        /// <summary>
        /// The cast throws InvalidCastException if the chosen sampler does not implement
        /// IReverseSampler, and CreateSampler's own exception passes straight through.
        /// </summary>
        public IReverseSampler CreateReverseSampler(IControlDefinition cd)
        {
            return (IReverseSampler)CreateSampler(cd);
        }

        public IActionSamplerCommon CreateSampler(IControlDefinition cd)
        {
            // Each property pattern checks both the runtime type and ActionType in one test, so a
            // null cd fails every branch and reaches the throw.
            if (cd is ControlDefinition { ActionType: ActionType.SampleOneSimulationBlock } control)
            {
                return new OneSimulationBlocksActionSampler(new OneSimulationBlockTranslator());
            }
            else if (cd is ControlDefinition { ActionType: ActionType.SampleTwoSimulationBlockOneColdWall } control1)
            {
                return new TwoSimulationBlocksOneColdWallActionSampler(new TwoSimulationBlockOneColdWallTranslator());
            }
            else if (cd is ControlDefinition { ActionType: ActionType.SampleTwoSimulationBlockTwoColdWalls } control2)
            {
                return new TwoSimulationBlocksTwoColdWallsActionSampler(new TwoSimulationBlockTwoColdWallsTranslator());
            }
            else if (cd is ControlDefinition { ActionType: ActionType.SampleSimulationBlock } control3)
            {
                // The ActionType is passed on because this one sampler class serves three action
                // types.
                return new SimulationBlocksActionSampler(new SimulationBlockTranslator(), control3.ActionType);
            }
            else if (cd is ControlDefinition { ActionType: ActionType.SampleSimulationBlockDynamic } control7)
            {
                return new SimulationBlocksActionSampler(new SimulationBlockTranslator(), control7.ActionType);
            }
            else if (cd is ControlDefinition { ActionType: ActionType.SampleSplitLine } control4)
            {
                return new SplitLineActionSampler(new SplitLineTranslator());
            }
            else if (cd is ControlDefinition { ActionType: ActionType.SampleCompleteSplitLines } control6)
            {
                return new CompleteSplitLinesActionSampler(new CompleteSplitLineTranslator());
            }
            else if (cd is ControlDefinition { ActionType: ActionType.SelectionSpace } control5)
            {
                return new SimulationBlocksActionSampler(new SimulationBlockTranslator(), control5.ActionType);
            }
            // Reached by any ActionType without a branch above, or by a cd that is not a
            // ControlDefinition.
            throw new InvalidOperationException("No sampler available for given control definition");
        }
    }
}

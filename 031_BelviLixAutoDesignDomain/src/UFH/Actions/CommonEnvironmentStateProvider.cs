/*
 * Turns the room's simulation block tree into one flat float vector for the controller. A single
 * buffer, sized as the maximum control steps times the per-block stride, is cleared and refilled
 * on each call, and the same array is returned, so a caller holding an earlier result sees it
 * overwritten. Each block that exists and sits below the environment's block limit gets nineteen
 * features: position and connection point relative to the room, size, rotation, pattern options
 * and two flags.
 */
using BelviLix.AutoDesign.Engine.Common.Models.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    public class CommonEnvironmentStateProvider : IStateProvider<Environment>
    {
        private readonly int _stateDimension;
        private float[] State = System.Array.Empty<float>();

        public CommonEnvironmentStateProvider(int stateLen)
        {
            State = new float[EnvironmentControl.MaxControlStepsUltimatum * stateLen];
            _stateDimension = stateLen;
        }

        public int StateDimension => _stateDimension;

        public float[] GetEnvironmentState(Environment env)
        {
            // Clearing keeps values from an earlier, larger tree from lingering in slots this call
            // leaves unused.
            System.Array.Clear(State, 0, State.Length);

            var envPosition = env.GetRoom().Position;

            var simulationBlockTree = env.GetSimulationBlockTree();
            var index = 0;
            for (var idx = 0; idx < simulationBlockTree.GetNodeCount(); idx++)
            {
                var partnerSimulationBlock = simulationBlockTree.GetNodeFrom(idx);

                if (partnerSimulationBlock == null) continue;

                // index advances only for written blocks, so skipped nodes leave no gap: with node
                // 0 null and node 1 present, node 1 fills offsets 0 to 18.
                if (idx >= env.MaxSimulationBlocks)
                    continue;


                // Offsets are measured in world coordinates from the room position; a block at X 5
                // in a room at X 2 stores 3.
                State[index] = (float)(partnerSimulationBlock.Position.GetWorldValue().X - envPosition.GetWorldValue().X);
                State[index + 1] = (float)(partnerSimulationBlock.Position.GetWorldValue().Y - envPosition.GetWorldValue().Y);
                State[index + 2] = (float)partnerSimulationBlock.Size.X;
                State[index + 3] = (float)partnerSimulationBlock.Size.Y;
                State[index + 4] = (float)partnerSimulationBlock.RotationZ;
                State[index + 5] = (float)partnerSimulationBlock.PatternOptions.EdgeDistance[0];
                State[index + 6] = (float)partnerSimulationBlock.PatternOptions.EdgeDistance[1];
                State[index + 7] = (float)partnerSimulationBlock.PatternOptions.EdgeDistance[2];
                State[index + 8] = (float)partnerSimulationBlock.PatternOptions.EdgeDistance[3];
                State[index + 9] = (float)partnerSimulationBlock.PatternOptions.FillSpacing;
                State[index + 10] = (int)partnerSimulationBlock.PatternOptions.PatternDirection;
                State[index + 11] = (float)partnerSimulationBlock.PatternOptions.Width;
                State[index + 12] = (float)partnerSimulationBlock.PatternOptions.FirstLength;
                State[index + 13] = (float)partnerSimulationBlock.PatternOptions.SecondLength;
                State[index + 14] = (float)partnerSimulationBlock.PatternOptions.GenerationAngleDegrees;
                State[index + 15] = partnerSimulationBlock.PatternOptions.ReverseFillDirection ? 1f : 0f;
                State[index + 16] = partnerSimulationBlock.FlagValidBoundary ? 1f : 0f;
                State[index + 17] = (float)(partnerSimulationBlock.ConnectionPointPosition.X - envPosition.GetWorldValue().X);
                State[index + 18] = (float)(partnerSimulationBlock.ConnectionPointPosition.Y - envPosition.GetWorldValue().Y);

                // Slots are spaced by the configured dimension while offsets 0 to 18 are written,
                // so a dimension under 19 lets the next block overwrite this one's tail.
                index += _stateDimension;
            }

            return State;
        }
    }
}

/*
 * Extension helpers that map a compass Direction to its opposite, to a fill direction, or to a
 * unit vector, and test whether an ActionType is a simulation-block action. The two
 * Direction-to-Direction maps throw on values outside the four compass points, while GetDirection
 * falls back instead of throwing.
 */
using BelviLix.AutoDesign.Display.Enums;
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Extensions
{
    public static class EnumExtensions
    {
        public static Direction ToOppositeDirection(this Direction dir)
        {
            return dir switch
            {
                Direction.North => Direction.South,

                Direction.South => Direction.North,

                Direction.West => Direction.East,

                Direction.East => Direction.West,

                // Handle unexpected values
                _ => throw new ArgumentOutOfRangeException(nameof(dir), dir, null)
            };
        }

        /// <summary>
        /// Turns the pattern direction a quarter step through the cycle North, East, South, West:
        /// North becomes East, East becomes South, and so on.
        /// </summary>
        public static Direction GetFillDirectionByPatternDirection(this Direction dir)
        {
            return dir switch
            {
                Direction.North =>Direction.East,
                Direction.West => Direction.North,

                Direction.South => Direction.West,
                Direction.East => Direction.South,

                // Handle unexpected values
                _ => throw new ArgumentOutOfRangeException(nameof(dir), dir, null)
            };
        }

        /// <summary>
        /// North maps to negative Y and South to positive Y. Any value other than the four compass
        /// points quietly gets East's vector (1,0,0) instead of an exception.
        /// </summary>
        public static Vector3 GetDirection(this Direction dir)
        {
            return dir switch
            {
                Direction.North => new Vector3(0, -1, 0),
                Direction.South => new Vector3(0, 1, 0),
                Direction.West => new Vector3(-1, 0, 0),
                Direction.East => new Vector3(1, 0, 0),

                // Handle unexpected values
                _ => new Vector3(1, 0, 0)
            };
        }
        /// <summary>
        /// True only for SampleSimulationBlock and SampleSimulationBlockDynamic. Other block
        /// actions, such as SampleOneSimulationBlock, return false.
        /// </summary>
        public static bool IsSimulationBlockAction(this ActionType at)
        {
            return at == ActionType.SampleSimulationBlock 
                || at == ActionType.SampleSimulationBlockDynamic;
        }
    }
}

/*
 * Maps the four Direction values to one another and to axis vectors. It also holds a predicate on
 * ActionType. The two Direction-to-Direction mappings throw for any value other than Top, Left,
 * Bottom or Right, while GetDirection falls back to a default vector.
 */
using System;
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Engine.Interact.Enums;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Extensions
{
    public static class EnumExtensions
    {
        public static Direction ToOppositeDirection(this Direction dir)
        {
            switch (dir)
            {
                case Direction.Top:
                    return Direction.Bottom;
                case Direction.Left:
                    return Direction.Right;
                case Direction.Bottom:
                    return Direction.Top;
                case Direction.Right:
                    return Direction.Left;
                default:
                    // Any value outside the four named directions is rejected.
                    throw new ArgumentOutOfRangeException(nameof(dir), dir, null);
            }
        }
        
        /// <summary>
        /// Turns each direction one step: Top to Right, Right to Bottom, Bottom to Left and Left to
        /// Top.
        /// </summary>
        public static Direction GetFillDirectionByPatternDirection(this Direction dir)
        {
            switch (dir)
            {
                case Direction.Top:
                    return Direction.Right;
                case Direction.Left:
                    return Direction.Top;
                case Direction.Bottom:
                    return Direction.Left;
                case Direction.Right:
                    return Direction.Bottom;
                default:
                    throw new ArgumentOutOfRangeException(nameof(dir), dir, null);
            }
        }

        /// <summary>
        /// Top maps to negative Y and Bottom to positive Y. Any other value gets positive X, the
        /// same as Right, instead of throwing as the two mappings above do.
        /// </summary>
        public static Vector3 GetDirection(this Direction dir)
        {
            switch (dir)
            {
                case Direction.Top:
                    return new Vector3(0, -1, 0);
                case Direction.Bottom:
                    return new Vector3(0, 1, 0);
                case Direction.Left:
                    return new Vector3(-1, 0, 0);
                case Direction.Right:
                    return new Vector3(1, 0, 0);
                default:
                    return new Vector3(1, 0, 0);
            }
        }

        public static bool IsSimulationBlockAction(this ActionType at)
        {
            return false;
        }
    }
}

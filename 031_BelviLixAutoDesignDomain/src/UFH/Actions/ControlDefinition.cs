/*
 * Describes one controller action type: the type maps to its setting enum, whose member count is
 * the control dimension and whose names label control values. Trajectory count and control steps
 * are settable, and equality and hashing combine them with the type and dimension. Only four
 * action types map to an enum; any other makes every member that needs the enum throw
 * ArgumentOutOfRangeException.
 */
using System;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    public class ControlDefinition : IControlDefinition, IEquatable<ControlDefinition>

    {
        private readonly Enums.ActionType _actionType;

        public ControlDefinition(Enums.ActionType at)
        {
            _actionType = at;
        }

        public Enums.ActionType ActionType { get => _actionType; }

        /// <summary>
        /// Counts enum members by reflection on each read.
        /// </summary>
        public int ControlDimension => Enum.GetValues(GetActionSettingEnumType()).Length;

        public int TrajectoryCount { get; set; }

        public int ControlSteps { get; set; }

        public string GetControlValueName(int index)
        {
            var actionSettingEnumtype = GetActionSettingEnumType();

            // index must equal a defined member value, not a position; for a member numbered 5,
            // index 5 returns its name.
            if (!Enum.IsDefined(actionSettingEnumtype, index))
                throw new ArgumentOutOfRangeException(nameof(index), "Invalid enumeration value");

            return Enum.GetName(actionSettingEnumtype, index);
        }

        public bool Equals(ControlDefinition? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The type is compared first, so differing types return false before ControlDimension,
            // which can throw, is read.
            return _actionType == other._actionType && ControlDimension == other.ControlDimension && TrajectoryCount == other.TrajectoryCount && ControlSteps == other.ControlSteps;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requiring the exact runtime type keeps a derived instance from equalling a base one.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ControlDefinition)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Trajectory count and control steps are mutable, so changing them after the
                // object is used as a dictionary key changes its hash.
                var hashCode = (int)_actionType;
                hashCode = (hashCode * 397) ^ ControlDimension;
                hashCode = (hashCode * 397) ^ TrajectoryCount;
                hashCode = (hashCode * 397) ^ ControlSteps;
                return hashCode;
            }
        }

        private Type GetActionSettingEnumType()
        {
            switch (_actionType)
            {
                case Enums.ActionType.SampleSimulationBlockSpiral:
                    return typeof(Enums.ActionSettingSampleSimulationBlockSpiral);

                case Enums.ActionType.SampleOneSimulationBlock:
                    return typeof(Enums.ActionSettingSampleOneSimulationBlock);

                case Enums.ActionType.SampleTwoSimulationBlockOneColdWall:
                    return typeof(Enums.ActionSettingSampleTwoSimulationBlockOneColdWall);

                case Enums.ActionType.SampleTwoSimulationBlockTwoColdWalls:
                    return typeof(Enums.ActionSettingSampleTwoSimulationBlockTwoColdWalls);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}

/*
 * Treats two optimization options as equal when their step count, state dimension, control
 * dimension and trajectory count match, ignoring every other ControlDefinition value.
 */
using BelviLix.AutoDesign.Engine.V1.Models.MPC;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Engine.V1.Services.Internal
{
    internal class OptimizationOptionsComparer : IEqualityComparer<OptimizationOptions>
    {
        public bool Equals(OptimizationOptions x, OptimizationOptions y)
        {
            if (x == null && y == null) return true;
            if (x == null || y == null) return false;
            return x.StepCount == y.StepCount
                && x.StateDimension == y.StateDimension
                && x.ControlDefinition.ControlDimension == y.ControlDefinition.ControlDimension
                && x.ControlDefinition.TrajectoryCount == y.ControlDefinition.TrajectoryCount;
        }

        public int GetHashCode(OptimizationOptions obj)
        {
            // XOR of the same four values, so equal options hash alike; swapped values, such as 3
            // and 5 in two fields, also collide and are then told apart by Equals.
            return obj.StepCount.GetHashCode() ^ obj.StateDimension.GetHashCode()
                ^ obj.ControlDefinition.ControlDimension.GetHashCode() ^ obj.ControlDefinition.TrajectoryCount.GetHashCode();
        }
    }
}

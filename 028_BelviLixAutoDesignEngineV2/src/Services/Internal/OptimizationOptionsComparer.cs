/*
 * Compares optimization options by step count, state dimension, control dimension and trajectory
 * count only, so options with equal sizes count as the same key even when their other fields
 * differ.
 */
using System.Collections.Generic;
using BelviLix.AutoDesign.Engine.V2.Models.MPC;

namespace BelviLix.AutoDesign.Engine.V2.Services.Internal;

internal class OptimizationOptionsComparer : IEqualityComparer<OptimizationOptions>
{
    public bool Equals(OptimizationOptions x, OptimizationOptions y)
    {
        // Two nulls are equal and a single null is not; non-null options must have a
        // ControlDefinition, because it is dereferenced.
        if (x is null && y is null)
        {
            return true;
        }

        if (x is null || y is null)
        {
            return false;
        }

        return x.StepCount == y.StepCount
            && x.StateDimension == y.StateDimension
            && x.ControlDefinition.ControlDimension == y.ControlDefinition.ControlDimension
            && x.ControlDefinition.TrajectoryCount == y.ControlDefinition.TrajectoryCount;
    }

    /// <summary>
    /// Hashes the four fields that Equals compares, so options that compare equal hash alike.
    /// </summary>
    public int GetHashCode(OptimizationOptions obj)
    {
        // Int32 hashes are the values themselves, so XOR ignores field order: step count 3 with
        // state dimension 5 hashes like 5 with 3 (both give 6), and Equals still tells them apart.
        return obj.StepCount.GetHashCode()
             ^ obj.StateDimension.GetHashCode()
             ^ obj.ControlDefinition.ControlDimension.GetHashCode()
             ^ obj.ControlDefinition.TrajectoryCount.GetHashCode();
    }
}

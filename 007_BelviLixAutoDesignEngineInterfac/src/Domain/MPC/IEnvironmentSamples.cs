using System;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// The samples drawn while a control was applied, per step.
    /// </summary>
    public interface IEnvironmentSamples : ICloneable
    {
        int Steps { get; }
        IEnvironmentControlSample[] GetSampleStepValues(int step);
        List<IEnvironmentControlSample[]> GetSampleValues();
    }
}

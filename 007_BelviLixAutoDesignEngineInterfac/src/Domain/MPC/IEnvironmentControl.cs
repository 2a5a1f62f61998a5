using System;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// The control values applied to an environment, per step.
    /// </summary>
    public interface IEnvironmentControl : ICloneable
    {
        int Steps { get; }
        IControlDefinition Definition { get; }
        bool IsEmpty { get; }
        IEnvironmentControlValue[] GetControlStepValues(int step);
        List<IEnvironmentControlValue[]> GetControlValues();
        bool IsEqual(IEnvironmentControl other);
    }
}

using System;

namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// The state costs of the steps of an applied control.
    /// </summary>
    public interface IEnvironmentControlCost : ICloneable
    {
        int Steps { get; }
        float TotalCost { get; }
        float LastStateCost { get; }
        IEnvironmentStateCost GetStateCost(int step);
        IEnvironmentStateCost GetLastStateCost();
    }
}

using System.Collections.Generic;
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// One simulated environment (e.g. a room): its state, the applied control and the route it gives.
    /// </summary>
    public interface IEnvironment
    {
        string Id { get; }
        int StateDimension { get; }
        int MaxControlSteps { get; set; }
        IEnvironmentControl CurrentControl { get; set; }
        IEnvironmentControl CurrentControlNormalized { get; set; }
        IEnvironmentSamples CurrentSamples { get; set; }
        IEnvironmentControlCost CurrentControlCost { get; set; }
        List<IVector3<double>> FinalRoute { get; }
        bool IsEnvironmentValid { get; }
        void CopyFrom(IEnvironment other, bool flagFillFrozedOnes);
        void Reset();
        bool IsEqual(IEnvironment other);
        IEnvironment Clone(bool flagFillFrozedOnes);
        float[] GetFeature();
    }
}

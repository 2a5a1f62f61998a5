using System.Collections.Generic;

namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Turns recorded samples back into control values.
    /// </summary>
    public interface IReverseSampler
    {
        List<float[]> GetControlValues(IEnvironmentSamples samples);
    }
}

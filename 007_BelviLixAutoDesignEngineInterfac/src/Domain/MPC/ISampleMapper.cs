using System.Collections.Generic;

namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Maps a model output to environment samples.
    /// </summary>
    public interface ISampleMapper
    {
        IEnvironmentSamples MapFromMixedModelOutput(float[] modelOutput);
        List<bool[]> IsClassificationData();
    }
}

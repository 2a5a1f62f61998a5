using System.Collections.Generic;

namespace BelviLix.AutoDesign.Engine.Adapter.Interfaces.Services
{
    /// <summary>
    /// Adapter of the MPC engines, which can be seeded with controls and samples per environment.
    /// </summary>
    public interface IMPCAdapterService : IAdapterService
    {
        void SetInitialControls(string envId, List<float[]> initialControls);

        void SetInitialSamples(string envId, Dictionary<string, float[]> initialsamples);
    }
}

using BelviLix.AutoDesign.Engine.Interfaces.Models.Result;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;

namespace BelviLix.AutoDesign.Engine.V2.Adapter.Interfaces.Factories
{
    /// <summary>
    /// Builds the metadata of a routing solution from the engine's result metadata.
    /// </summary>
    public interface IRoutingSolutionMetaDataFactory
    {
        TMeta Create<TMeta>(IRoutingResultMeta data) where TMeta : class, IRoutingSolutionMetaData;
    }
}
